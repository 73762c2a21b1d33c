/*
 * Enables cloud worksharing on the active document when the queued event runs, journals whether
 * that worked, then records the region and timing as analytics. A failure is caught and journaled,
 * so the analytics are recorded either way.
 */
using System;
using Autodesk.Revit.C4R;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelBrowser.ExternalEvents;
using ModelBrowser.WorksharingUI;

namespace ModelBrowser.UI
{
    /// <summary>
    /// Turns on cloud worksharing for the active cloud model once the user confirmed it
    /// (parameter: the entitlement region), and logs the collaboration analytics.
    /// </summary>
    public class ExternalEventStartWorkSharingAndCreateWorksets : IExternalEventHandler
    {
        public void Execute(UIApplication app)
        {
            Document document = app.ActiveUIDocument?.Document;
            // Without an active document the handler returns before any analytics are recorded.
            if (document == null)
                return;
            object[] parameters = ModelBrowserApplication.EventMgr?.GetParameters(ExternalEventTaskType.StartWorksharingAndCreateWorksets);
            // A missing or empty parameter array, or a first item that is not a string, leaves the
            // region null. It is then reported as an empty string.
            string region = parameters != null && parameters.Length > 0 ? parameters[0] as string : null;
            var timer = LogTimer.StartNew();
            try
            {
                document.EnableCloudWorksharing();
                JournalUtils.JournalInitializationStatus(GetName(), "cloud worksharing enabled");
            }
            catch (Exception e)
            {
                JournalUtils.JournalInitializationException(GetName(), "enable cloud worksharing failed: ", e);
            }
            // The timer covers the enable attempt and its journaling, whether or not that attempt
            // failed.
            timer.Stop();
            JournalUtils.AddGeneralAnalyticsData(region ?? string.Empty, document);
            JournalUtils.AddTimerAnalyticsData(timer);
            Skyscraper.LogAnalyticsRequest();
        }

        public string GetName()
        {
            return "ModelBrowser.StartWorksharingAndCreateWorksets";
        }
    }
}
