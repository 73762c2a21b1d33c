// Stand-in for the CAD host's data-model API: ExternalDataTypeStatus, the state of a piece of external data.
namespace Autodesk.Revit.DB
{
    public enum ExternalDataTypeStatus
    {
        Loaded,
        Unloaded,
        Locked,
        Invalid,
        InError,
        Missing,
        ExternalDataAvailable,
        ExternalDataNotAvailable,
        ExternalDataNotString,
        ExternalDataLocationCorrupt,
        LinkPermissionDenied,
        Unknown
    }
}
