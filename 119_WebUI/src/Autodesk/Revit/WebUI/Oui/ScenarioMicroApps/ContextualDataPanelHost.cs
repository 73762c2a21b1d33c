/*
 * Exposes a COM-visible object to the page in the browser control under the name
 * ContextualDataPanelHostInternal. The static setup method builds an instance and passes that name
 * to the base class Setup, which handles registration and the startup and shutdown wiring. At
 * startup the base class calls GetHostScript to get the embedded ContextualDataPanelHostV1.js text
 * and injects it into each new document.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;
using Autodesk.Revit.FCC;
using Autodesk.Revit.UI;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using Autodesk.Revit.FCC.FormaConnected;

namespace Autodesk.Revit.WebUI.Oui.ScenarioMicroApps
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public sealed class ContextualDataPanelHost : Autodesk.Revit.WebUI.Oui.ScenarioMicroApps.FormaHostBase
    {
        private const String m_ContextualDataPanelHostName = "ContextualDataPanelHostInternal";
        private const String m_jsFileName = "ContextualDataPanelHostV1.js";

        /// <summary>
        /// Private, so the instances in this code come from SetupContextualDataPanelHost, which
        /// also calls Setup.
        /// </summary>
        private ContextualDataPanelHost(UIApplication application, Autodesk.UI.Windows.WebOnDesktop.Controls.WebBrowserControl browserControl) : base(application, browserControl)
        {
        }

        /// <summary>
        /// Callable from page script; it passes the default list through
        /// Utilities.GetSupportedDataTypes and returns that result unchanged.
        /// </summary>
        public string[] GetSupportedDataTypes()
        {
            var dataTypes = Utilities.DefaultSupportedDataTypes;
            return Utilities.GetSupportedDataTypes(dataTypes);
        }

        public static void SetupContextualDataPanelHost(UIApplication application, Autodesk.UI.Windows.WebOnDesktop.Controls.WebBrowserControl browserControl)
        {
            var host = new ContextualDataPanelHost(application, browserControl);
            host.Setup(m_ContextualDataPanelHostName);
        }

        protected override string GetHostScript()
        {
            // The resource namespace and file name find the script embedded in this assembly; if
            // the result is empty, the base class skips injection.
            return Autodesk.Revit.WebUI.Oui.Scripts.OuiScriptUtilities.GetScriptContents(typeof(ContextualDataPanelHost).Assembly, "Autodesk.Revit.WebUI.Oui.ScenarioMicroApps.Scripts", m_jsFileName);
        }

    }
}
