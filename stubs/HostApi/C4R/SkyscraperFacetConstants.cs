// Stand-in for the host's cloud collaboration analytics: SkyscraperFacetConstants, the facet names.
namespace Autodesk.Revit.C4R
{
    public static class SkyscraperFacetConstants
    {
        public const string AnalyticsData = "AnalyticsData";
        public const string AspectName = "AspectName";
        public const string BackgroundTask = "BackgroundTask";
        public const string ElementsUploaded = "ElementsUploaded";
        public const string Errors = "Errors";
        public const string GenerateAECDMPayloadTime = "GenerateAECDMPayloadTime";
        public const string ParametersUploaded = "ParametersUploaded";
        public const string SyncedWC = "SyncedWC";
        public const string BlackBoxCloudConnect = "BlackBoxCloudConnect";
        public const string BlackBoxCloudSync = "BlackBoxCloudSync";
        public const string BlackBoxPanel = "BlackBoxPanel";
        public const string ElementCount = "ElementCount";
        public const string DocumentTabCount = "DocumentTabCount";
        public const string CloudModelGuid = "CloudModelGuid";
        public const string WorksharingProjectGuid = "WorksharingProjectGuid";
        public const string PageName = "PageName";
        public const string TabArea = "TabArea";
        public const string LocalCollaoration = "LocalCollaboration";
        public const string EntitlementRegion = "EntitlementRegion";
        public const string Duration = "Duration";
    }
}
