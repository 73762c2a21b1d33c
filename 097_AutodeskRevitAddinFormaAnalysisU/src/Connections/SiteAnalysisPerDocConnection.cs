/*
 * Binds one Revit document to a site-analysis web micro app shown in an embedded browser inside a
 * WPF grid. The constructor resolves the app and metadata URIs up front. InitControls builds a
 * hidden panel and browser and hands them to the micro-app initializer; ShowControls and
 * HideControls toggle visibility, and RemoveControls detaches the panel. SetupMicroAppHosts wires
 * the browser to its hosts, error handler, metadata and refresh handler, which CalculateStatus,
 * FireScenarioChangedEvent and ReloadIfNeeded then rely on. A static counter gives each instance
 * its own journaling ID for naming the browser.
 */
using Autodesk.Revit.Addin.FormaAnalysisUI.Hosts;
using Autodesk.Revit.Addin.FormaAnalysisUI.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.WebUI.MicroAppManagement;
using Autodesk.Revit.WebUI.Oui.FormaMicroAppRefreshHandler;
using Autodesk.Revit.WebUI.Oui.OuiMetadata;
using Autodesk.Revit.WebUI.Oui.ScenarioMicroApps;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using System.Threading;
using Autodesk.Revit.WebUI.Oui;
using FormaMicroAppMetadata = Autodesk.Revit.WebUI.Oui.OuiMetadata.FormaMicroAppMetadata;
using UserInterfaceUtility.Framework;
using GridRowDefinition = System.Windows.Controls.RowDefinition;
using Autodesk.Revit.Addin.FormaAnalysisUI.Core.Abstractions;
using Autodesk.Revit.WebUI;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Connections
{
    internal class SiteAnalysisPerDocConnection : Autodesk.FCC.Abstractions.IFormaMicroApp, ISiteAnalysisConnection
    {
        private readonly Autodesk.FCC.Abstractions.IDocument _document;
        private WebBrowserControl _browser;
        private System.Windows.Controls.Grid BrowserPanel;
        private SiteAnalysisPanelHost _host;
        /// <summary>
        /// Shared by all instances and incremented atomically in the constructor, so each
        /// connection built for a valid document gets a distinct ID, the first being 1.
        /// </summary>
        private static uint journalingIDSource = 0;
        private uint journalingID;
        /// <summary>
        /// Last disable state passed on by CalculateStatus; it starts false, so the panel counts as
        /// enabled until a check says otherwise.
        /// </summary>
        private bool cachedState;
        private MicroAppManagementHost ManagementHost;

        /// <summary>
        /// Null when the document is not a DocumentAdapter or when the constructor returned early.
        /// </summary>
        private Autodesk.Revit.DB.Document NativeDocument =>
            (_document as Autodesk.FCC.RevitAdapter.DocumentAdapter)?.NativeDocument;
        internal Autodesk.Revit.DB.Document Document => NativeDocument;
        internal WebBrowserControl Browser => _browser;
            
        private Autodesk.Revit.UI.UIApplication NativeUIApplication =>
            (_iUIApp as Autodesk.FCC.RevitAdapter.UIApplicationAdapter)?.NativeUIApplication;

        internal Autodesk.Revit.UI.UIApplication GetUIApplication() => NativeUIApplication;

        private static readonly string _microappName = "site-analysis-panel";
            private string address;
            private string metadataAddressBase;
            private FormaMicroAppErrorHandler errorHandler;
            private OuiMetadata metadata;
            private FormaMicroAppRefreshHandler refreshHandler;
            private readonly Autodesk.FCC.Abstractions.IUIApplication _iUIApp;
            private readonly Autodesk.FCC.Abstractions.IApiContextAccessor _apiContextAccessor;

            private UserInterfaceUtility.Framework.ApiContextAccessor NativeApiContextAccessor =>
                (_apiContextAccessor as RevitApiContextAccessor)?.NativeApiContextAccessor;

            private uint GetJournalingId() => journalingID;

            internal SiteAnalysisPerDocConnection(Autodesk.FCC.Abstractions.IDocument document,
                Autodesk.FCC.Abstractions.IUIApplication iUIApp,
                Autodesk.FCC.Abstractions.IApiContextAccessor apiContextAccessor)
            {
                // Set before the validity check so both URIs are empty strings, not null, when the
                // document is null or invalid and the rest is skipped.
                address = "";
                metadataAddressBase = "";
                if (document == null || !document.IsValidObject)
                    return;
                _iUIApp = iUIApp;
                _apiContextAccessor = apiContextAccessor;
                journalingID = Interlocked.Increment(ref journalingIDSource);
                _document = document;
                // Blocks until the cloud-configured panel and metadata URIs are resolved, so they
                // are ready when InitControls and SetupMicroAppHosts use them.
                var (loadedAddress, loadedMetadataAddressBase) = new SiteAnalysisPanelUriBuilder()
                    .GetCloudConfiguredUriAsync(NativeUIApplication.Application).ConfigureAwait(false).GetAwaiter()
                    .GetResult();
                address = loadedAddress;
                metadataAddressBase = loadedMetadataAddressBase;
            }

            public void ShowControls()
            {
                // Acts only on an existing, hidden panel, so a call before InitControls or a
                // second call in a row does nothing.
                if (BrowserPanel != null && BrowserPanel.Visibility == Visibility.Hidden)
                {
                    BrowserPanel.Visibility = Visibility.Visible;
                    _browser.Visibility = Visibility.Visible;
                    BrowserPanel.UpdateLayout();
                }
            }
            /// <summary>
            /// Expects InitControls to have run, since both controls are used without a null check.
            /// </summary>
            public void HideControls()
            {
                BrowserPanel.Visibility = Visibility.Hidden;
                _browser.Visibility = Visibility.Hidden;
            }
            public void RemoveControls(System.Windows.Controls.Grid parent)
            {
                BrowserPanel.Visibility = Visibility.Hidden;
                parent.Children.Remove(BrowserPanel);
                // Clearing the field lets a later InitControls build a new panel and browser
                // instead of returning early.
                BrowserPanel = null;
            }

            public void InitControls(System.Windows.Controls.Grid parent)
            {
                // Makes repeated calls harmless while a panel exists.
                if (BrowserPanel != null)
                    return;
                BrowserPanel = new System.Windows.Controls.Grid();
                BrowserPanel.HorizontalAlignment = HorizontalAlignment.Stretch;
                BrowserPanel.VerticalAlignment = VerticalAlignment.Stretch;
                // The panel starts hidden; ShowControls makes it visible.
                BrowserPanel.Visibility = Visibility.Hidden;
                _browser = new WebBrowserControl();
                // The journaling ID keeps the name unique per instance; for example, ID 3 gives
                // FormaWindResults3.
                _browser.Name = $"FormaWindResults{GetJournalingId()}";
                Autodesk.FCC.Abstractions.FormaMicroAppInitializeHelper.InitializeMicroApp(this, _browser, address);
                BrowserPanel.RowDefinitions.Add(new GridRowDefinition());
                System.Windows.Controls.Grid.SetRow(_browser, 0);
                BrowserPanel.Children.Add(_browser);
                parent.Children.Add(BrowserPanel);
            }

            public void CalculateStatus()
            {
                bool shouldDisable = Utilities.ShouldDisableMicroApp(NativeDocument);
                // Fires only on a change. For results false, true, true, false, the event goes out
                // on the second and fourth calls. The cache is updated even while ManagementHost
                // is null, so a change seen before SetupMicroAppHosts is not sent later.
                if (cachedState == shouldDisable)
                    return;
                cachedState = shouldDisable;
                ManagementHost?.FireDisablePanelEvent(shouldDisable);
            }
            public void FireScenarioChangedEvent()
            {
                // _host is assigned in SetupMicroAppHosts, which must run first.
                _host.FireScenarioChangedEvent();   
            }
            public void ReloadIfNeeded()
            {
                // Does nothing until SetupMicroAppHosts has created the refresh handler.
                refreshHandler?.TryReloadIfNeeded();    
            }

            /// <summary>
            /// Attaches hosts to _browser, so InitControls must have created the browser first.
            /// </summary>
            public void SetupMicroAppHosts()
            {
                Autodesk.Revit.UI.UIApplication uiApp = NativeUIApplication;
                OuiStandardHost.SetupStandardHost(_browser, null, true);
                SettingsHost.SetupSettingsHost(uiApp, _browser, true, false);
                _host = SiteAnalysisPanelHost.SetupSiteAnalysisPanelHost(this);
                
                // Registers the browser under the micro-app name with the listed host names and
                // keeps the host for CalculateStatus to signal through.
                ManagementHost = MicroAppManagementHost.SetupMicroAppManagementHost(
                    uiApp,
                    NativeDocument,
                    _browser,
                    _microappName,
                    new string[]
                    {
                        "MicroAppManagementHostV1",
                        "ScenarioReferenceHostV1",
                        "AnalysisSceneObjectsHostV1",
                        "AnalysisAreaHostV1",
                        "AnalysisResultsHostV1",
                        "SettingsHostV1",
                        "StandardHost"
                    },
                    true);
                
                // Given one action that points the browser back at address and one that hides the
                // site analysis panel.
                errorHandler = new FormaMicroAppErrorHandler(uiApp,
                    _browser,
                    () => { _browser.Address = address; },
                    () => { SiteAnalysisPanel.Hide(uiApp); }
                );
                // Fetches metadata synchronously from the base URI; its Update method is passed to
                // the refresh handler.
                metadata = new FormaMicroAppMetadata(metadataAddressBase).Get();

                // Receives the app address and a check of whether the site analysis panel is
                // visible.
                refreshHandler = new FormaMicroAppRefreshHandler(NativeApiContextAccessor,
                    _browser,
                    address,
                    metadata.Update,
                    () => SiteAnalysisPanel.Visible(uiApp),
                    null,
                    null);
            }
    }
}
