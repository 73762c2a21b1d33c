using System;

using Autodesk.ExtendedProperties.Server;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.SSONET;
using ControlledApplication = Autodesk.Revit.ApplicationServices.ControlledApplication;

namespace Autodesk.ExtendedProperties
{
    /// <summary>
    /// IExternalDBApplication that registers the Extended Properties Resource service to the
    /// Revit Extenal Resource Service
    /// </summary>
    public sealed class ExternalServerRegister : IExternalDBApplication
    {
        public static ControlledApplication Application { get; private set; }
        /// <summary>
        /// Startup method for the DB Application to initialize the Resource Link service
        /// </summary>
        /// <param name="application"></param>
        /// <returns>ExternalDBApplicationResult.Succeeded</returns>
        ExternalDBApplicationResult IExternalDBApplication.OnStartup(ControlledApplication application)
        {
            if (application != null)
            {
                // Kept statically so other code can reach the controlled application; cleared
                // again on shutdown.
                Application = application;
                // Registration waits for ApplicationInitialized, so the external service registry
                // is not queried during startup.
                application.ApplicationInitialized += RegisterExtendedPropertiesServer;
            }
            return ExternalDBApplicationResult.Succeeded;
        }

        /// <summary>
        /// Shutdown method for the IExternalDBApplication. Cleans up any 'static' Revit objects
        /// Removes the AdWebServicesObserver (needed to receive callbacks on SSO information changes)
        /// </summary>
        /// <param name="application"></param>
        /// <returns>ExternalDBApplicationResult.Succeeded</returns>
        ExternalDBApplicationResult IExternalDBApplication.OnShutdown(ControlledApplication application)
        {
            Application = null;
            // The observer is removed by its id, so a fresh instance stands in for the one added
            // at registration; this relies on every AdWebServicesObserver reporting the same id.
            AdWebServicesBase awsBase = AdWebServicesBase.GetInstance();
            if (awsBase != null)
            {
                IAdWebServicesObserver observer = new AdWebServicesObserver();
                awsBase.RemoveObserver(observer.GetId());
            }
            return ExternalDBApplicationResult.Succeeded;
        }

        /// <summary>
        /// Registers a new server, this server is responsible for keeping track of all the Extended Properties
        /// services registered with our add-in.
        /// </summary>
        /// <param name="sender">The application sender</param>
        /// <param name="args">The ApplicationInitializedEventArgs</param>
        private void RegisterExtendedPropertiesServer(Object sender, ApplicationInitializedEventArgs args)
        {
            // The external resource service is cast to a multi-server service; if the cast fails,
            // neither the server nor the SSO observer is added.
            ExternalService externalService = ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.ExternalResourceService);
            MultiServerService multiSrv = externalService as MultiServerService;

            if (multiSrv != null)
            {
                multiSrv.AddServer(new ExtendedPropertiesResourceServer());

                //Add a callback function that listens for changes in the SSO credentials
                AdWebServicesBase awsBase = AdWebServicesBase.GetInstance();
                if (awsBase != null)
                {
                    // The observer is added only after the server, so credential-change callbacks
                    // are wired only when registration succeeded.
                    awsBase.AddObserver(new AdWebServicesObserver());
                }
            }
        }
    }
}
