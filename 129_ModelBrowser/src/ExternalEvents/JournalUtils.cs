/*
 * Writes initialization progress into the Revit journal under an "Initialize: " prefix and records
 * analytics facets through Skyscraper. AddGeneralAnalyticsData gathers facts about one document,
 * such as its element count and cloud GUIDs. AddTimerAnalyticsData adds a duration taken from a
 * LogTimer.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.C4R;
using ModelBrowser.WorksharingUI;
using UserInterfaceUtility.Framework;
using UserInterfaceUtility.Framework.ADP;

namespace ModelBrowser.ExternalEvents
{
    public static class JournalUtils
    {
        public static void JournalInitializationStatus(string callersName, string message)
        {
            // Example: ("Setup", "done") writes "Initialize: Setup : done".
            UIFrameworkServices.JournalService.outputComment("Initialize: " + callersName + " : " + message);
        }

        public static void JournalInitializationException(string callersName, string message, Exception e)
        {
            string exceptionMessage = GetExceptionMessage(e);
            // The full exception text from ToString, including type and stack trace, is appended
            // right after message with no separator, so callers must put their own spacing at the
            // end of message.
            JournalUtils.JournalInitializationStatus(callersName, message + exceptionMessage);
        }

        private static string GetExceptionMessage(Exception e)
        {
            return e.ToString();
        }

        private static int GetElementCount(Document doc)
        {
            // OR-ing the element-type and non-element-type filters matches every element, so the
            // count covers both instances and types in the document.
            return new FilteredElementCollector(doc)
                .WherePasses(new LogicalOrFilter(new ElementIsElementTypeFilter(false), new ElementIsElementTypeFilter(true)))
                .GetElementCount();
        }

        public static void AddGeneralAnalyticsData(string region, Document document)
        {
            // A null document records nothing, not even the panel facet.
            if (document == null)
                return;

            string blackboxServices =
                SkyscraperFacetMap.GetConstantString(SkyscraperFacetConstants.BlackBoxCloudConnect) +
                ", " +
                SkyscraperFacetMap.GetConstantString(SkyscraperFacetConstants.BlackBoxCloudSync);

            Skyscraper.AddAnalyticsData(SkyscraperFacetConstants.BlackBoxPanel, blackboxServices);

            Skyscraper.AddAnalyticsData(SkyscraperFacetConstants.ElementCount, string.Format("{0}", GetElementCount(document)));
            // Always set to "1"; the document's actual tab count is not looked up.
            Skyscraper.AddAnalyticsData(SkyscraperFacetConstants.DocumentTabCount, "1");
            // Documents that are not in the cloud report Guid.Empty as text for both GUID facets
            // instead of reading the cloud properties.
            Skyscraper.AddAnalyticsData(SkyscraperFacetConstants.CloudModelGuid, document.IsModelInCloud ? document.CloudModelGUID.ToString() : Guid.Empty.ToString());
            Skyscraper.AddAnalyticsData(SkyscraperFacetConstants.WorksharingProjectGuid, document.IsModelInCloud ? document.WorksharingProjectGUID.ToString() : Guid.Empty.ToString());

            Skyscraper.AddAnalyticsData(SkyscraperFacetConstants.PageName, "Initiate Collaboration");
            Skyscraper.AddAnalyticsData(SkyscraperFacetConstants.TabArea, "Analytics");
            // Read from a static flag on CollaborationProgressDialog rather than from the
            // document.
            Skyscraper.AddAnalyticsData(SkyscraperFacetConstants.LocalCollaoration, CollaborationProgressDialog.IsSingleUserCloudModel ? "true" : "false");
            Skyscraper.AddAnalyticsData(SkyscraperFacetConstants.EntitlementRegion, region);
        }

        public static void AddTimerAnalyticsData(LogTimer timer)
        {
            // Reads the elapsed time at the moment of the call; for example, 1500 ms is stored as
            // "1500".
            long totalMillisecs = timer.ElapsedMilliseconds;
            Skyscraper.AddAnalyticsData(SkyscraperFacetConstants.Duration, totalMillisecs.ToString());
        }
    }
}
