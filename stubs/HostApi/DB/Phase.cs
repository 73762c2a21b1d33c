// Stand-in for the CAD host's data-model API: Phase.
namespace Autodesk.Revit.DB
{
    public class Phase : Element
    {
    }
}
