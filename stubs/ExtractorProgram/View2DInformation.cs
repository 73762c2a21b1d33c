// Stand-in for the model extractor program's libraries: View2DInformation, a 2D view to derive and what came of it.
using System.Collections.Generic;
using ExtractorToolkitInterop;

namespace Autodesk.ExtractorUtility
{
    public class View2DInformation
    {
        public long Id { get; set; }
        public string UniqueId { get; set; }
        public string Name { get; set; }
        public string FilePath { get; set; }
        public string Unit { get; set; }
        public ViewType ViewType { get; set; }
        public GeometryNodeStatus Status { get; set; }
        public double[] BBox { get; set; } = new double[4];
        public string ViewInfoJsonFileRelativePath { get; set; }
        public List<string> Errors { get; } = new List<string>();
    }
}
