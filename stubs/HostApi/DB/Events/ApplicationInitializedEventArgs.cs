// Stand-in for the CAD host's data-model API: ApplicationInitializedEventArgs.
namespace Autodesk.Revit.DB.Events
{
    public class ApplicationInitializedEventArgs : RevitAPISingleEventArgs
    {
    }
}
