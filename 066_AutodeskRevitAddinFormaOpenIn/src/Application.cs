using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using Autodesk.ADPSharedComponents;
using Autodesk.Revit.Addin.FormaOpenIn.UI;
using Autodesk.Revit.Addin.FormaOpenIn.Properties;
using UserInterfaceUtility.Framework;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.DB.ExternalService;
using System.Linq;
using Autodesk.Revit.Exceptions;

using Autodesk.Revit.Addin.FormaOpenIn.CommandHandlers;
using Autodesk.Revit.FCC.FormaData;
using Autodesk.Windows;
using Autodesk.Revit.WebUI.Oui.ScenarioMicroApps;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.Addin.FormaOpenIn.Commands;

namespace Autodesk.Revit.Addin.FormaOpenIn
{
    /// <summary>
    /// Entry point of the add-in. It registers two dockable web panels, keeps their URLs in step
    /// with the active cloud model, drives the scenario connection indicator and syncs scenarios
    /// when cloud models open. Most state is static, so the handlers and the static lookup helpers
    /// share one set of panel registrations.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class Application : IExternalApplication
    {
        private static Dictionary<PanelRegistration.PanelType, PanelRegistration> s_panelRegistrations;
        
        private RevitIpcServer _ipcServer;
        private CommandHandlerBase m_dumpFormaConnectedCmdHandler = new DumpFormaConnectedCommandHandler();
        private string m_lastCloudModelId = "";

        // FormaOpenIn microapp URL constant
        public static readonly string MicroappUrl = "forma-open-in-panel";
        
        public static UIApplication UIApp { get; internal set; }
        public static UIControlledApplication UIControlApp { get; private set; }
        public static ADPDataCollector AdpDataCollector { get; private set; }
        internal static ApiContextAccessor ApiContextAccessor { get; private set; }
        public static Document ActiveDocument { get; private set; }

        public Result OnStartup(UIControlledApplication application)
        {
            UIControlApp = application;
            // One entry per panel type. The Guid, title, URI builder and command id stay together,
            // and every static lookup below depends on this table.
            s_panelRegistrations = new Dictionary<PanelRegistration.PanelType, PanelRegistration>()
            {
                { PanelRegistration.PanelType.FormaConnected, new PanelRegistration(
                    new Guid("E8C427B4-D8D0-4CC9-B86D-1C68DF64DD33"), 
                    Resource.String_Forma_Connected_Title, 
                    new ManageScenariosUriBuilder(), 
                    "ID_FORMA_CONNECTED_COMMAND") 
                },
                { PanelRegistration.PanelType.ContextualData, new PanelRegistration(
                    new Guid("AB384268-7BC3-417E-BB1C-B1942D2A9256"), 
                    Resource.String_Contextual_Data_Panel_Title, 
                    new ContextualDataPanelUriBuilder(), 
                    "ID_CONTEXTUAL_DATA_PANEL_TOGGLE") 
                },
            };

            try
            {
                application.ControlledApplication.ApplicationInitialized += OnApplicationInitialized;
                application.ControlledApplication.ExtendedApiToConfigure += OnExtendedApiToConfigure;
                ApiContextAccessor = new ApiContextAccessor(application.ActiveAddInId);

                ControlledApplication app = application.ControlledApplication;
                
                application.ViewActivated += ViewActivated;
                app.DocumentClosing += OnDocumentClosing;
                app.DocumentOpened += OnDocumentOpened;
                app.DocumentCreated += OnDocumentCreated;
                app.DocumentSavedAs += OnDocumentSavedAs;
                app.DocumentSynchronizedWithCentral += OnDocumentSynchronizedWithCentral;
                app.DocumentReloadingLatest += OnDocumentReloadingLatest;
                app.DocumentSaved += OnDocumentSaved;
                CommandManager.RequerySuggested += RequerySuggestedEventHandler;

                AdpDataCollector = new ADPDataCollector();
                AdpDataCollector.SetApplication(application);
                
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                // Startup failures are reported to the user and return Failed, which tells the
                // host the add-in did not load.
                System.Windows.Forms.MessageBox.Show("Failed to initialize FormaOpenIn: " + ex.Message, "Error");
                return Result.Failed;
            }
        }

        /// <summary>
        /// Hides Manage Scenarios button in Collaborate tab and Contextual Data button in Massing & Site tab when FCC is disabled
        /// </summary>
        private void HideFormaConnectedButtonIfFCCIsDisabled()
        {
            try
            {
                var ribbon = ComponentManager.Ribbon;
                if (ribbon == null)
                {
                    return;
                }
                
                var tabCollaborate = ribbon.Tabs.FirstOrDefault(t => t.Id == "Collaborate");
                if (tabCollaborate != null)
                {
                    foreach (var panel in tabCollaborate.Panels)
                    {
                        // Ribbon panels without a source have no items to search.
                        if (panel.Source == null) { continue; }
                        var existingItem = panel.Source.Items.FirstOrDefault(item => 
                            {
                                if (item == null)
                                    return false;

                                // A button matches by its command id or by text containing
                                // "Manage Scenarios". Only the first match in each panel is removed.
                                return item.Id == "ID_FORMA_CONNECTED_COMMAND" ||
                                    (item.Text?.Contains("Manage Scenarios") ?? false);
                            }
                        );
                        
                        if (existingItem != null)
                        {
                            try
                            {
                                panel.Source.Items.Remove(existingItem);
                            }
                            catch (Exception ex)
                            {
                                System.Diagnostics.Trace.WriteLine("Could not remove Manage Scenarios: " + ex.Message);
                            }
                        }
                    }
                }

                // Additional button to hide the Contextual Data panel if it exists and FCC is disabled
                var tabMassingSite = ribbon.Tabs.FirstOrDefault(t => t.Title == "Massing & Site" || t.Id == "MassingSite");
                if (tabMassingSite != null)
                {
                    foreach (var panel in tabMassingSite.Panels)
                    {
                        if (panel.Source == null) { continue; }
                        foreach (var item in panel.Source.Items)
                        {
                            // The Contextual Data toggle is looked for only inside fold panels.
                            // Buttons placed directly on a panel are not examined.
                            if (item is Autodesk.Windows.RibbonFoldPanel foldPanel && foldPanel.Items != null)
                            {
                                var contextualDataButton = foldPanel.Items.FirstOrDefault(nestedItem => 
                                {
                                    if (nestedItem == null)
                                        return false;
                                    return nestedItem.Id == "ID_CONTEXTUAL_DATA_PANEL_TOGGLE";
                                });
                                
                                if (contextualDataButton != null)
                                {
                                    try
                                    {
                                        foldPanel.Items.Remove(contextualDataButton);
                                    }
                                    catch (Exception ex)
                                    {
                                        System.Diagnostics.Trace.WriteLine("Could not remove Contextual Data button: " + ex.Message);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors while editing the ribbon are traced and swallowed, so hiding buttons can
                // never abort initialization.
                System.Diagnostics.Trace.WriteLine("EXCEPTION in HideFormaConnectedButtonIfDisabled: " + ex.Message);
            }
        }

        internal void RequerySuggestedEventHandler(object sender, EventArgs e)
        {
            // RequerySuggested fires often, so UpdatePanelStatus has to stay cheap. It leaves
            // early when there is no document and skips panels that are not shown.
            UpdatePanelStatus();
        }

        public void UpdatePanelStatus()
        {
            // Handle situation when there's no document yet e.g. during plugin startup or last document closed
            var doc = ActiveDocument;
            if (doc == null) { 
                return; 
            }

            // Computed once per call and applied to every shown panel, so all panels agree on the
            // disabled state for the active document.
            bool disablePanel = Utilities.ShouldDisableMicroApp(doc);
            foreach (var panelReg in s_panelRegistrations.Values)
            {
                // If panel never got shown, do not force initialization
                if (panelReg.Panel == null || !panelReg.Panel.IsBrowserViewInitialized()) {
                    continue;
                }

                // Both pane checks run before GetDockablePane so the lookup is only made for a
                // pane the host knows about and has created.
                if (!DockablePane.PaneIsRegistered(panelReg.PaneId) || !DockablePane.PaneExists(panelReg.PaneId)) {
                    continue;
                }
                
                // Do not update if panel is not shown to avoid reinitialization
                DockablePane dockablePane = UIApp.GetDockablePane(panelReg.PaneId);
                if (dockablePane == null || !dockablePane.IsShown()) {
                    continue;
                }

                panelReg.Panel?.FireDisablePanelEvent(disablePanel);
            }
        }

        private void OnExtendedApiToConfigure(object sender, ExtendedApiToConfigureEventArgs e)
        {
            (sender as Autodesk.Revit.ApplicationServices.Application).AddInternalExtendedApiService<IFormaConnectedUIProvider, FormaConnectedUIProvider>();
            (sender as Autodesk.Revit.ApplicationServices.Application)?.AddInternalExtendedApiService<IFormaDataModelSpaceCacheProvider, FormaDataModelSpaceCacheProvider>();
        }

        private void OnApplicationInitialized(object sender, ApplicationInitializedEventArgs e)
        {
            try
            {
                if (sender is Autodesk.Revit.ApplicationServices.Application revitApp)
                {
                    // UIApp is only assigned here. Handlers that can run before initialization or
                    // after shutdown reach it through null-conditional access.
                    UIApp = new UIApplication(revitApp);
                    RegisterFormaPanels();

                    UIControlApp.DockableFrameVisibilityChanged += OnDockableFrameVisibilityChanged;
                    m_dumpFormaConnectedCmdHandler.Register(UIControlApp);
                    RegisterFormaOperationServer();
                    
                    string versionNumber = revitApp.VersionNumber;
                    _ipcServer = new RevitIpcServer(versionNumber, UIApp);
                    
                    // Register callback for active scenario changes to update Floating Scenario Indicator (FFSI)
                    // Register before subscribing to documentSynced so that first sync triggers correct update
                    IFormaConnectedUIProvider formaConnectedUIProvider = revitApp.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
                    // The callback receives changes for any document. OnActiveScenarioChanged
                    // filters them against the active one.
                    formaConnectedUIProvider.RegisterActiveScenarioChangedCallback(OnActiveScenarioChanged);

                    // Wraps the button-hiding routine under the "FormaConnectedButton" key for the
                    // kill-switch handler.
                    Autodesk.Revit.WebUI.Oui.ScenarioMicroApps.Utilities.KillSwitchHideButtonsHandler.Handle(
                        revitApp,
                        "FormaConnectedButton",
                        HideFormaConnectedButtonIfFCCIsDisabled
                    );
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(
                    "Error FormaOpenIn on application initialized: " + ex.Message, 
                    "FormaOpenIn Error");
            }
        }

        private void RegisterFormaPanels()
        {
            foreach (var (type, panelReg) in s_panelRegistrations)
            {
                // The pane id comes from the fixed Guid in the registration table. PaneId stays
                // null until this runs, which is why HideFormaConnectedPanel skips null ids.
                panelReg.PaneId = new DockablePaneId(panelReg.PanelGuid);

                //Since PanelType not passed yet, pass in as constructor param since we know it at this point
                panelReg.Panel = new UI.FormaConnected(panelReg.Title, type, panelReg.PaneId);
                UIControlApp.RegisterDockablePane(panelReg.PaneId, panelReg.Title, panelReg.Panel);
                // The binding ties the ribbon command id to this pane. It is shut down in
                // OnShutdown together with the panel.
                panelReg.CommandBinding = new FormaConnectedCommandBinding(UIControlApp, panelReg.CommandId, panelReg.PaneId);

                // This call is not awaited, so registration does not wait on URL building. The
                // browser view is normally not initialized yet at this point, which makes the call
                // return without setting a URL. Later refreshes through UpdateAllPanelUrls supply
                // it once the panel has been shown.
                RunPanelUpdateUrlAsync(panelReg);
            }
        }

        private static async Task RunPanelUpdateUrlAsync(PanelRegistration panelReg)
        {
            try
            {
                if (panelReg == null) {
                    throw new Autodesk.Revit.Exceptions.ArgumentNullException("panelReg");
                }

                if (panelReg.Panel == null || !panelReg.Panel.IsBrowserViewInitialized())
                {
                    return;
                }

                string url = await panelReg.GetUriAsync(UIApp.Application);
                UpdateUrlInPanel(panelReg.Panel, url);
            }
            catch (Exception e)
            {
                // Every failure here, including a null registration, is reported as a debug
                // warning and swallowed. The fire-and-forget tasks started elsewhere therefore
                // never end in a faulted state.
                ApplicationServices.Application.PostInHouseDbgWarn($"Could not update url in panel: {e.Message}", "Alex Sample", "02/02/2026");
            }
        }

        private static void UpdateUrlInPanel(UI.FormaConnected panel, string url)
        {
            if (panel is null) {
                throw new Autodesk.Revit.Exceptions.ArgumentNullException("panel");
            }

            var dispatcher = panel.Dispatcher;
            if (dispatcher is null) {
                throw new Autodesk.Revit.Exceptions.ApplicationException("Could not find dispatcher.");
            }

            // GetUriAsync may resume off the panel's thread, so the URL change is queued to the
            // panel's own dispatcher. The call only queues the work and does not wait for the page
            // to update.
            dispatcher.BeginInvoke(() => panel.UpdatePageUrl(url));
        }

        private static void UpdateAllPanelUrls()
        {
            foreach (var panelReg in s_panelRegistrations.Values)
            {
                _ = RunPanelUpdateUrlAsync(panelReg);
            }
        }

        private static void RegisterFormaOperationServer()
        {
            try
            {
                // The server is added only when the built-in service is a single-server service.
                // It is made active right after being added so that it serves requests.
                if (ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.FormaOperationService) is SingleServerService singleServerService)
                {
                    singleServerService.AddServer(new FormaOperationServer());
                    singleServerService.SetActiveServer(FormaOperationServer.ServerId);
                }
            }
            catch (Exception ex)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn($"Failed to register FormaOperationServer: {ex.Message}", "Jordan Example", "03/12/2026");
            }
        }

        /// <summary>
        /// Public API to refresh the panel URL with the latest implementation.
        /// </summary>
        public static void UpdatePanelUrl(PanelRegistration.PanelType pt)
        {
            // The indexer throws KeyNotFoundException for a type missing from the table, including
            // after OnShutdown has cleared it.
            PanelRegistration panelReg = s_panelRegistrations[pt];
            _ = RunPanelUpdateUrlAsync(panelReg);
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            try
            {        
                foreach (var panelReg in s_panelRegistrations.Values)
                {
                    panelReg.Panel?.Dispose();
                    panelReg.CommandBinding?.OnShutDown();                    
                }
                // Cleared after every panel is disposed. From here on the lookup helpers return
                // null and UpdatePanelStatus and the URL refreshes iterate nothing.
                s_panelRegistrations.Clear();
                m_dumpFormaConnectedCmdHandler?.Unregister(application);
                _ipcServer?.Dispose();
                ApiContextAccessor?.Destroy();
                ApiContextAccessor = null;
                UIApp = null;
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(
                    "Error shutting down FormaOpenIn addin: " + ex.Message, 
                    "FormaOpenIn Error");
                return Result.Failed;
            }
        }

        /// <summary>
        /// Gets the WPF panel instance for a registered panel type.
        /// </summary>
        /// <param name="panelType">The type of panel to retrieve.</param>
        /// <returns>The panel instance, or null if not registered.</returns>
        public static UI.FormaConnected GetRegisteredPanel(PanelRegistration.PanelType panelType)
        {
            if (s_panelRegistrations.TryGetValue(panelType, out var panelReg))
            {
                return panelReg.Panel;
            }
            return null;
        }

        /// <summary>
        /// Gets the panel type registered with the specified DockablePaneId.
        /// </summary>
        /// <param name="paneId">The dockable pane ID to look up.</param>
        /// <returns>The panel type for the specified paneId.</returns>
        public static PanelRegistration.PanelType? GetPanelTypeByPaneId(DockablePaneId paneId)
        {
            var result = s_panelRegistrations.FirstOrDefault(kvp => kvp.Value.PaneId == paneId);
            // FirstOrDefault over a dictionary gives a default pair with a null Value when nothing
            // matches. A null Value therefore means "no panel with this pane id", and the method
            // returns null instead of the default enum key.
            return result.Value != null ? result.Key : null;
        }

        /// <summary>
        /// Gets the DockablePaneId for a registered panel type.
        /// </summary>
        /// <param name="panelType">The panel type to retrieve the pane ID for.</param>
        /// <returns>The DockablePaneId, or null if not registered.</returns>
        public static DockablePaneId GetRegisteredPanelId(PanelRegistration.PanelType panelType)
        {
            if (s_panelRegistrations.TryGetValue(panelType, out var panelReg))
            {
                return panelReg.PaneId;
            }
            return null;
        }

        private void InitializeRegisteredPanel(UI.FormaConnected panel)
        {
            if (panel == null)
            {
                // Unexpected
                return;
            }

            if (!panel.IsBrowserViewInitialized()) {
                var dispatcher = panel.Dispatcher;
                if (dispatcher is null) {
                    throw new Autodesk.Revit.Exceptions.ApplicationException("Could not find dispatcher.");
                }

                void initializeWebBrowser() => panel.InitializeWebBrowser();
                // The browser must be created on the panel's UI thread. This is queued rather than
                // run inline, so the caller returns before initialization finishes.
                dispatcher.BeginInvoke(initializeWebBrowser);
            }
        }

        private void CheckToInitializeRegisterPanels()
        {
            foreach (var panelReg in s_panelRegistrations.Values)
            {
                // Do not initialize panel unless it is shown; shown state is lost on close
                try
                {
                    // UIApp is null until initialization, which makes the pane count as not shown.
                    DockablePane dockablePane = UIApp?.GetDockablePane(panelReg.PaneId);
                    if (dockablePane == null || !dockablePane.IsShown()) {
                        continue;
                    }
                    
                    InitializeRegisteredPanel(panelReg.Panel);
                }
                catch {}
            }
        }

        /// <summary>
        /// The event handler of dockable frame visibility change event.
        /// 
        /// Note: this also triggers immediately after registering a dockable pane with hidden = false
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnDockableFrameVisibilityChanged(object sender, DockableFrameVisibilityChangedEventArgs e)
        {
            // Frames belonging to other add-ins map to no panel type and are ignored.
            var panelType = GetPanelTypeByPaneId(e.PaneId);
            if (panelType == null) {
                return;
            }

            // Hiding a frame needs no work. Showing one makes sure its browser exists.
            if (!e.DockableFrameShown) {
                return;
            }
            
            InitializeRegisteredPanel(GetRegisteredPanel(panelType.Value));
        }

        /// <summary>
        /// The event handler of view activated event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void ViewActivated(object sender, ViewActivatedEventArgs e)
        {
            View currentView = e.CurrentActiveView;
            var doc = currentView?.Document;
            // Update cached document
            ActiveDocument = doc;
            
            // Check if FCC is disabled and hide buttons if so (hiding here vs. declarative overall because panel frames are created after ActiveUIDocument is set)
            if (Autodesk.Revit.WebUI.Oui.ScenarioMicroApps.Utilities.IsFormaConnectedClientDisabled(UIApp?.Application)) {
                // When the client is disabled, shown panes are hidden and neither the URLs nor the
                // indicator are touched.
                HideFormaConnectedPanel();
                return; 
            }

            var formaConnectedPanel = GetRegisteredPanel(PanelRegistration.PanelType.FormaConnected);
            // Panel URLs are rebuilt only when the cloud model id actually changes. Plain view
            // switches inside the same model do not reload the web pages.
            if (formaConnectedPanel != null && UpdateCloudModelId(doc))
            {
                UpdateAllPanelUrls();
            }

            // Update Floating Scenario Indicator (FFSI) based on active scenario for this document
            // IMPORTANT: Must be called on every view activation, not just when panel exists, because:
            // - UpdateScenarioIndicator resets _lastConnectedState = null (forcing FFSI refresh)
            // - If we only call this when panel exists, FFSI won't refresh when panel is closed
            // - The indicator needs to update for all documents, regardless of panel state
            IFormaConnectedUIProvider formaConnectedUIProvider = UIApp.Application.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
            var activeScenario = formaConnectedUIProvider?.GetActiveScenario(doc);
            // A null document or a null provider yields a null scenario, which hides the
            // indicator.
            UpdateScenarioIndicatorInternal(activeScenario);
        }

        private static void HideFormaConnectedPanel()
        {
            foreach (var panelReg in s_panelRegistrations.Values)
            {
                var paneId = panelReg.PaneId;
                if (paneId == null) {
                    continue;
                }

                if (!DockablePane.PaneIsRegistered(paneId)) {
                    continue;
                }

                if (!DockablePane.PaneExists(paneId)) {
                    continue;
                }

                DockablePane dockablePane = UIApp?.GetDockablePane(paneId);
                if (dockablePane == null || !dockablePane.IsShown()) {
                    continue;
                }

                dockablePane.Hide();
            }
        }

        /// <summary>
        /// The event handler of DocumentClosing event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments for DocumentClosing.</param>
        private void OnDocumentClosing(object sender, DocumentClosingEventArgs e)
        {
            // The indicator is hidden for any closing document. The next view activation shows it
            // again if needed.
            UIApp.ShowScenarioConnectionIndicator(false);

            // Clear cached representation contents for the closing document
            var document = e.Document;
            if (document != null)
            {
                // Clear active scenario tracking to prevent stale state
                // This ensures proper state reset when the same model is reopened later
                IFormaConnectedUIProvider formaConnectedUIProvider = UIApp.Application.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
                formaConnectedUIProvider?.ClearActiveScenario(document);
                formaConnectedUIProvider?.ClearCachedRepresentationContents(document);

                // Clear cached doc last as it is still used above
                if (ActiveDocument != null && ActiveDocument.Equals(document)) {
                    // Only the cached document is cleared. Closing a background document keeps the
                    // current one.
                    ActiveDocument = null;
                }
            }  
        }

        /// <summary>
        /// The event handler of DocumentSynchronizedWithCentral event.
        /// Updates panels with new representation IDs after sync synchronization.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnDocumentSynchronizedWithCentral(object sender, DocumentSynchronizedWithCentralEventArgs e)
        {
            var panel = GetRegisteredPanel(PanelRegistration.PanelType.FormaConnected);
            if (panel == null) { 
                return; 
            }

            // Update upserted representation IDs for the saved document
            panel.UpsertRevitRepresentations();
        }

        public void OnDocumentReloadingLatest(object sender, DocumentReloadingLatestEventArgs e)
        {
            Document document = e.Document;
            // Only cloud models take part in scenario sync, so local reloads are left alone.
            if (document is null || !document.IsModelInCloud) {
                return;
            }

            // Reload with witholding sync, otherwise an infinite loop occurs on sync, reload
            Autodesk.Revit.UI.SyncWithScenarioData syncData = new Autodesk.Revit.UI.SyncWithScenarioData();
            syncData.SyncImmediately = true;
            Autodesk.Revit.UI.FormaScenarioOperationUtil.SyncWithScenario(document, syncData);
            // URLs are refreshed right after the sync call so the panels point at the reloaded
            // model.
            UpdateAllPanelUrls();
        }

        /// <summary>
        /// The event handler of DocumentSaved event.
        /// Updates panel with new representation IDs after save (non-workshared).
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnDocumentSaved(object sender, DocumentSavedEventArgs e)
        {
            // Check if FCC is disabled early
            if (Utilities.IsFormaConnectedClientDisabled(UIApp?.Application)) {
                return;
            }

            Document savedDocument = e.Document;
            // Workshared saves are skipped here because OnDocumentSynchronizedWithCentral handles
            // those documents.
            if (savedDocument == null || !savedDocument.IsModelInCloud || savedDocument.IsWorkshared) {
                return; 
            }

            var panel = GetRegisteredPanel(PanelRegistration.PanelType.FormaConnected);
            if (panel == null) { 
                return; 
            }

            // Update upserted representation IDs for the saved document
            panel.UpsertRevitRepresentations();
        }

        /// <summary>
        /// Callback handler for active scenario changes from FCC.
        /// Updates Floating Scenario Indicator (FFSI) when scenario changes for the current document.
        /// </summary>
        /// <param name="cloudModelUrn">The urn of the cloud model in which the active scenario has changed.</param>
        /// <param name="scenarioInfo">The new active scenario info, or <c>null</c> if no scenario exists</param>
        private void OnActiveScenarioChanged(string cloudModelUrn, ScenarioBasicInfo scenarioInfo)
        {
            // FCC calls this callback whenever ANY document's active scenario changes
            // First filter: check if FCC is disabled early
            if (Utilities.IsFormaConnectedClientDisabled(UIApp?.Application)) {
                return; 
            }

            // Second filter: check whether the scenario changed was for the current UI
            // For scenario indicator updates (FFSI), filter by active document only
            var document = UIApp?.ActiveUIDocument?.Document;
            // Changes reported for other documents do not move the indicator, because it always
            // reflects the active document.
            if (document != null && document.GetCloudModelUrn() == cloudModelUrn) {
                UpdateScenarioIndicatorInternal(scenarioInfo);
            }

            // Always update panels with latest representation ids for REX panels to work against latest cloud model state
            UpdateAllPanelUrls();
        }

        /// <summary>
        /// Updates the Floating Scenario Indicator (FFSI) based on active scenario state.
        /// Shows indicator (FFSI) if scenario exists, hides otherwise.
        /// </summary>
        /// <param name="scenarioInfo">The active scenario info, or <c>null</c> if no scenario exists.</param>
        private void UpdateScenarioIndicatorInternal(ScenarioBasicInfo scenarioInfo)
        {
            if (scenarioInfo == null)
            {
                // No scenario means the indicator is hidden.
                UIApp.ShowScenarioConnectionIndicator(false);
            }
            else
            {
                UIApp.ShowScenarioConnectionIndicator(
                    !string.IsNullOrEmpty(scenarioInfo.ScenarioFileUrn));
            }
        }

        /// <summary>
        /// Updates the cached CloudModelGUID which will be used to update the panel URL
        /// </summary>
        /// <param name="doc"></param>
        /// <returns>Whether CloudModelId changed</returns>
        private bool UpdateCloudModelId(Document doc)
        {
            var docInCloud = doc != null && doc.IsModelInCloud;
            string cloudModelGUID = "";
            
            if (docInCloud)
            {
                // The GUID string is compared with the cached id, and "" stands for "no cloud
                // model".
                cloudModelGUID = doc.CloudModelGUID.ToString();
            }
            
            // The cached id starts as "" and a document that is null or not in the cloud also maps
            // to "". So activating a local file first returns false. Moving from a cloud model to
            // a local file returns true, and so does moving between two different cloud models.
            // Moving between two views of the same cloud model returns false.
            if (cloudModelGUID != m_lastCloudModelId)
            {
                m_lastCloudModelId = cloudModelGUID;
                return true;
            }
            
            return false;
        }
        
        /// <summary>
        /// The event handler of DocumentSavedAs event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments for DocumentSavedAs.</param>
        private void OnDocumentSavedAs(object sender, DocumentSavedAsEventArgs e)
        {
            // Check if FCC is disabled early
            if (Utilities.IsFormaConnectedClientDisabled(UIApp?.Application)) {
                return; 
            }

            Document asDocument = e.Document;
            // A null document is treated as a failed save-as, which hides the indicator.
            if (asDocument is null)
            {
                // Application was crashed or SaveAs operation failed.
                // Hiding the indicator (FFSI) now as the application is current at this moment.
                // It will resume showing once the user opens a scenario or models
                UIApp.ShowScenarioConnectionIndicator(false);
                return; 
            }

            var panel = GetRegisteredPanel(PanelRegistration.PanelType.FormaConnected);
            // Without the panel, save-as changes neither the indicator nor the cached id.
            if (panel == null) { 
                return; 
            }

            // Early return if cloud model URN hasn't changed (optimization: avoid overriding scenario state)
            if (!UpdateCloudModelId(asDocument)) { 
                return; 
            }

            // Update Floating Scenario Indicator (FFSI) after SaveAs completes
            // - SaveAs to non-cloud file: cloudModelUrn = ""
            // - SaveAs to cloud file with upgrade: new cloudModelUrn, clears old scenario
            // - SaveAs to cloud file without upgrade: same cloudModelUrn, no scenario
            // Hides with empty cloudModelUrn, hides if returned scenario is null, shows otherwise with updated cloudModelUrn
            IFormaConnectedUIProvider formaConnectedUIProvider = UIApp.Application.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
            var activeScenario = formaConnectedUIProvider?.GetActiveScenario(asDocument);
            UpdateScenarioIndicatorInternal(activeScenario);
            
            // Panel URL subscribes to document synced to trigger rep id updates based on new saved-as cloud model id
            // Always update panel with latest representation ids since documents share the same panel
            UpdateAllPanelUrls();
        }
        
        /// <summary>
        /// The event handler of DocumentOpened event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments for DocumentOpened.</param>
        private void OnDocumentOpened(object sender, DocumentOpenedEventArgs e)
        {
            // Initialization of registered panels now done on opening regular Revit projects instead of at add-in startup
            CheckToInitializeRegisterPanels();
            
            // Check debug flag to disable sync/refresh operations
            if (Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("DisableOpenFileCheckScenario")) {
                return;
            }

            Document document = e.Document;
            // Only cloud models are synced on open.
            if (document == null || !document.IsModelInCloud) { 
                return;
            }
            
            // Trigger sync (which will trigger panel URL update via representation ID updates)
            // Use silent sync (SyncImmediately = true) to avoid showing sync dialog on startup
            // This is called on every file open to check for scenario changes
            Autodesk.Revit.UI.SyncWithScenarioData syncData = new Autodesk.Revit.UI.SyncWithScenarioData();
            syncData.SyncImmediately = true;
            Autodesk.Revit.UI.FormaScenarioOperationUtil.SyncWithScenario(document, syncData);
        }
        
        /// <summary>
        /// The event handler of DocumentCreated event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments for DocumentCreated.</param>
        private void OnDocumentCreated(object sender, DocumentCreatedEventArgs e)
        {
            // Initialization of registered panels now done on opening regular Revit projects instead of at add-in startup
            CheckToInitializeRegisterPanels();
        }
    }
}
