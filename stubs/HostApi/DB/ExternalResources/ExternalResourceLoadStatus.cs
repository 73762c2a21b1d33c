// Stand-in for the CAD host's data-model API: ExternalResourceLoadStatus.
namespace Autodesk.Revit.DB
{
    public enum ExternalResourceLoadStatus
    {
        Uninitialized,
        Pending,
        Success,
        Failure,
        ResourceAlreadyCurrent
    }
}
