// Stand-in for the CAD host's data-model API: MEPAnalyticalSystem, an analytical air system or water loop.
namespace Autodesk.Revit.DB.Mechanical
{
    public class MEPAnalyticalSystem : Element
    {
    }
}
