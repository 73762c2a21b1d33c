/*
 * At startup, creates the shared objects the pages reach through static properties: product info,
 * the utility, the versioning and management clients, the analytics hookup and the event manager.
 * It then registers CloudModelUIServer and makes it the active server of its single-server
 * external service. Any exception in that sequence is journaled and fails startup, and objects
 * created before it stay assigned. The static properties are set only here, so they are null until
 * OnStartup runs. Shutdown removes the registered server and the event manager's events.
 */
using System;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.UI;
using ModelBrowser.C4R;
using ModelBrowser.ExternalEvents;

namespace ModelBrowser
{
    /// <summary>
    /// The add-in's application: registers the cloud-model UI server with the entitlement service,
    /// holds the product info, the utility and the cloud-model service clients the pages call.
    /// </summary>
    public class ModelBrowserApplication : IExternalApplication
    {
        public static RevitProductInfo ProductInfo { get; private set; }

        public static ModelBrowserUtility Utility { get; private set; }

        public static VersioningServiceClient RcmVersioningServiceClient { get; private set; }

        public static ManagementServiceClient RcmManagementServiceClient { get; private set; }

        /// <summary>The save-to-cloud and enable-worksharing events the save-as pages raise.</summary>
        public static ExternalEventMgr EventMgr { get; private set; }

        /// <summary>
        /// Kept so OnShutdown can remove the same server id that startup added.
        /// </summary>
        private CloudModelUIServer m_server;

        public Result OnStartup(UIControlledApplication application)
        {
            try
            {
                ProductInfo = RevitProductInfo.FromApplication(application.ControlledApplication);
                Utility = new ModelBrowserUtility(application.ControlledApplication);
                RcmVersioningServiceClient = new VersioningServiceClient(application.ControlledApplication);
                RcmManagementServiceClient = new ManagementServiceClient(application.ControlledApplication);
                ModelBrowserAdpAnalytics.Instance.SetApplication(application);
                EventMgr = new ExternalEventMgr();

                m_server = new CloudModelUIServer();
                // If the service found isn't a SingleServerService, the cast gives null and the
                // next line throws. The catch below turns that into Result.Failed.
                var service = ExternalServiceRegistry.GetService(m_server.GetServiceId()) as SingleServerService;
                service.AddServer(m_server);
                // Making this server the active one means the single-server service uses it rather
                // than any other registered server.
                service.SetActiveServer(m_server.GetServerId());
                JournalUtils.JournalInitializationStatus("ModelBrowserApplication.OnStartup", "CloudModelUIServer registered");
            }
            catch (Exception e)
            {
                // The exception goes to the journal because a failed result alone carries no
                // reason.
                JournalUtils.JournalInitializationException("ModelBrowserApplication.OnStartup", "Failed: ", e);
                return Result.Failed;
            }
            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            // m_server is null when startup threw before creating it. The null-conditional also
            // skips removal if the service can no longer be found.
            if (m_server != null)
                ExternalServiceRegistry.GetService(m_server.GetServiceId())?.RemoveServer(m_server.GetServerId());
            // The events are removed first and then the property is cleared, so later readers get
            // null rather than a manager with no events.
            EventMgr?.RemoveAllEvents();
            EventMgr = null;
            return Result.Succeeded;
        }
    }
}
