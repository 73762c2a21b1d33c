/*
 * Configures OuiUriBuilder for the WindAnalysisML panel with a fixed micro-app name and service
 * configuration key; all address building is left to the base class.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.WebUI.Oui;

namespace Autodesk.Revit.Addin.FormaAnalysisUI
{
    class WindAnalysisMLPanelUriBuilder : Autodesk.Revit.WebUI.Oui.OuiUriBuilder
    {
        private static readonly string _microAppName = "forma-analysis-site-wind-ml";
        private static readonly string _serviceConfiguration = "analysisMl";

        public WindAnalysisMLPanelUriBuilder() : base(_microAppName, _serviceConfiguration) {
          
       }
    }
}
