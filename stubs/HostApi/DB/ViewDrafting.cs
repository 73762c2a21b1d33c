// Stand-in for the CAD host's data-model API: ViewDrafting.
namespace Autodesk.Revit.DB
{
    public class ViewDrafting : View
    {
    }
}
