/*
 * Keeps one ISiteAnalysisConnection per open project document and decides which one's controls the
 * panel shows, and when the family-document notice appears instead. The panel passes its UI
 * operations in as delegates. RegisterAppEvents then stores the Revit context and subscribes to
 * view activation, document open, create and close, Forma scenario change and pane visibility.
 * Most of these events go through openOrNew, which registers three micro-apps for the document and
 * then runs InitDocument, Show and ShowNoControlsInfo. Closing a document removes its controls,
 * its dictionary entry and its micro-app links. RegisterAppEvents must run before any handler
 * fires, because the handlers read the stored fields.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autodesk.FCC.Abstractions;
using Autodesk.FCC.RevitAdapter;
using Autodesk.Revit.Addin.FormaAnalysisUI.Connections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.Revit.UI;
using static Autodesk.Revit.UI.DockablePanes;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.WebUI.MicroAppManagement;
using UserInterfaceUtility.Framework;
using Document = Autodesk.Revit.DB.Document;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.UI
{
    /// <summary>
    /// Controller for SiteAnalysisPanel: owns mutable state (_uiApp, _iUIApp,
    /// _apiContextAccessor, _connections, _nativeApiContextAccessor) and the Revit
    /// event plumbing.
    /// </summary>
    internal class SiteAnalysisPanelController
    {
        /// <summary>
        /// Called once for each new connection, right after it is created, to add its controls to
        /// the panel.
        /// </summary>
        private readonly Action<ISiteAnalysisConnection> _initControls;

        /// <summary>
        /// Called when a document closes, before its entry is removed from _connections.
        /// </summary>
        private readonly Action<ISiteAnalysisConnection> _removeControls;

        /// <summary>
        /// Forces WPF layout updates + this.UpdateLayout() after control operations.
        /// </summary>
        private readonly Action _updateLayout;

        /// <summary>
        /// Controls visibility of the in-panel "family document" info UIControl.
        /// </summary>
        private readonly Action<bool> _setFamilyDocInfoVisible;

        /// <summary>
        /// Builds a per-document connection.
        /// </summary>
        private readonly Func<IDocument, ISiteAnalysisConnection> _connectionFactory;

        // Mutable state — kept as private fields since this controller lives 1:1 with
        // the panel instance.
        private UIApplication _uiApp;
        private IUIApplication _iUIApp;
        private IApiContextAccessor _apiContextAccessor;
        private ApiContextAccessor _nativeApiContextAccessor;
        /// <summary>
        /// Each handler wraps the Revit document in a new DocumentAdapter, so finding an existing
        /// entry depends on how IDocument keys compare. Only InitDocument adds entries, and it
        /// skips family documents.
        /// </summary>
        private readonly Dictionary<IDocument, ISiteAnalysisConnection> _connections = new();

        internal SiteAnalysisPanelController(
            Action<ISiteAnalysisConnection> initControls,
            Action<ISiteAnalysisConnection> removeControls,
            Action updateLayout,
            Action<bool> setFamilyDocInfoVisible,
            Func<IDocument, ISiteAnalysisConnection> connectionFactory)
        {
            _initControls = initControls;
            _removeControls = removeControls;
            _updateLayout = updateLayout;
            _setFamilyDocInfoVisible = setFamilyDocInfoVisible;
            _connectionFactory = connectionFactory;
        }

        /// <summary>
        /// The fields are assigned first because the handlers below read them when events fire, not
        /// when they are subscribed.
        /// </summary>
        internal void RegisterAppEvents(UIApplication uiApplication, IUIApplication iUIApp, IApiContextAccessor apiContextAccessor, ApiContextAccessor nativeApiContextAccessor)
        {
            _uiApp = uiApplication;
            _iUIApp = iUIApp;
            _apiContextAccessor = apiContextAccessor;
            _nativeApiContextAccessor = nativeApiContextAccessor;

            // Acts only while the pane is visible and only when the previous view belongs to a
            // different document version. For example, switching between two views of the same
            // project returns early, and so does the first activation, which has no previous view.
            uiApplication.ViewActivated += (object sender, ViewActivatedEventArgs e) => {
                if (!SiteAnalysisPanel.Visible(_uiApp)) return;
                var previousDocAndVersion = e.PreviousActiveView is null ? null : Document.GetDocumentVersion(e.PreviousActiveView.Document);
                if (previousDocAndVersion is not null)
                {
                    var currentDocAndVersion = Document.GetDocumentVersion(e.CurrentActiveView.Document);
                    if (currentDocAndVersion.IsEqual(previousDocAndVersion)) return;

                    var document = e.CurrentActiveView?.Document is null ? null : new DocumentAdapter(e.CurrentActiveView.Document);
                    InitDocument(document);
                    if (!Show(document))
                        ShowNoControlsInfo(document);
                }
            };
            
            // Removes the closing document's controls and entry if it has one, then unregisters
            // each of the three micro-apps for which the document holds a link.
            uiApplication.Application.DocumentClosing += (object sender, DocumentClosingEventArgs e) => {
                IDocument document = new DocumentAdapter(e.Document);
                if (_connections.ContainsKey(document))
                {
                    _removeControls.Invoke(_connections[document]);
                    _connections.Remove(document);
                }
                
                var iMicroAppManagementCollector = e.Document.Application.GetInternalExtendedApiService<IMicroAppManagementCollector>();

                // Without the micro-app service, the micro-app cleanup is skipped.
                if (iMicroAppManagementCollector is null) return;

                if (iMicroAppManagementCollector.IsLinkForMicroApp(e.Document, "forma-wind-cfd-setup"))
                    iMicroAppManagementCollector.UnRegisterMicroApp(e.Document, "forma-wind-cfd-setup");

                if (iMicroAppManagementCollector.IsLinkForMicroApp(e.Document, "forma-wind-cfd-result"))
                    iMicroAppManagementCollector.UnRegisterMicroApp(e.Document, "forma-wind-cfd-result");

                if (iMicroAppManagementCollector.IsLinkForMicroApp(e.Document, "site-analysis-panel"))
                    iMicroAppManagementCollector.UnRegisterMicroApp(e.Document, "site-analysis-panel");
                 
            };


            /// this handler is used to register microapps
            /// and then openOrNew this panel
            Action<Document> openOrNew = (Document revitDoc) =>
            {
                // openOrNew is shared by the open, create, scenario-change and pane-shown
                // handlers. It ignores null or invalid documents, registers the three micro-apps
                // with their open and close callbacks, and then creates and shows the document's
                // connection.
                if (revitDoc is null) return;
                if (!revitDoc.IsValidObject) return;

                var microappCollector = revitDoc.Application.GetInternalExtendedApiService<IMicroAppManagementCollector>();

                // Opening this micro-app just shows the dockable pane; the url is not used, and
                // closing does nothing.
                microappCollector.RegisterMicroApp(revitDoc, "site-analysis-panel", url =>
                {
                    SiteAnalysisPanel.Show(uiApplication);
                    return Task.FromResult(true);
                }, () => Task.CompletedTask);

                // The close callback calls the same factory, passing the micro-app id where the
                // open callback passes the url, and closes the window it returns.
                microappCollector.RegisterMicroApp(revitDoc, "forma-wind-cfd-setup", url =>
                {
                    var wnd = CFDSetupFormaWindAnalysisWindow.GetOrCreateInstance(uiApplication, url, _nativeApiContextAccessor);
                    wnd.Show();
                    return Task.FromResult(true);
                }, () =>
                {
                    var wnd = CFDSetupFormaWindAnalysisWindow.GetOrCreateInstance(uiApplication, "forma-wind-cfd-setup", _nativeApiContextAccessor);
                    wnd.Close();
                    return Task.CompletedTask;
                });

                microappCollector.RegisterMicroApp(revitDoc, "forma-wind-cfd-result", (url) =>
                {
                    // Each open builds a new result window, and closing does nothing.
                    var wnd = new CFDResultFormaWindAnalysisWindow(uiApplication, url, _nativeApiContextAccessor);
                    wnd.Show();
                    return Task.FromResult(true);
                }, () => Task.CompletedTask);

                IDocument document = new DocumentAdapter(revitDoc);

                InitDocument(document);

                // For a family document Show returns false, so the notice is shown.
                if (!Show(document))
                    ShowNoControlsInfo(document);
            };

            // Documents opened or created while the pane is hidden get their connection later,
            // when the pane is shown.
            uiApplication.Application.DocumentOpened += (object sender, DocumentOpenedEventArgs e) => {
                if (e.Document is null || !e.Document.IsValidObject) return;
                if (!SiteAnalysisPanel.Visible(_uiApp)) return;
                openOrNew.Invoke(e.Document);
            };
            uiApplication.Application.DocumentCreated += (object sender, DocumentCreatedEventArgs e) => {
                if (e.Document is null || !e.Document.IsValidObject) return;
                if (!SiteAnalysisPanel.Visible(_uiApp)) return;
                openOrNew.Invoke(e.Document);
            };

            // Register custom callback when user selects a different Scenario
            // This is used to update the Positions from the Results Microapp
            var iFormaConnectedUIProvider = uiApplication.Application.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
            // Without the Forma connected UI service, no scenario callback is registered.
            if (iFormaConnectedUIProvider is not null)
            {
                iFormaConnectedUIProvider.RegisterActiveScenarioChangedCallback((cloudModelUrn, scenarioInfo) =>
                {
                    // The work runs through _apiContextAccessor so that Revit documents are read
                    // inside its API context.
                    _apiContextAccessor.ExecuteInApiContext(iuiApp =>
                    {
                        var activeDocument = uiApplication.ActiveUIDocument?.Document;
                        if (activeDocument is null)
                            return;

                        // Makes sure the micro-apps and the connection exist before the scenario
                        // event is raised on that connection.
                        openOrNew.Invoke(activeDocument);
                        IDocument document = new DocumentAdapter(activeDocument);
                        if (_connections.TryGetValue(document, out var connection))
                        {
                            connection.FireScenarioChangedEvent();
                        }
                    });
                });
            }

            // Runs alongside the panel's own handler for the same event, registering micro-apps
            // and then letting an existing connection reload.
            uiApplication.DockableFrameVisibilityChanged += (object sender, DockableFrameVisibilityChangedEventArgs e) => {
                if (e.PaneId != BuiltInDockablePanes.FormaAnalysisBrowser) return;
                if (!e.DockableFrameShown) return;

                var doc = _uiApp?.ActiveUIDocument?.Document;
                IDocument document = doc is null ? null : new DocumentAdapter(doc);

                openOrNew.Invoke(doc);
                ReloadIfNeeded(document);
            };
        }

        /// <summary>
        /// Returns early for family documents before anything is hidden, so the previous document's
        /// controls stay visible until Show runs.
        /// </summary>
        internal void InitDocument(IDocument document)
        {
            if (document is null) return;
            if (!document.IsValidObject) return;
            if (document.IsFamilyDocument) return;

            // Every connection is hidden, even when this document already has one; Show reveals
            // the right one again.
            foreach (var (_, conn) in _connections)
                conn.HideControls();

            _setFamilyDocInfoVisible.Invoke(false);

            // A second call for the same document adds nothing, and the init delegate runs only
            // once per document.
            if (!_connections.ContainsKey(document))
            {
                var connection = _connectionFactory.Invoke(document);
                _connections.Add(document, connection);
                _initControls.Invoke(connection);
            }
        }

        /// <summary>
        /// Returns true only for a valid project document that already has a connection, so call
        /// InitDocument first. The hiding happens before the family check, so a family document
        /// leaves no connection controls visible.
        /// </summary>
        internal bool Show(IDocument document)
        {
            if (document is null || !document.IsValidObject) return false;

            foreach (var (_, conn) in _connections)
                conn.HideControls();

            if (document.IsFamilyDocument) return false;

            if (!_connections.ContainsKey(document))
                return false;

            _setFamilyDocInfoVisible.Invoke(false);
            _connections[document].ShowControls();
            _updateLayout.Invoke();

            return true;
        }

        /// <summary>
        /// Only turns the notice on, and only for valid family documents. InitDocument and Show are
        /// what turn it off.
        /// </summary>
        internal void ShowNoControlsInfo(IDocument document)
        {
            if (document is null) return;
            if (!document.IsValidObject) return;
            if (!document.IsFamilyDocument) return;

            _setFamilyDocInfoVisible.Invoke(true);
        }

        /// <summary>
        /// Never creates a connection; it only forwards to one that already exists.
        /// </summary>
        internal void ReloadIfNeeded(IDocument document)
        {
            if (document is null) return;
            if (!document.IsValidObject) return;
            if (document.IsFamilyDocument) return;

            if (!_connections.TryGetValue(document, out var connection)) return;

            connection.ReloadIfNeeded();
        }

        /// <summary>
        /// Has no family check, because family documents never receive a connection.
        /// </summary>
        internal void ComputePanelStatus(IDocument document)
        {
            if (document is null || !document.IsValidObject) return;

            if (!_connections.TryGetValue(document, out var connection)) return;
            connection.CalculateStatus();
        }
    }
}
