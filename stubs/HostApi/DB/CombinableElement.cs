// Stand-in for the CAD host's data-model API: CombinableElement, a family's solid or void form.
namespace Autodesk.Revit.DB
{
    public class CombinableElement : Element
    {
    }
}
