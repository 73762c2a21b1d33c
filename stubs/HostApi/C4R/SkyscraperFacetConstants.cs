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
    }
}
