/*
 * Connects the daylight potential panel to Revit's document and view lifecycle. It keeps one
 * connection per project document, made by the injected factory, and drives the UI through
 * injected callbacks that show, hide and remove controls. RegisterAppEvents must run first; it
 * hooks document open, create, close and change, view activation and scenario changes. Until the
 * dockable frame is shown, opened documents wait in OpenedDocumentsWhileNotInitialized, and
 * documents that cannot get a connection wait in OpenedDocumentsNotInScenario; both lists are
 * retried when the frame appears. Hiding the frame disables connections, while closing a document
 * destroys its connection.
 */
using Autodesk.FCC.Abstractions;
using Autodesk.FCC.RevitAdapter;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.FCC.FormaAnalysis;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.WebUI.MicroAppManagement;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.UI
{
    internal class DaylightPotentialPanelController
    {
        /// <summary>
        /// Set by HandleDockableFrameShow and cleared on frame hide or when the last tracked
        /// document closes; while false, newly opened documents are queued instead of getting a
        /// connection.
        /// </summary>
        private bool _initialized = false;

        /// <summary>
        /// UI callbacks supplied by the host: per-connection init, hide and remove of controls, and
        /// a toggle for the family-document info message.
        /// </summary>
        private readonly Action<Connections.IDaylightPotentialConnection> _initControls;
        private readonly Action<Connections.IDaylightPotentialConnection> _hideControls;
        private readonly Action<Connections.IDaylightPotentialConnection> _removeControls;
        private readonly Action<bool> _setFamilyDocInfoVisible;
        private readonly Func<IDocument, Connections.IDaylightPotentialConnection> _connectionFactory;

        private Autodesk.Revit.UI.UIApplication _uiApp;
        private IUIApplication? _iUIApp;
        private IApiContextAccessor? _apiContextAccessor;
        private AddInId _addInId;

        internal static bool WorkWithoutScenario = false;
        internal Autodesk.Revit.UI.UIApplication UIApp { get { return _uiApp; } }

        /// <summary>
        /// One connection per project document; every lookup wraps the native document in a new
        /// DocumentAdapter, so finding an entry depends on how IDocument compares for equality.
        /// </summary>
        private readonly Dictionary<IDocument, Connections.IDaylightPotentialConnection> _connections = new Dictionary<IDocument, Connections.IDaylightPotentialConnection>();

        /// <summary>
        /// Snapshot of open model-view ids per document, seeded in InitDocument, compared and
        /// replaced in CheckOpenViewsChanged, and dropped in Destroy.
        /// </summary>
        private readonly Dictionary<IDocument, HashSet<ElementId>> _lastOpenViewIds = new Dictionary<IDocument, HashSet<ElementId>>();

        internal DaylightPotentialPanelController(Action<Connections.IDaylightPotentialConnection> initControls,
            Action<Connections.IDaylightPotentialConnection> hideControls,
            Action<Connections.IDaylightPotentialConnection> removeControls,
            Action<bool> setFamilyDocInfoVisible,
            Func<IDocument, Connections.IDaylightPotentialConnection> connectionFactory)
        {
            _initControls = initControls;
            _hideControls = hideControls;
            _removeControls = removeControls;
            _setFamilyDocInfoVisible = setFamilyDocInfoVisible;
            _connectionFactory = connectionFactory;
        }

        /// <summary>
        /// Stores the Revit context used by later handlers and subscribes all application-level
        /// events; the document handlers below are anonymous delegates.
        /// </summary>
        internal void RegisterAppEvents(Autodesk.Revit.UI.UIApplication uiApplication, IUIApplication iUIApp, IApiContextAccessor apiContextAccessor, AddInId addInId)
        {
            _uiApp = uiApplication;
            _iUIApp = iUIApp;
            _apiContextAccessor = apiContextAccessor;
            _addInId = addInId;

            _uiApp.ViewActivated += OnViewActivated;

            // Created once so that the same delegate instance is passed to RegisterChanged on open
            // and UnRegisterChanged on close, letting the unregistration match.
            var onScenarioChanged = new IFormaAnalysisScenarioGeometryCollector.ScenarioUpdatedDelegate(OnScenarioChanged);

            // On close, undoes everything openOrNew set up for the document: micro app link,
            // pending-list entries, connection and scenario callback.
            _uiApp.Application.DocumentClosing += delegate (object sender, DocumentClosingEventArgs e)
            {
                IMicroAppManagementCollector collector = (e.Document.Application.GetInternalExtendedApiService<IMicroAppManagementCollector>());
                if (collector.IsLinkForMicroApp(e.Document, "daylight-potential"))
                {
                    collector.UnRegisterMicroApp(e.Document, "daylight-potential");
                }

                IDocument document = new DocumentAdapter(e.Document);
                if (OpenedDocumentsNotInScenario.Contains(document))
                {
                    OpenedDocumentsNotInScenario.Remove(document);
                }

                if (OpenedDocumentsWhileNotInitialized.Contains(document))
                {
                    OpenedDocumentsWhileNotInitialized.Remove(document);
                }

                Destroy(document);

                // With nothing tracked any more, the controller drops back to the uninitialized
                // state, so the next opened document is queued until the frame is shown again.
                if (_connections.Count == 0 && OpenedDocumentsNotInScenario.Count == 0 && OpenedDocumentsWhileNotInitialized.Count == 0)
                {
                    _initialized = false;
                }

                IFormaAnalysisScenarioGeometryCollector formaAnalysisScenarioGeometryCollector = e.Document.Application.GetInternalExtendedApiService<IFormaAnalysisScenarioGeometryCollector>();
                formaAnalysisScenarioGeometryCollector.UnRegisterChanged(e.Document, onScenarioChanged);
            };

            // Shared by DocumentOpened, DocumentCreated and the active-scenario callback:
            // registers the "daylight-potential" micro app, whose show action opens the panel,
            // hooks scenario updates, then either queues the document or gives it a connection.
            var openOrNew = new Action<Document>(revitDoc =>
            {
                if (revitDoc == null || false == revitDoc.IsValidObject)
                {
                    return;
                }

                IMicroAppManagementCollector collector = revitDoc.Application.GetInternalExtendedApiService<IMicroAppManagementCollector>();
                collector.RegisterMicroApp(revitDoc, "daylight-potential",
                    new ShowMicroapp(endpointUrl =>
                    {
                        DaylightPotentialPanel.Show(uiApplication);
                        return Task.FromResult(true);
                    }),
                    new CloseMicroapp(() => { return Task.CompletedTask; }));

                IFormaAnalysisScenarioGeometryCollector formaAnalysisScenarioGeometryCollector = revitDoc.Application.GetInternalExtendedApiService<IFormaAnalysisScenarioGeometryCollector>();
                formaAnalysisScenarioGeometryCollector.RegisterChanged(revitDoc, onScenarioChanged);

                // Keeps the dockable panel hidden while the frame has not been shown through
                // HandleDockableFrameShow.
                HideIfNotInitialized();

                IDocument document = new DocumentAdapter(revitDoc);
                if (false == _initialized)
                {
                    OpenedDocumentsWhileNotInitialized.Add(document);
                    return;
                }

                // InitDocument fails for family or invalid documents, which are parked for a
                // retry; a project document gets a connection and is shown, with the family info
                // message as the fallback when Show fails.
                if (false == InitDocument(document))
                {
                    AddToDocumentsNotInScenario(document, OpenedDocumentsNotInScenario);
                }
                else if (_initialized && false == Show(document))
                {
                    ShowNoControlsInfo(document);
                }
            });

            _uiApp.Application.DocumentOpened += delegate (object sender, DocumentOpenedEventArgs e)
            {
                if (e.Document == null || !e.Document.IsValidObject)
                {
                    return;
                }

                openOrNew(e.Document);
            };

            _uiApp.Application.DocumentCreated += delegate (object sender, DocumentCreatedEventArgs e)
            {
                if (e.Document == null || !e.Document.IsValidObject)
                {
                    return;
                }

                openOrNew(e.Document);
            };

            var internalFCApi = _uiApp.Application.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
            // No callback is registered when the Forma connected service is unavailable.
            internalFCApi?.RegisterActiveScenarioChangedCallback((cloudModelUrn, scenarioInfo) =>
            {
                // this fixes the case when no document was present and UIApp.ActiveUIDocument was null when DocumentCreated and DocumentOpened events happened
                Document? document = _uiApp.ActiveUIDocument?.Document;
                if (document != null)
                {
                    openOrNew(document);
                }

                // The scenario-changed event is only forwarded once the panel is initialized and
                // the active document has a connection.
                if (!_initialized)
                {
                    return;
                }

                // Reads the active document again inside the API context instead of reusing the
                // value read above.
                _apiContextAccessor.ExecuteInApiContext(iuiApp =>
                {
                    Document? activeDocument = _uiApp?.ActiveUIDocument?.Document;
                    if (activeDocument == null)
                    {
                        return;
                    }

                    IDocument document = new DocumentAdapter(activeDocument);
                    if (_connections.TryGetValue(document, out Connections.IDaylightPotentialConnection? connection))
                    {
                        connection.FireScenarioChangedEvent();
                    }
                });
            });

            // Only documents with a connection react; undo and redo refresh everything and are
            // flagged as a reload for the true-north check that follows.
            _uiApp.Application.DocumentChanged += delegate (object sender, DocumentChangedEventArgs e)
            {
                bool documentReloaded = false;

                Document document = e.GetDocument();
                if (document == null)
                {
                    return;
                }

                IDocument fccDocument = new DocumentAdapter(document);
                if (!_connections.TryGetValue(fccDocument, out Connections.IDaylightPotentialConnection? connection))
                {
                    return;
                }

                if (e.Operation == UndoOperation.TransactionUndone || e.Operation == UndoOperation.TransactionRedone)
                {
                    connection.FireEventAllChanged();
                    documentReloaded = true;
                }

                (connection as Connections.DaylightPotentialPerDocConnection)?.EvaluateIfTrueNorthChangedAndFire(document, documentReloaded);
            };
        }

        /// <summary>
        /// Ignored until the panel is initialized; otherwise refreshes the open-view snapshot,
        /// re-shows the panel when the active document's version changes, and fires a full refresh
        /// when the open views changed.
        /// </summary>
        private void OnViewActivated(object? sender, ViewActivatedEventArgs e)
        {
            if (!_initialized)
            {
                return;
            }

            IDocument document = new DocumentAdapter(e.Document);
            // Runs first because it both reports the change and replaces the stored view snapshot.
            bool viewContextChanged = CheckOpenViewsChanged(document);
            _connections.TryGetValue(document, out Connections.IDaylightPotentialConnection? connection);
            // Captured before Show below, because Show re-enables a disabled connection.
            bool currentlyDisabled = connection?.Disabled ?? false;

            if (document.IsFamilyDocument)
            {
                AddToDocumentsNotInScenario(document, OpenedDocumentsNotInScenario);
            }

            // Example: moving from a view of project A to a view of project B gives two different
            // document versions, so the panel is re-shown for B; with no previous view nothing is
            // re-shown.
            var microAppComponentChanged = e.PreviousActiveView == null ? null : Document.GetDocumentVersion(e.PreviousActiveView.Document);
            if (microAppComponentChanged != null)
            {
                var mcc = Document.GetDocumentVersion(e.CurrentActiveView.Document);
                if (!mcc.IsEqual(microAppComponentChanged))
                {
                    IDocument? activeDocument = e?.CurrentActiveView?.Document != null ? new DocumentAdapter(e.CurrentActiveView.Document) : null;
                    if (!Show(activeDocument))
                    {
                        ShowNoControlsInfo(activeDocument);
                    }
                }
            }

            // When this activation re-enabled the connection, the full-change event is not fired
            // even if the open views changed.
            bool reenabled = currentlyDisabled && connection != null && !connection.Disabled;
            if (viewContextChanged && !reenabled && connection != null)
            {
                connection.FireEventAllChanged();
            }
        }

        /// <summary>
        /// For each connection whose native document has a non-empty scenario id equal to the
        /// changed id, fires a full-change event; documents without a scenario id or without a
        /// native document are skipped.
        /// </summary>
        private void OnScenarioChanged(string scenarioId)
        {
            foreach (var (document, connection) in _connections)
            {
                if (document == null || !document.IsValidObject)
                {
                    continue;
                }

                var document2 = (document as DocumentAdapter)?.NativeDocument;
                if (document2 == null)
                {
                    continue;
                }

                string newScenarioId = Utils.GetScenarioId(document2);
                if (newScenarioId.Length > 0 && newScenarioId == scenarioId)
                {
                    connection.FireEventAllChanged();
                }
            }
        }

        /// <summary>
        /// The first show flips the flag and retries every queued document before showing the panel
        /// for revitDoc, falling back to the family message, and reloading its connection if
        /// needed.
        /// </summary>
        internal void HandleDockableFrameShow(Document revitDoc)
        {
            if (!_initialized)
            {
                _initialized = true;
                ProcessUninitializedDocuments();
            }

            IDocument? document = revitDoc != null ? new DocumentAdapter(revitDoc) : null;
            if (!Show(document))
            {
                ShowNoControlsInfo(document);
            }

            ReloadIfNeeded(document);
        }

        /// <summary>
        /// Disables every connection without destroying it, clears the 3D viewer data, then redraws
        /// each connected document's open views; failures there are ignored per document.
        /// </summary>
        internal void HandleDockableFrameHide()
        {
            _initialized = false;
            DirectContext3DViewer.ClearData();
            HideAll();

            foreach (var (document, connection) in _connections)
            {
                Document? revitDoc = (connection as Connections.DaylightPotentialPerDocConnection)?.GetDocument();
                if (revitDoc != null)
                {
                    try
                    {
                        var uiDocument = new Autodesk.Revit.UI.UIDocument(revitDoc);
                        uiDocument.UpdateAllOpenViews();
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Returns false for null, invalid or family documents; otherwise hides all controls and
        /// the family message and creates a connection only if none exists, so a repeat call
        /// returns true without changes.
        /// </summary>
        internal bool InitDocument(IDocument document)
        {
            if (document == null || false == document.IsValidObject)
            {
                return false;
            }

            if (document.IsFamilyDocument)
            {
                return false;
            }

            foreach (var (_, connection) in _connections)
            {
                _hideControls(connection);
            }
            _setFamilyDocInfoVisible(false);

            if (!_connections.ContainsKey(document))
            {
                Connections.IDaylightPotentialConnection connection = _connectionFactory(document);
                _connections.Add(document, connection);
                connection.Init();
                _initControls(connection);

                // Seeds the snapshot so the next view activation compares against the views open
                // at creation.
                HashSet<ElementId>? openViewIds = CurrentlyOpenViewIds(document);
                if (openViewIds != null)
                {
                    _lastOpenViewIds[document] = openViewIds;
                }
            }

            return true;
        }

        /// <summary>
        /// Tears down the document's connection and puts the document in the not-in-scenario list,
        /// so ProcessUninitializedDocuments can create it again on a later frame show.
        /// </summary>
        internal void RemoveConnection(IDocument document)
        {
            if (document == null)
            {
                return;
            }

            if (false == document.IsValidObject)
            {
                return;
            }

            if (document.IsFamilyDocument)
            {
                return;
            }

            if (!_connections.TryGetValue(document, out Connections.IDaylightPotentialConnection? connection))
            {
                return;
            }

            _hideControls(connection);
            connection.RemoveUpdaters();
            Destroy(document);
            OpenedDocumentsNotInScenario.Add(document);
        }

        /// <summary>
        /// Hides all controls and the family message, then shows only this document's connection,
        /// re-enabling it if HideAll had disabled it; returns false when there is nothing to show.
        /// </summary>
        internal bool Show(IDocument? document)
        {
            if (document == null || false == document.IsValidObject)
            {
                return false;
            }

            foreach (var (_, connection) in _connections)
            {
                _hideControls(connection);
            }
            _setFamilyDocInfoVisible(false);

            if (document.IsFamilyDocument)
            {
                return false;
            }

            if (!_connections.ContainsKey(document))
            {
                return false;
            }

            _connections[document].ShowControls();
            if (_connections[document].Disabled)
            {
                _connections[document].Enable();
            }

            return true;
        }

        /// <summary>
        /// Shows the family message only for valid family documents; a project document without a
        /// connection leaves the panel empty.
        /// </summary>
        internal void ShowNoControlsInfo(IDocument? document)
        {
            if (document == null)
            {
                return;
            }

            if (false == document.IsValidObject)
            {
                return;
            }

            if (false == document.IsFamilyDocument)
            {
                return;
            }

            _setFamilyDocInfoVisible(true);
        }

        internal void ReloadIfNeeded(IDocument? document)
        {
            if (document == null)
            {
                return;
            }

            if (false == document.IsValidObject)
            {
                return;
            }

            if (document.IsFamilyDocument)
            {
                return;
            }

            if (!_connections.TryGetValue(document, out Connections.IDaylightPotentialConnection? connection))
            {
                return;
            }

            connection.ReloadIfNeeded();
        }

        internal void ComputePanelStatus(IDocument? document)
        {
            if (document == null || false == document.IsValidObject)
            {
                return;
            }

            if (!_connections.TryGetValue(document, out Connections.IDaylightPotentialConnection? connection))
            {
                return;
            }

            connection.CalculateStatus();
        }

        /// <summary>
        /// No-op when the document has no connection; results are cleared and controls removed
        /// before the connection is destroyed and both per-document entries are dropped.
        /// </summary>
        internal void Destroy(IDocument document)
        {
            if (_connections.ContainsKey(document))
            {
                Connections.IDaylightPotentialConnection connection = _connections[document];
                connection.ClearResults();
                _removeControls(connection);
                connection.Destroy();
                _connections.Remove(document);
                _lastOpenViewIds.Remove(document);
            }
        }

        /// <summary>
        /// Only disables connections; they stay in the dictionary and Show re-enables them.
        /// </summary>
        internal void HideAll()
        {
            foreach (var (_, connection) in _connections)
            {
                connection.Disable();
            }
        }

        List<IDocument> OpenedDocumentsWhileNotInitialized = new List<IDocument>();
        List<IDocument> OpenedDocumentsNotInScenario = new List<IDocument>();

        /// <summary>
        /// Retries both pending lists; documents that still fail go into a new list that replaces
        /// OpenedDocumentsNotInScenario. Example: queued project A and family F give A a
        /// connection, leaving the new list as [F].
        /// </summary>
        private void ProcessUninitializedDocuments()
        {
            List<IDocument> documents = [];

            foreach (IDocument document in OpenedDocumentsWhileNotInitialized)
            {
                if (!InitDocument(document))
                {
                    AddToDocumentsNotInScenario(document, documents);
                }
            }

            foreach (IDocument document in OpenedDocumentsNotInScenario)
            {
                if (!InitDocument(document))
                {
                    AddToDocumentsNotInScenario(document, documents);
                }
            }

            OpenedDocumentsWhileNotInitialized.Clear();
            // A separate list is filled during the loops because OpenedDocumentsNotInScenario is
            // being enumerated at that time.
            OpenedDocumentsNotInScenario = documents;
        }

        /// <summary>
        /// Skips null, invalid and already-listed documents, so each list holds a document at most
        /// once.
        /// </summary>
        private void AddToDocumentsNotInScenario(IDocument document, List<IDocument> documents)
        {
            if (document == null || false == document.IsValidObject || documents.Contains(document))
            {
                return;
            }

            documents.Add(document);
        }

        /// <summary>
        /// Returns true when the set of open model views differs from the last recorded set;
        /// otherwise returns whether the analysis view was updated.
        /// </summary>
        private bool CheckOpenViewsChanged(IDocument document)
        {
            if (document == null || false == document.IsValidObject)
            {
                return false;
            }

            if (!_connections.TryGetValue(document, out Connections.IDaylightPotentialConnection? connection))
            {
                return false;
            }

            Connections.DaylightPotentialPerDocConnection? docConnection =
                connection as Connections.DaylightPotentialPerDocConnection;

            // Only the per-document connection type tracks views and updates the analysis view;
            // for any other type anyViewHandled stays false.
            docConnection?.TrackOpenViews();

            bool anyViewHandled = docConnection?.UpdateAnalysisView() ?? false;

            // Null when views could not be listed; the stored snapshot is then left unchanged.
            HashSet<ElementId>? openViewIds = CurrentlyOpenViewIds(document);
            if (openViewIds == null)
            {
                return anyViewHandled;
            }

            // Example: stored {1,2} and now open {1,2,3} returns true and stores {1,2,3}; a later
            // call with the same views returns anyViewHandled.
            if (!_lastOpenViewIds.TryGetValue(document, out HashSet<ElementId>? lastViewIds) ||
                lastViewIds == null ||
                !lastViewIds.SetEquals(openViewIds))
            {
                _lastOpenViewIds[document] = openViewIds;
                return true;
            }

            return anyViewHandled;
        }

        /// <summary>
        /// Collects ids of open views whose type passes Utils.IsModelDrawingViewType; returns null
        /// for non-adapter or invalid documents and when any step throws.
        /// </summary>
        private static HashSet<ElementId>? CurrentlyOpenViewIds(IDocument document)
        {
            Document? revitDoc = (document as DocumentAdapter)?.NativeDocument;
            if (revitDoc == null || !revitDoc.IsValidObject)
            {
                return null;
            }

            try
            {
                var result = new HashSet<ElementId>();
                foreach (UIView uiView in new UIDocument(revitDoc).GetOpenUIViews())
                {
                    if (revitDoc.GetElement(uiView.ViewId) is Autodesk.Revit.DB.View view &&
                        Utils.IsModelDrawingViewType(view.ViewType))
                    {
                        result.Add(uiView.ViewId);
                    }
                }

                return result;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Does nothing before RegisterAppEvents has set _uiApp; errors from hiding the panel are
        /// ignored.
        /// </summary>
        private void HideIfNotInitialized()
        {
            if (_initialized)
            {
                return;
            }

            try
            {
                if (_uiApp != null)
                {
                    DaylightPotentialPanel.Hide(_uiApp);
                }
            }
            catch
            {
            }
        }
    }
}
