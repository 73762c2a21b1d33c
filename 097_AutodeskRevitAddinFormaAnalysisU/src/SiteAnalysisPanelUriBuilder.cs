/*
 * Configures OuiUriBuilder for the site analysis panel with a fixed micro-app name and service
 * configuration key; all address building is left to the base class.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.WebUI.Oui;

namespace Autodesk.Revit.Addin.FormaAnalysisUI
{
    class SiteAnalysisPanelUriBuilder : Autodesk.Revit.WebUI.Oui.OuiUriBuilder
    {
        private static readonly string _microAppName = "site-analysis-panel";
        private static readonly string _serviceConfiguration = "analysisPanel";

        public SiteAnalysisPanelUriBuilder() : base(_microAppName, _serviceConfiguration) {
          
       }
    }
}
