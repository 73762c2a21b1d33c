// Stand-in for the CAD host's data-model API: FabricationServiceButton.
namespace Autodesk.Revit.DB
{
    public class FabricationServiceButton : APIObject
    {
    }
}
