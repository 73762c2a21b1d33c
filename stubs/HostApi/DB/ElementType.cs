// Stand-in for the CAD host's data-model API: ElementType.
namespace Autodesk.Revit.DB
{
    public class ElementType : Element
    {
        public string FamilyName { get; set; } = "";
    }
}
