// Stand-in for the CAD host's data-model API: ExtendedApiToConfigureEventArgs, raised while add-ins register their services.
namespace Autodesk.Revit.Services
{
    public class ExtendedApiToConfigureEventArgs : DB.Events.RevitAPISingleEventArgs
    {
    }
}
