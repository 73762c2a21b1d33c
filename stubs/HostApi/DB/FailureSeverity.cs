// Stand-in for the CAD host's data-model API: FailureSeverity, how bad a failure is.
namespace Autodesk.Revit.DB
{
    public enum FailureSeverity
    {
        None,
        Warning,
        Error,
        DocumentCorruption
    }
}
