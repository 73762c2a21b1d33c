// Stand-in for the CAD host's data-model API: ExtendedApiToConfigureEventArgs, raised while add-ins register their services.
namespace Autodesk.Revit.DB.Events
{
    public class ExtendedApiToConfigureEventArgs : RevitAPISingleEventArgs
    {
    }
}
