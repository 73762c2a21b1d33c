// Stand-in for the CAD host's data-model API: LinkLoadResultType.
namespace Autodesk.Revit.DB
{
    public enum LinkLoadResultType
    {
        LinkLoadUninitialized,
        LinkLoadSuccess,
        LinkLoadFileNotFound,
        LinkLoadInvalidFormat,
        LinkLoadOpenAsHost,
        LinkLoadSameModelAsHost,
        LinkLoadSameAsCentralOfHost,
        LinkLoadOtherFailures,
        LinkLoadMayBeUpgraded,
        LinkLoadServerMissing,
        LinkLoadLinkExists,
        LinkLoadFailedToChangeViewReference,
        LinkLoadUsedExistingResult,
        LinkLoaded = LinkLoadSuccess
    }
}
