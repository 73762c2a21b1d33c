// Stand-in for the steel host's bill-of-materials extraction: an extracted straight beam.
namespace Autodesk.AdvanceSteel.AstBomReport
{
    public class BomBeamItem : BomItem
    {
        public string webSawCutBitmapFilename { get; set; } = "";
        public string flageSawCutBitmapFilename { get; set; } = "";
        public double SysLength { get; set; }
        public double SawLength { get; set; }
        public double AngleX1 { get; set; }
        public double AngleY1 { get; set; }
        public double AngleX2 { get; set; }
        public double AngleY2 { get; set; }
        public double Radius { get; set; }
        public double MetreWeight { get; set; }
        public double MetrePaint { get; set; }
        public string BevelledNote { get; set; } = "";
        public double Ef { get; set; }
        public double Ew { get; set; }
        public double Df { get; set; }
        public double Dw { get; set; }
        public double Bf { get; set; }
        public double Bw { get; set; }
        public double Cf { get; set; }
        public double Cw { get; set; }
    }
}
