// Stand-in for the CAD host's data-model API: ExternalDBApplicationResult, how a DB application's start or stop went.
namespace Autodesk.Revit.DB
{
    public enum ExternalDBApplicationResult
    {
        Succeeded,
        Failed,
        Cancelled,
    }
}
