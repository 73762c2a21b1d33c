// Stand-in for the steel host's bill-of-materials extraction: an extracted bent beam.
namespace Autodesk.AdvanceSteel.AstBomReport
{
    public class BomBentBeamItem : BomItem
    {
        public double SysLength { get; set; }
        public double BentRadius { get; set; }
        public double MetreWeight { get; set; }
        public double MetrePaint { get; set; }
    }
}
