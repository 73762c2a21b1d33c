/*
 * Builds the web address of the daylight potential panel: the constructor hands a fixed micro-app
 * name and service configuration key to OuiUriBuilder, and GetBaseUri picks the staging or
 * production host from the shared web-services instance.
 */
using System;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.WebUI;
using Autodesk.Revit.WebUI.Oui;

namespace Autodesk.Revit.Addin.FormaAnalysisUI
{
    class DaylightPotentialPanelUriBuilder : Autodesk.Revit.WebUI.Oui.OuiUriBuilder
    {
        // the actual directory name in the URL is "daylight-potential-oui" although the directory name is still "daylight-potential"
        private static readonly string _microAppName = "daylight-potential";
        private static readonly string _serviceConfiguration = "daylightPotential";

        public static string GetVersion()
        {
            return "r2";
        }

        protected override string GetBaseUri(OuiHostEnv hostEnv, String region)
        {
            bool isUsingStagingServer = AdWebServicesBase.GetInstance().IsUsingStagingServer();
        
            // For example, with the staging server active the result is the staging host followed
            // by /daylight-potential-oui/r2; hostEnv and region are not used.
            var baseUri = isUsingStagingServer ? "https://staging.analysis-host.example" : "https://app.analysis-host.example";
            return baseUri + @"/daylight-potential-oui" + @"/" + GetVersion();
        }
        
        public DaylightPotentialPanelUriBuilder() : base(_microAppName, _serviceConfiguration)
        {       
        }
    }
}
