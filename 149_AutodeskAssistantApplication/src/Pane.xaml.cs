/*
 * Pane is the WPF page placed in the dockable frame. On Loaded it creates a single AdpPanelHost
 * and adds it to m_mainPanel, and UpdateTheme forwards theme changes to that host.
 */
using System.Windows.Controls;
using Autodesk.ADPDesktopSDK;
using Autodesk.ADPSharedComponents;
using Autodesk.Assistant.Application.UserInterface;
using Autodesk.Assistant.ServerRegistry;
using Autodesk.MCP.Tools;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using UserInterfaceUtility.Framework;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace Autodesk.Assistant.Application
{
    /// <summary>
    /// Interaction logic for Pane
    /// </summary>
    public partial class Pane : Page
    {
        private AdpPanelHost? m_panelHost;

        public Pane()
        {
            InitializeComponent();
            Loaded += (_, _) => LoadAdpPanel();
            Unloaded += (_, _) => UnloadAdpPanel();
        }

        private void LoadAdpPanel()
        {
            // The host is created once. Later Loaded events, such as after re-docking, keep the
            // existing child instead of adding another.
            if (m_panelHost == null)
            {
                m_panelHost = new AdpPanelHost();
                m_mainPanel.Children.Add(m_panelHost);
            }
        }

        private void UnloadAdpPanel()
        {
        }

        public void UpdateTheme()
        {
            m_panelHost?.UpdateTheme();
        }
    }
}
