// Stand-in for the CAD platform's data-model API: one attribute (tag and text) of a block reference.
namespace Autodesk.AutoCAD.DatabaseServices
{
    public class AttributeReference : Entity
    {
        public string Tag { get; set; }
        public string TextString { get; set; }
    }
}
