// Stand-in for the CAD host's data-model API: LinkedFileStatus.
namespace Autodesk.Revit.DB
{
    public enum LinkedFileStatus
    {
        Invalid,
        Loaded,
        NotFound,
        Unloaded,
        InClosedWorkset,
        LocallyUnloaded,
        NotLoaded,
        Imported,
        Missing,
        PermissionDenied,
        NotSupported
    }
}
