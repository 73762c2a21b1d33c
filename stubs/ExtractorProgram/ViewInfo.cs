// Stand-in for the model extractor program's libraries: ViewInfo, the placement of a 2D view on its PDF page.
namespace Autodesk.ExtractorUtility
{
    public class ViewInfo
    {
        public string Guid { get; set; }
        public string Units { get; set; }
        public double[] Viewbox { get; set; } = new double[4];
        public double[] Transform { get; set; } = new double[16];
        public double[] Origin { get; set; } = new double[2];
    }
}
