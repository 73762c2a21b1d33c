/*
 * Provides one wind CFD setup micro app window per Revit document, kept in a static dictionary
 * keyed by the document's hash code. GetOrCreateInstance either activates the stored window or
 * builds a new one and registers it. When that window closes, it is removed from the dictionary
 * and disposed. The constructor loads the page and subscribes to three sources: DocumentClosing,
 * CommandManager.RequerySuggested and the Forma scenario-changed callback. SetupMicroAppHosts then
 * wires the browser hosts, the error handler and the refresh handler. Dismiss, OnDocumentClosing
 * and Dispose all go through UnregisterHandlers, which the HasRegisteredHandlers flag limits to
 * one run.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Autodesk.FCC.Abstractions;
using IFormaMicroApp = Autodesk.FCC.Abstractions.IFormaMicroApp;
using FormaMicroAppInitializeHelper = Autodesk.FCC.Abstractions.FormaMicroAppInitializeHelper;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.Revit.Addin.FormaAnalysisUI.Hosts;
using Autodesk.Revit.Addin.FormaAnalysisUI.Properties;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.WebUI;
using Autodesk.Revit.WebUI.MicroAppManagement;
using Autodesk.Revit.WebUI.Oui;
using Autodesk.Revit.WebUI.Oui.FormaMicroAppRefreshHandler;
using Autodesk.Revit.WebUI.Oui.OuiMetadata;
using Autodesk.Revit.WebUI.Oui.ScenarioMicroApps;
using Autodesk.UI.Windows;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using UserInterfaceUtility.Framework;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.UI
{
    public partial class CFDSetupFormaWindAnalysisWindow : Window, IFormaMicroApp, IDisposable
    {
        private UIApplication _application;
        WindowInteropHelper mWindowHelper;
        private CFDSetupFormaWindAnalysisHost _host;
        private MicroAppManagementHost _managementHost;
        private string microappUrl;
        /// <summary>
        /// Holds the last result of ShouldDisableMicroApp. It starts false, so an initial false
        /// result sends no event to the management host.
        /// </summary>
        private bool cachedState;
        private string address;
        private string metadataAddressBase;

        private bool disposed;

        private ApiContextAccessor _apiContextAccessor;

        // Document-level subscription state.
        private Autodesk.Revit.DB.Document registeredDocument;

        /// <summary>
        /// Set true at the end of the constructor and cleared by the first UnregisterHandlers call.
        /// This makes repeated teardown from Dismiss, document closing and Dispose harmless.
        /// </summary>
        private bool HasRegisteredHandlers;
        private FormaMicroAppErrorHandler errorHandler;

        private OuiMetadata metadata;
        private FormaMicroAppRefreshHandler refreshHandler;

        // ---- Singleton instance keyed by document hash code ----
        // This keeps the window instance for a document alive across invocations.
        private static readonly Dictionary<int, CFDSetupFormaWindAnalysisWindow> _instancesByDocument = new Dictionary<int, CFDSetupFormaWindAnalysisWindow>();

        /// <summary>
        /// This only checks whether a window is registered for the active document's hash code. It
        /// does not check whether that window is actually on screen.
        /// </summary>
        public static bool IsVisibleForTheActiveDocument(UIApplication uiApplication)
        {
            if (uiApplication == null)
            {
                return false;
            }

            Autodesk.Revit.DB.Document activeDoc = uiApplication.ActiveUIDocument?.Document;
            if (activeDoc == null)
            {
                return false;
            }

            int rvtDocHash = activeDoc.GetHashCode();
            if (_instancesByDocument.TryGetValue(rvtDocHash, out CFDSetupFormaWindAnalysisWindow existing))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Does nothing when there is no application, no active document, or no window registered
        /// for that document. Otherwise it dismisses the registered window.
        /// </summary>
        public static void CloseForTheActiveDocument(UIApplication uiApplication)
        {
            if (uiApplication == null)
            {
                return;
            }

            Autodesk.Revit.DB.Document activeDoc = uiApplication.ActiveUIDocument?.Document;
            if (activeDoc == null)
            {
                return;
            }

            int rvtDocHash = activeDoc.GetHashCode();
            if (!_instancesByDocument.TryGetValue(rvtDocHash, out CFDSetupFormaWindAnalysisWindow existing))
            {
                return;
            }

            existing?.Dismiss();
        }

        /// <summary>
        /// Returns null when there is no active document. When a window already exists for the
        /// document, it is activated and returned, and the endpoint and accessor arguments are
        /// ignored.
        /// </summary>
        public static CFDSetupFormaWindAnalysisWindow GetOrCreateInstance(UIApplication uiApplication, string microAppEndPoint, ApiContextAccessor apiContextAccessor)
        {
            Autodesk.Revit.DB.Document activeDoc = uiApplication.ActiveUIDocument?.Document;
            if (activeDoc == null)
            {
                return null;
            }

            int rvtDocHash = activeDoc.GetHashCode();

            if (_instancesByDocument.TryGetValue(rvtDocHash, out CFDSetupFormaWindAnalysisWindow existing))
            {
                existing.Activate();
                return existing;
            }

            CFDSetupFormaWindAnalysisWindow instance = new CFDSetupFormaWindAnalysisWindow(uiApplication, microAppEndPoint, apiContextAccessor);
            // The window is stored before the Closed handler is attached. The handler captures
            // rvtDocHash, so it removes exactly this entry even if the active document has changed
            // by then.
            _instancesByDocument[rvtDocHash] = instance;

            instance.Closed += (object s, EventArgs e) =>
            {
                _instancesByDocument.Remove(rvtDocHash);
                // Closing always disposes the window, so document and handler subscriptions are
                // released, and a later call creates a fresh window.
                instance.Dispose();
            };
            return instance;
        }



        public string TitleText
        {
            get => Resource.String_CFDSetupWindow_Title + " " + Resource.String_TechPreview;
        }

        /// <summary>
        /// This constructor is private, so windows are only built through GetOrCreateInstance,
        /// which attaches the Closed cleanup.
        /// </summary>
        private CFDSetupFormaWindAnalysisWindow(UIApplication uiApplication, string microAppEndPoint, ApiContextAccessor apiContextAccessor)
        {
            address = "";
            metadataAddressBase = "";
            _application = uiApplication;
            _apiContextAccessor = apiContextAccessor;
            mWindowHelper = new WindowInteropHelper(this)
            {
                Owner = _application.MainWindowHandle
            };

            // Kept for the management host created in SetupMicroAppHosts.
            microappUrl = microAppEndPoint;

            KeyDown += OnKeyDown;
            InitializeComponent();
            DataContext = this;

            (address, metadataAddressBase) = new WindCFDSetupUriBuilder().GetCloudConfiguredUriAsync(_application.Application)
                .ConfigureAwait(false).GetAwaiter().GetResult();

            // Unlike the results window, a single builder here supplies both the page address and
            // the metadata base address.
            FormaMicroAppInitializeHelper.InitializeMicroApp(this, browserControl, address);
            SetWindowSize();

            // The subscribed document is remembered so Dispose unsubscribes from that same
            // document, even if a different document is active later.
            registeredDocument = uiApplication?.ActiveUIDocument?.Document;
            if (registeredDocument != null)
            {
                registeredDocument.DocumentClosing += OnDocumentClosing;
            }

            // RequerySuggested fires often in WPF, and it is used here to re-check whether the
            // micro app should be disabled.
            CommandManager.RequerySuggested += RequerySuggestedEventHandler;

            var formaConnectedUiProvider = uiApplication.Application.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
            if (formaConnectedUiProvider != null)
            {
                formaConnectedUiProvider.RegisterActiveScenarioChangedCallback(OnActiveScenarioChanged);
            }

            // Set only after every subscription above, so UnregisterHandlers undoes a fully
            // registered set.
            HasRegisteredHandlers = true;
        }
        /// <summary>
        /// Unregister document, CommandManager, and application-level handlers.
        /// Safe to call multiple times.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
            {
                return;
            }

            disposed = true;

            UnregisterHandlers();

            // The document may already be torn down, so the event is only detached while the
            // object is still valid.
            if (registeredDocument != null && registeredDocument.IsValidObject)
            {
                registeredDocument.DocumentClosing -= OnDocumentClosing;
            }
        }

        private void OnActiveScenarioChanged(
            string cloudModelUrn,
            ScenarioBasicInfo scenarioInfo)
        {
            // Scenario changes arrive from the Forma provider, and the host event is raised inside
            // the Revit API context. This relies on _host having been created by
            // SetupMicroAppHosts.
            _apiContextAccessor.ExecuteInApiContext((uiapp) =>
            {
                _host.FireScenarioChangedEvent();
            });
        }


        /// <summary>
        /// Sends a disable event only when the state changes. For example, if the cache holds false
        /// and the check returns true, the cache becomes true and FireDisablePanelEvent(true) is
        /// sent once. Later true results return early.
        /// </summary>
        internal void RequerySuggestedEventHandler(object sender, EventArgs e)
        {
            Autodesk.Revit.DB.Document document = _application?.ActiveUIDocument?.Document;
            if (document == null || !document.IsValidObject)
            {
                return;
            }

            bool actionState = Autodesk.Revit.WebUI.Oui.ScenarioMicroApps.Utilities.ShouldDisableMicroApp(document);

            if (cachedState == actionState)
                return;

            cachedState = actionState;

            _managementHost?.FireDisablePanelEvent(actionState);
        }

        private void SetWindowSize()
        {
            Rect rtRevitMW = WindowsUtils.GetWindowRectAsLogicalUnits(mWindowHelper.Owner);
            // Uses 70% of the main window, so a 1600 x 1000 Revit window gives 1120 x 700.
            Width = rtRevitMW.Width * 0.7;
            Height = rtRevitMW.Height * 0.7;
        }

        /// <summary>
        /// Unregister CommandManager and application-level handlers.
        /// Call from Dispose or when window closes.
        /// </summary>
        private void UnregisterHandlers()
        {
            if (!HasRegisteredHandlers)
            {
                return;
            }

            HasRegisteredHandlers = false;

            if (_application != null)
            {
                var formaConnectedUiProvider = _application?.Application.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
                if (formaConnectedUiProvider != null)
                {
                    formaConnectedUiProvider.UnregisterActiveScenarioChangedCallback(OnActiveScenarioChanged);
                }
            }

            // Removing the RequerySuggested handler stops the disable check from running against a
            // closing window.
            CommandManager.RequerySuggested -= RequerySuggestedEventHandler;

            // Clearing these references releases the handlers but leaves the document subscription
            // for Dispose.
            refreshHandler = null;
            errorHandler = null;
        }

        private void OnDocumentClosing(object sender, DocumentClosingEventArgs e)
        {
            // Document is being torn down. Detach handlers to avoid invalid cleanup and dismiss the window.
            UnregisterHandlers();
            // Close raises Closed, which removes the dictionary entry and calls Dispose. Because
            // handlers were already unregistered, Dispose only detaches the document event.
            Close();
        }

        /// <summary>
        /// Dismiss the window and unregister handlers.
        /// </summary>
        internal void Dismiss()
        {
            UnregisterHandlers();
            Close();
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Escape goes through Dismiss, so handlers are removed before the window closes.
                Dismiss();
            }
        }

        /// <summary>
        /// Extracted method for setting up Extension Hosts.
        /// </summary>
        public void SetupMicroAppHosts()
        {
            OuiStandardHost.SetupStandardHost(browserControl);

            var settingsHostControl = browserControl;
            // The settings host takes the same application and control as the results window, but
            // with a different last flag.
            SettingsHost.SetupSettingsHost(_application, settingsHostControl, true, false);

            // The CFD setup host receives a callback that returns the analysis area centre from
            // the ML wind analysis panel. The callback returns null when that panel is missing or
            // has no area centre for the document.
            _host = CFDSetupFormaWindAnalysisHost.SetupCFDSetupFormaWindAnalysisHost(
                _application.ActiveUIDocument.Document,
                browserControl,
                _application,

                doc =>
                {
                    MLFormaWindAnalysisPanel panel = Application.Instance?.FormaWindAnalysisMLPanel;
                    if (panel == null)
                    {
                        return null;
                    }

                    if (!panel.GetAreaCenter(doc, out var areaCentre))
                    {
                        return null;
                    }

                    return areaCentre;
                }
            );

            // The management host is given the micro app endpoint and the list of host names, and
            // it later receives disable events from RequerySuggestedEventHandler.
            _managementHost = MicroAppManagementHost.SetupMicroAppManagementHost(
                _application,
                _application.ActiveUIDocument.Document,
                browserControl,
                microappUrl,
                new[]
                {
                    "MicroAppManagementHostV1",
                    "ScenarioReferenceHostV1",
                    "AnalysisAreaHostV1",
                    "SettingsHostV1",
                    "StandardHost"
                },
                true
            );

            // Retry reloads the browser by setting its address back to the page address. Close
            // closes this window, which also triggers the dictionary cleanup.
            errorHandler = new FormaMicroAppErrorHandler(
                _application,
                browserControl,
                retryAction: () => browserControl.Address = address,
                closeAction: () => Close());

            // Metadata refresh handler: reloads the page only when a newer webapp metadata build appears.
            var metaBuilder = new FormaMicroAppMetadata(metadataAddressBase);

            metadata = metaBuilder.Get();

            // The refresh handler is built from the metadata fetched just above, and its
            // always-true predicate places no extra condition on refreshing.
            refreshHandler = new FormaMicroAppRefreshHandler(
                _apiContextAccessor,
                browserControl,
                address,
                metadata.Update,
                () => true);
        }
    }
}
