/*
 * Hosts the wind CFD results web micro app in a window owned by the Revit main window. The
 * constructor synchronously resolves two addresses: the page address from WindCFDResultUriBuilder
 * and the metadata base address from WindCFDMetaResultUriBuilder. It then loads the page into
 * browserControl, sizes the window from the Revit main window, and subscribes to the active
 * document's DocumentClosing event. SetupMicroAppHosts attaches the standard and settings hosts
 * and a refresh handler built from metadata fetched at the base address. Escape or closing the
 * document closes the window, and Dispose detaches the document handler.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Autodesk.FCC.Abstractions;
using IFormaMicroApp = Autodesk.FCC.Abstractions.IFormaMicroApp;
using FormaMicroAppInitializeHelper = Autodesk.FCC.Abstractions.FormaMicroAppInitializeHelper;
using Autodesk.Revit.Addin.FormaAnalysisUI.Properties;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.WebUI;
using Autodesk.Revit.WebUI.Oui;
using Autodesk.Revit.WebUI.Oui.FormaMicroAppRefreshHandler;
using Autodesk.Revit.WebUI.Oui.OuiMetadata;
using Autodesk.Revit.WebUI.Oui.ScenarioMicroApps;
using Autodesk.UI.Windows;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using UserInterfaceUtility.Framework;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.UI
{
    public partial class CFDResultFormaWindAnalysisWindow : Window, IFormaMicroApp, IDisposable
    {
        /// <summary>
        /// Its Owner is set to the Revit main window handle, and SetWindowSize reads that Owner to
        /// measure the window it scales against.
        /// </summary>
        WindowInteropHelper mWindowHelper;

        private UIApplication _uiApplication;
        private string address;
        private string baseAddress;   // Base URI used for metadata-based refresh

        /// <summary>
        /// Set on the first Dispose call so that later calls return at once.
        /// </summary>
        private bool disposed;

        private ApiContextAccessor _apiContextAccessor;

        private OuiMetadata metadata;
        private FormaMicroAppRefreshHandler refreshHandler;

        public string TitleText
        {
            get => Resource.String_WindResultWindow_Title + " " + Resource.String_TechPreview;
        }

        public CFDResultFormaWindAnalysisWindow(UIApplication uiApplication, string microAppEndPoint, ApiContextAccessor apiContextAccessor)
        {
            // Both addresses start empty and are overwritten by the tuple results from the URI
            // builders below.
            address = "";
            baseAddress = "";
            KeyDown += OnKeyDown;
            _uiApplication = uiApplication;
            _apiContextAccessor = apiContextAccessor;
            mWindowHelper = new WindowInteropHelper(this)
            {
                Owner = uiApplication.MainWindowHandle
            };

            InitializeComponent();
            DataContext = this;

            (address, _) = new WindCFDResultUriBuilder(microAppEndPoint).GetCloudConfiguredUriAsync(_uiApplication.Application)
                .ConfigureAwait(false).GetAwaiter().GetResult();

            (_, baseAddress) = new WindCFDMetaResultUriBuilder().GetCloudConfiguredUriAsync(_uiApplication.Application)
                .ConfigureAwait(false).GetAwaiter().GetResult();
            
            // Both addresses must already be resolved here, because the page address is handed to
            // the browser control and the base address is used later by SetupMicroAppHosts.
            FormaMicroAppInitializeHelper.InitializeMicroApp(this, browserControl, address);
            // This depends on mWindowHelper.Owner, which was set above.
            SetWindowSize();

            //have a document closing scenario.
            //just close the window.
            uiApplication.ActiveUIDocument.Document.DocumentClosing += OnDocumentClosing;
        }

        /// <summary>
        /// Detach document-level handlers. Safe to call multiple times.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
            {
                return;
            }

            disposed = true;

            // Each link in the chain is checked because there may be no active document when
            // Dispose runs.
            if (_uiApplication != null && _uiApplication.ActiveUIDocument != null &&
                _uiApplication.ActiveUIDocument.Document != null)
            {
                _uiApplication.ActiveUIDocument.Document.DocumentClosing -= OnDocumentClosing;
            }
        }

        private void SetWindowSize()
        {
            Rect rtRevitMW = WindowsUtils.GetWindowRectAsLogicalUnits(mWindowHelper.Owner);
            // Uses 80% of the main window in each direction, so a 1600 x 1000 logical-unit Revit
            // window gives a 1280 x 800 window.
            Width = rtRevitMW.Width * 0.8;
            Height = rtRevitMW.Height * 0.8;
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// Close window if document is closed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDocumentClosing(object sender, DocumentClosingEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Extracted method for setting up Extension Hosts.
        /// </summary>
        public void SetupMicroAppHosts()
        {
            OuiStandardHost.SetupStandardHost(browserControl);

            var settingsHostControl = browserControl;
            SettingsHost.SetupSettingsHost(_uiApplication, settingsHostControl, true, true);

            // Metadata refresh handler: reloads the page only when a newer webapp metadata build appears.
            var metaBuilder = new FormaMicroAppMetadata(baseAddress);
            metadata = metaBuilder.Get();

            // The refresh handler watches the same page address the browser loaded, using
            // metadata.Update. Its last argument is a predicate that always returns true.
            refreshHandler = new FormaMicroAppRefreshHandler(
                _apiContextAccessor,
                browserControl,
                address,
                metadata.Update,
                () => true);
        }
    }
}
