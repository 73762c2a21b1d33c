/*
 * Shows the link management window as one reused static instance that hosts a web page. The page
 * receives the shared ExternalDataMgrBrowserHost as a script object named browserHost. The
 * constructor binds the host to this window and its browser, passes in the selection and asks it
 * to load data before the page navigates. Closing detaches the host, runs any command worker it
 * queued, and clears the static instance so the next ShowDialog builds a new window.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using Convert = System.Convert;
using Drawing = System.Drawing;
using Imaging = System.Drawing.Imaging;
using IO = System.IO;
using Linq = System.Linq;
using UserInterfaceUtility;
using TypeConverter = System.ComponentModel.TypeConverter;

namespace ExternalDataMgrUI
{
    public partial class ManageLinkDlg : Autodesk.UI.Windows.ChildWindow
    {
        private Autodesk.UI.Windows.WebOnDesktop.Controls.WebBrowserControl m_browser;
        public bool IsModal { get; private set; } = true;

        /// <summary>
        /// Reuses the existing instance when there is one, refreshing only its selection; otherwise
        /// it constructs a new dialog. In either case the dialog is then shown modally.
        /// </summary>
        public static void ShowDialog(UIApplication app, IList<ElementId> selection)
        {
            if (m_instance == null)
            {
                m_instance = new ManageLinkDlg(app, selection);
            }
            else
            {
                m_instance.SetSelection(selection);
            }

        m_instance.ShowDialog();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // Hands the host null for both window and browser, the counterpart of the binding made
            // in the constructor.
            ExternalDataMgrBrowserHost.Instance?.SetNewDialog(null, null);

            if (ExternalDataMgrBrowserHost.Instance.m_cmdWorker != null)
            {
                // The queued worker runs through the dispatcher after this close handler returns,
                // and it is then cleared so it runs only once.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    ExternalDataMgrBrowserHost.Instance.m_cmdWorker.Execute(App.UIApp);
                    ExternalDataMgrBrowserHost.Instance.m_cmdWorker = null;
                }));
            }

            // Clearing the static instance makes the next ShowDialog construct a fresh dialog.
            m_instance = null;
        }

        private ManageLinkDlg(UIApplication uiApp, IList<ElementId> selection)
        {
            InitializeComponent();
            Loaded += new System.Windows.RoutedEventHandler(OnLoaded);

            Title = Properties.Resource.String_Tool_ManageLinks;

            // Owned by Revit's main window through its handle.
            SetParent(uiApp.MainWindowHandle);

            // Create the WebBrowserControl with custom settings
            WebBrowserControlSettings settings = new WebBrowserControlSettings
            {
                // set to false to avoid meet the following exception:
                // The method HostObject described by the methodName 'browserHost.sendRequestToRevit' should return a 'awaitable'.
                CefSharpCompatibleObjectHosting = false,
            };

            m_browser = new WebBrowserControl(settings)
            {
                Name = "browser",
                Uid = "BrowserView",
                HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                VerticalAlignment = System.Windows.VerticalAlignment.Stretch,
                Margin = new System.Windows.Thickness(0)
            };

            if (ExternalDataMgrBrowserHost.Instance == null)
            {
                // The new host is not stored here; the lines below read it back through
                // ExternalDataMgrBrowserHost.Instance.
                new ExternalDataMgrBrowserHost(this, m_browser);
            }
            else
            {
                ExternalDataMgrBrowserHost.Instance.SetNewDialog(this, m_browser);
            }

            // Must come after host setup, because SetSelection does nothing while no host exists.
            SetSelection(selection);

            // Data is requested, with true, before the page address is set.
            ExternalDataMgrBrowserHost.Instance.UpdateData(true);

            // Each time the browser registers host objects, the shared host is exposed to page
            // script under the name browserHost.
            m_browser.RegisterHostObjects += (s, e) =>
            {
                e.RegisterHostObject("browserHost", ExternalDataMgrBrowserHost.Instance);
            };
            m_browser.IsBrowserInitializedChanged += BrowserOnIsBrowserInitializedChanged;
            m_browser.Address = GetHomePageUrl();
            m_mainPanel.Children.Add(m_browser);
        }

        private void BrowserOnIsBrowserInitializedChanged(object sender, IsBrowerInitializedChangedEventArgs e)
        {
            if (e.IsBrowserInitialized)
            {
                // The theme colour is applied only once the browser reports that it has
                // initialized.
                ResetBrowserBackgroundColor();
            }
        }

        public void Reload()
        {
            m_browser.Address = GetHomePageUrl();
        }

        public void ResetBrowserBackgroundColor()
        {
            var bg = UIThemeManager.GetCurrentFrameBackgroundColor();
            // Alpha is forced to 255 so the theme colour is drawn fully opaque.
            m_browser.BackgroundColor = Drawing.Color.FromArgb(255, bg.Red, bg.Green, bg.Blue);
        }

        void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            run_Helplink.Text = Properties.Resource.String_Hyperlink_Help;
        }

        protected override bool OnContextHelp()
        {
            ContextualHelp ctxHelp = new ContextualHelp(ContextualHelpType.ContextId, "HID_LINKED_DWG");
            if (ctxHelp != null)
                ctxHelp.Launch();
            return true;
        }

        private void OnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                // Closing here also goes through OnClosed, which detaches the host and resets the
                // instance.
                Close();
            }
        }

        private string GetHomePageUrl()
        {
            string webPageUrl;
            // A debug flag switches to a local development server; otherwise the page is
            // resource\index.html in the folder of this assembly's file.
            if (App.IsDebugModeEnabled("Debug"))
            {
                webPageUrl = "http://localhost:3000/";
            }
            else
            {
                webPageUrl = System.IO.Path.Combine(
                    System.IO.Path.GetDirectoryName(
                            System.Reflection.Assembly.GetExecutingAssembly().Location),
                    @"resource\index.html");
            }
            return webPageUrl;
        }

        void SetSelection(IList<ElementId> selection)
        {
            if (ExternalDataMgrBrowserHost.Instance != null)
            {
                ExternalDataMgrBrowserHost.Instance.m_selection = selection;
            }
        }

        static ManageLinkDlg m_instance = null;
    }
}
