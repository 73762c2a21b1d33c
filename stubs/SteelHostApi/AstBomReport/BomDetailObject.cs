// Stand-in for the steel host's bill-of-materials extraction: an extracted detail (a drawing of a part).
namespace Autodesk.AdvanceSteel.AstBomReport
{
    public class BomDetailObject : BomItem
    {
        public string Title { get; set; } = "";
        public string DetailScale { get; set; } = "";
        public string Status { get; set; } = "";
        public string ChangedOn { get; set; } = "";
        public string DrawingTypeName { get; set; } = "";
        public string DrawingStyle { get; set; } = "";
        public string ProcessName { get; set; } = "";
        public string ObjectMPNum { get; set; }
        public string ObjectSPNum { get; set; }
        public string ParentDrawingName { get; set; } = "";
        public string ParentDrawingNumber { get; set; } = "";
    }
}
