// Stand-in for the steel host's bill-of-materials extraction: an extracted compound beam.
namespace Autodesk.AdvanceSteel.AstBomReport
{
    public class BomCompoundBeamItem : BomBeamItem
    {
        public string behavior { get; set; } = "";
    }
}
