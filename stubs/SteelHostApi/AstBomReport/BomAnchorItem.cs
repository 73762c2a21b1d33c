// Stand-in for the steel host's bill-of-materials extraction: an extracted anchor bolt.
namespace Autodesk.AdvanceSteel.AstBomReport
{
    public class BomAnchorItem : BomBoltItem
    {
        public double UnfoldedLength { get; set; }
    }
}
