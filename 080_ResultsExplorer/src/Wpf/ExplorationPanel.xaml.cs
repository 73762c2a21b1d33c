/*
 * Hosts the web Results Explorer page in a WPF Page that Revit docks as a pane. The constructor
 * leaves HostApp null, and InitExplorationPanel must then build the XAML and the browser. Browser
 * setup binds the shared HostInterop to the control and exposes it to page scripts as HostApp. The
 * address is either a local server or the resexpui page, with online UI allowed or not by a cached
 * feature check. A failed frame load replaces the browser control and runs the same setup again.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using Autodesk.Revit;

namespace ResultsExplorer.Wpf
{
    public partial class ExplorationPanel : System.Windows.Controls.Page, IDockablePaneProvider
    {
        public HostInterop HostApp;
        public bool _closeCalled;

        /// <summary>
        /// After the first call to IsResultsExplorerOnlineUIDisabled, the result is cached in this
        /// static field for the whole process.
        /// </summary>
        private static bool? _disableCloudInDoDEnv = null;
        private const string ResultsExplorerOnlineUIFeatureName = "ResultsExplorerOnlineUI";

        public bool CloseCalled
        {
            set { _closeCalled = value; }
            get { return _closeCalled; }
        }
        public static bool IsResultsExplorerOnlineUIDisabled()
        {
            if(_disableCloudInDoDEnv != null)
                return _disableCloudInDoDEnv.Value;
            // The online UI is disabled when the ResultsExplorerOnlineUI dark-site feature is off
            // or the WebUI_ResultsExplorer_Test debug mode is set.
            _disableCloudInDoDEnv = !DarkSiteSettings.GetInstance().IsFeatureEnabled(ResultsExplorerOnlineUIFeatureName) || DebugModeHelper.IsWebUIResultsExplorerTest();
            return _disableCloudInDoDEnv.Value;
        }

        public ExplorationPanel()
        {
            HostApp = null;

        }

        public void InitExplorationPanel()
        {
            this.InitializeComponent();
            InitializeBrowser();
        }

        private void InitializeBrowser()
        {
            // Binds the shared HostInterop to the current control; after RecreateBrowser, this
            // rebinds it to the new control.
            HostInteropData.Init(browser);

            HostApp = HostInteropData.GetHostInterop();
            browser.FrameLoaded += (s, e) =>
            {
                OnFrameLoaded(e); 
            };
            browser.RegisterHostObjects += (s, e) =>
            {
                // Page scripts see the shared HostInterop instance under the name HostApp.
                e.RegisterHostObject("HostApp", HostApp);
            };
            if (DebugModeHelper.UseLocalNodeServer())
            {
                string uriStr = "http://localhost:8080";
                browser.Address = uriStr;
            }
            else
            {
                bool overrideDarkSiteSettings = IsResultsExplorerOnlineUIDisabled();
                // The last argument passes the cached online-UI check to the helper that sets the
                // browser address.
                bool resExpCouldNotLoad = !Autodesk.Revit.WebUI.RevitWebUIWebBrowserControlHelper.SetUri(browser, "resexpui", "", "index.html", "", overrideDarkSiteSettings);
            }
        }


        private void OnFrameLoaded(FrameLoadedEventArgs args)
        {
            if (args.Success == false)
            {
                // The failed control is replaced first, so the setup that follows subscribes its
                // handlers and binds HostInterop on the new instance.
                RecreateBrowser();
                InitializeBrowser();
            }
        }

        private void RecreateBrowser()
        {
            m_mainPanelGrid.Children.Remove(browser);
            // The old name is released first because WPF throws when a name already in the name
            // scope is registered again.
            this.UnregisterName("browser");
            browser = new WebBrowserControl { HorizontalAlignment = HorizontalAlignment.Stretch,
                                              VerticalAlignment   = VerticalAlignment.Stretch,               
                                              Name                = "browser",
                                              Uid                 = "ResultsExplorerUI" };
            this.RegisterName("browser", browser);
            // The new control takes the old one's place in the grid, under the same name and Uid.
            m_mainPanelGrid.Children.Add(browser);
        }


        /// <summary>
        /// Set up the DockablePaneProviderData.
        /// </summary>
        /// <param name="data"></param>
        public void SetupDockablePane(DockablePaneProviderData data)
        {
            data.FrameworkElement = this;
            data.InitialState = new DockablePaneState()
            {
                DockPosition = DockPosition.Right,
                MinimumWidth = 360
            };
            // The pane docks on the right with a minimum width of 360 and stays hidden until
            // shown.
            data.VisibleByDefault = false;
        }
    }
}
