/*
 * Configures OuiUriBuilder for the WindCFD setup panel with a fixed micro-app name and service
 * configuration key; all address building is left to the base class.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.WebUI.Oui;

namespace Autodesk.Revit.Addin.FormaAnalysisUI
{
    class WindCFDSetupUriBuilder : Autodesk.Revit.WebUI.Oui.OuiUriBuilder
    {
        private static readonly string _microAppName = "forma-wind-cfd-setup";
        private static readonly string _serviceConfiguration = "analysisCfdSetup";

        public WindCFDSetupUriBuilder() : base(_microAppName, _serviceConfiguration)
       {       
       }
    }
}
