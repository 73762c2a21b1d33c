/*
 * Builds the web address of the microclimate panel, passing a fixed micro-app name and service
 * configuration key to OuiUriBuilder and choosing the host from whether the shared web-services
 * instance uses the staging server.
 */
using System;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.WebUI.Oui;

namespace Autodesk.Revit.Addin.FormaAnalysisUI
{
    class MicroclimatePanelUriBuilder : OuiUriBuilder
    {
        private static readonly string _microAppName = "microclimate";
        private static readonly string _serviceConfiguration = "microclimate";
        
        public static string GetVersion()
        {
            return "r1";
        }

        protected override string GetBaseUri(OuiHostEnv hostEnv, String region)
        {
            bool isUsingStagingServer = AdWebServicesBase.GetInstance().IsUsingStagingServer();
        
            var baseUri = isUsingStagingServer ? "https://staging.analysis-host.example" : "https://app.analysis-host.example";
            // The micro-app name doubles as the path segment, so staging gives the staging host
            // followed by /microclimate/r1; hostEnv and region are not used.
            return baseUri + "/" + _microAppName + "/" + GetVersion();
        }    
        /// <summary>
        ///   Creates an instance of the URI builder.
        /// </summary>
        public MicroclimatePanelUriBuilder() : base(_microAppName, _serviceConfiguration)
        {
        }
    }
}
