using System;
using System.Windows.Controls;
using Autodesk.Revit.UI;
using Autodesk.Revit.WebUI.Oui;
using Autodesk.Revit.WebUI.Oui.ScenarioMicroApps;
using Autodesk.UI.Windows.WebOnDesktop.Controls;

namespace Autodesk.Revit.Addin.FormaOpenIn.UI
{
    /// <summary>
    /// A dockable panel showing a scenario micro-app page (the connected-design or the
    /// contextual-data panel) in a browser control, with the scenario host registered in it.
    /// </summary>
    public class FormaConnected : Page, IDockablePaneProvider, IDisposable
    {
        private readonly string m_title;
        private readonly PanelRegistration.PanelType m_type;
        private readonly DockablePaneId m_paneId;
        private WebBrowserControl m_browser;
        private OuiScenarioHost m_scenarioHost;

        public FormaConnected(string title, PanelRegistration.PanelType type, DockablePaneId paneId)
        {
            m_title = title;
            m_type = type;
            m_paneId = paneId;
        }

        public void SetupDockablePane(DockablePaneProviderData data)
        {
            data.FrameworkElement = this;
            data.VisibleByDefault = false;
            data.InitialState = new DockablePaneState { DockPosition = DockPosition.Right };
        }

        public bool IsBrowserViewInitialized() => m_browser != null;

        /// <summary>Creates the browser and registers the scenario host in it (on the panel's thread).</summary>
        public void InitializeWebBrowser()
        {
            if (m_browser != null)
                return;
            m_browser = new WebBrowserControl();
            m_scenarioHost = OuiScenarioHost.SetupScenarioHost(Application.UIApp, Application.UIControlApp, m_browser);
            Content = m_browser;
        }

        public void UpdatePageUrl(string url)
        {
            if (m_browser != null && m_browser.Address != url)
                m_browser.Address = url;
        }

        /// <summary>Tells the page to disable itself (or enable itself again).</summary>
        public void FireDisablePanelEvent(bool disable)
        {
            if (m_browser != null)
                OuiHostEventsManager.Instance.FireEvent(m_browser, "disable-state-changed", disable);
        }

        public void Dispose()
        {
            m_browser = null;
            m_scenarioHost = null;
        }

        /// <summary>Sends the model's representations to the page.</summary>
        public void UpsertRevitRepresentations() => m_scenarioHost?.UpsertRevitRepresentations();
    }
}
