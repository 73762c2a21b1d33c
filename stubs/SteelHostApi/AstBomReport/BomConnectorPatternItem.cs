// Stand-in for the steel host's bill-of-materials extraction: an extracted connector (shear stud) pattern.
namespace Autodesk.AdvanceSteel.AstBomReport
{
    public class BomConnectorPatternItem : BomBoltItem
    {
        public string StandardKey { get; set; } = "";
        public string DStV { get; set; } = "";
    }
}
