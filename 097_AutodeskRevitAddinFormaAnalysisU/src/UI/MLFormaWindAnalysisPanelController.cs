/*
 * Tracks one wind-analysis connection per open project document and keeps the dockable panel
 * showing the controls of whichever document is active. RegisterAppEvents subscribes to Revit
 * application and view events; documents opened while the panel is hidden wait in a pending list
 * until HandleDockableFrameShow sets the initialized flag and runs them through InitDocument.
 * Documents that cannot get a connection, such as family documents, are kept in a separate list
 * and are retried each time the panel is shown. A nested editor callback turns area-editor input
 * between Revit internal coordinates and rotated metre coordinates before passing it to the
 * connection for the document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

using Autodesk.Revit.Addin.FormaAnalysisUI.Connections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.FCC.FormaAnalysis;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.WebUI.MicroAppManagement;
using Autodesk.FCC.Abstractions;
using Autodesk.FCC.RevitAdapter;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.UI
{
    /// <summary>
    /// Owns the per-document connections and leaves all UI work to the delegates passed to its
    /// constructor, so it never touches panel controls directly.
    /// </summary>
    internal class MLFormaWindAnalysisPanelController
    {
        /// <summary>
        /// True while the panel is shown: HandleDockableFrameShow sets it, and it is cleared when
        /// the panel is hidden or when the last tracked document closes.
        /// </summary>
        private bool _initialized = false;

        private readonly Action<IMLFormaWindConnection> _initControls;
        private readonly Action<IMLFormaWindConnection> _hideControls;
        private readonly Action<IMLFormaWindConnection> _removeControls;
        private readonly Action<bool> _setFamilyDocInfoVisible;
        /// <summary>
        /// Builds a new connection for a document; InitDocument calls it at most once per key held
        /// in _connections.
        /// </summary>
        private readonly Func<IDocument, IMLFormaWindConnection> _connectionFactory;

        private UIApplication _uiApp;
        private IUIApplication _iUIApp;
        private IApiContextAccessor _apiContextAccessor;
        private AddInId _addInId;
        private FormaWindMLEditorCallback _editorCallback;
        internal UIApplication UIApp => _uiApp;
        internal static bool WorkWithoutScenario = false;

        // Maps for each document, if there is any present
        private readonly Dictionary<IDocument, IMLFormaWindConnection> _connections = new Dictionary<IDocument, IMLFormaWindConnection>();

        // Documents that has not yet been initialized in _connections
        private List<IDocument> OpenedDocumentsWhileNotInitialized = new List<IDocument>();

        // Documents that has not a valid parent site scenario
        private List<IDocument> OpenedDocumentsNotInScenario = new List<IDocument>();

        /// <summary>
        /// Only stores the delegates; no events are hooked until RegisterAppEvents runs.
        /// </summary>
        internal MLFormaWindAnalysisPanelController(
            Action<IMLFormaWindConnection> initControls,
            Action<IMLFormaWindConnection> hideControls,
            Action<IMLFormaWindConnection> removeControls,
            Action<bool> setFamilyDocInfoVisible,
            Func<IDocument, IMLFormaWindConnection> connectionFactory)
        {
            this._initControls = initControls;
            this._hideControls = hideControls;
            this._removeControls = removeControls;
            this._setFamilyDocInfoVisible = setFamilyDocInfoVisible;
            this._connectionFactory = connectionFactory;
        }

        /// <summary>
        /// Stores the application handles that later handlers read, then subscribes all event
        /// handlers; calling it twice would attach every handler twice.
        /// </summary>
        internal void RegisterAppEvents(UIApplication uiApplication, IUIApplication iUIApp, IApiContextAccessor apiContextAccessor, AddInId addInId)
        {
            this._uiApp = uiApplication;
            this._iUIApp = iUIApp;
            this._apiContextAccessor = apiContextAccessor;
            this._addInId = addInId;

            // Keeps the instance in a field so HandleDockableFrameShow can register the same
            // callback again after UnregisterExtCallback replaced it.
            _editorCallback = new FormaWindMLEditorCallback(this);
            FormaUIMLManager.GetInstance().RegisterExtCallback(_editorCallback);

            uiApplication.ViewActivated += (sender, e) =>
            {
                // View switches are ignored while the panel is hidden; pending documents are
                // handled when the panel is shown.
                if (!this._initialized) { return; }

                IDocument doc = new DocumentAdapter(e.Document);
                if (doc.IsFamilyDocument)
                {
                    // This method will not add the DocumentNotInScenario if is already included
                    this.AddToDocumentsNotInScenario(doc, this.OpenedDocumentsNotInScenario);
                }

                // With no previous view there is nothing to switch from, so the block below is
                // skipped and the panel is left as it is.
                DocumentVersion preVersion = e.PreviousActiveView == null ? null : Document.GetDocumentVersion(e.PreviousActiveView.Document);
                if (preVersion != null)
                {
                    DocumentVersion activeVersion = Document.GetDocumentVersion(e.CurrentActiveView.Document);
                    // Equal versions mean the same document state is still active, so the shown
                    // controls stay valid.
                    if (activeVersion.IsEqual(preVersion))
                    {
                        // Should not change anything
                        return;
                    }

                    IDocument currentDoc = e.CurrentActiveView?.Document != null ? new DocumentAdapter(e.CurrentActiveView.Document) : null;
                    // Show hides every connection's controls first; when it returns false,
                    // ShowNoControlsInfo shows the family-document notice, but only when the
                    // document is a family document.
                    if (!this.Show(currentDoc))
                    {
                        this.ShowNoControlsInfo(currentDoc);
                    }
                }
            };

            // Scenario changed callback
            IFormaAnalysisScenarioGeometryCollector.ScenarioUpdatedDelegate onScenarioChanged = (scenarioId) =>
            {
                // A new adapter is built for each event, so matching stored keys depends on how
                // the adapter implements equality and hashing.
                foreach (KeyValuePair<IDocument, IMLFormaWindConnection> toOpen in this._connections)
                {
                    if (toOpen.Key == null || toOpen.Key.IsValidObject == false) { continue; }

                    Document revitDoc = (toOpen.Key as DocumentAdapter)?.NativeDocument;
                    if (revitDoc != null)
                    {
                        string newDocumentSiteId = Utils.GetScenarioId(revitDoc);

                        // An empty scenario id never matches, so documents without a scenario are
                        // skipped even when the incoming id is also empty.
                        if (newDocumentSiteId.Length == 0 || newDocumentSiteId != scenarioId) { continue; }

                        // We need to fire an event for the updating scenario connactions
                        toOpen.Value.FireEventAllChanged();
                    }
                }
            };

            // Undoes what openOrNew registered for the document, then drops its connection and its
            // entries in both waiting lists.
            uiApplication.Application.DocumentClosing += (sender, e) =>
            {
                IMicroAppManagementCollector maMgmtCollector = e.Document.Application.GetInternalExtendedApiService<IMicroAppManagementCollector>();
                const string panelId = "forma-analysis-site-wind-ml";
                if (maMgmtCollector.IsLinkForMicroApp(e.Document, panelId))
                {
                    maMgmtCollector.UnRegisterMicroApp(e.Document, panelId);
                }

                IDocument doc = new DocumentAdapter(e.Document);
                if (this.OpenedDocumentsNotInScenario.Contains(doc)) { this.OpenedDocumentsNotInScenario.Remove(doc); }
                if (this.OpenedDocumentsWhileNotInitialized.Contains(doc)) { this.OpenedDocumentsWhileNotInitialized.Remove(doc); }
                this.Destroy(doc);

                // Reset the initialized flag when there is no analysis left
                if (this._connections.Count == 0 && this.OpenedDocumentsNotInScenario.Count == 0 && this.OpenedDocumentsWhileNotInitialized.Count == 0)
                {
                    this._initialized = false;
                }

                var scenarioCollector = e.Document.Application.GetInternalExtendedApiService<IFormaAnalysisScenarioGeometryCollector>();
                // The same delegate instance given to RegisterChanged in openOrNew is passed here
                // so the registration can be matched.
                scenarioCollector.UnRegisterChanged(e.Document, onScenarioChanged);
            };

            // Shared by open, create and active-scenario events: registers the micro app and the
            // scenario callback, then either queues the document, or initializes and shows it.
            Action<Document> openOrNew = (revitDoc) =>
            {
                if (revitDoc == null || revitDoc.IsValidObject == false) { return; }

                IMicroAppManagementCollector maMgmtCollector = revitDoc.Application.GetInternalExtendedApiService<IMicroAppManagementCollector>();
                const string panelId = "forma-analysis-site-wind-ml";
                maMgmtCollector.RegisterMicroApp(revitDoc, panelId,
                    _ => { MLFormaWindAnalysisPanel.Show(uiApplication); return Task.FromResult(true); },
                    () => Task.CompletedTask);

                IFormaAnalysisScenarioGeometryCollector scenarioCollector = revitDoc.Application.GetInternalExtendedApiService<IFormaAnalysisScenarioGeometryCollector>();
                scenarioCollector.RegisterChanged(revitDoc, onScenarioChanged);

                // While no panel session is active, the dockable panel is hidden for the newly
                // opened document.
                this.HideIfNotInitialized();

                IDocument doc = new DocumentAdapter(revitDoc);
                // Without the flag, the document waits in the pending list;
                // ProcessUninitializedDocuments evaluates it later.
                if (!this._initialized)
                {
                    // Add it as not evaluaded yet
                    this.OpenedDocumentsWhileNotInitialized.Add(doc);
                }
                else if (!this.InitDocument(doc))
                {
                    // NotInitialized means also NotInScenario. Let's evaluate it
                    this.AddToDocumentsNotInScenario(doc, this.OpenedDocumentsNotInScenario);
                }
                else if (this._initialized && !this.Show(doc))
                {
                    this.ShowNoControlsInfo(doc);
                }
            };

            uiApplication.Application.DocumentOpened += (sender, e) =>
            {
                if (e.Document == null || e.Document.IsValidObject == false) { return; }
                openOrNew.Invoke(e.Document);
            };

            uiApplication.Application.DocumentCreated += (sender, e) =>
            {
                if (e.Document == null || e.Document.IsValidObject == false) { return; }
                openOrNew.Invoke(e.Document);
            };

            IFormaConnectedUIProvider connectedUIProvider = uiApplication.Application.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
            // The provider may be absent, in which case no active-scenario tracking is set up.
            connectedUIProvider?.RegisterActiveScenarioChangedCallback((cloudModelUrn, scenarioInfo) =>
            {
                Document currentDoc = _uiApp.ActiveUIDocument?.Document;
                // Runs openOrNew for the active document even before the panel has been shown, so
                // the document is at least queued.
                if (currentDoc != null) { openOrNew.Invoke(currentDoc); }

                if (!_initialized) { return; }

                // The connection is looked up again inside the API context because the active
                // document may have changed before the callback runs.
                _apiContextAccessor.ExecuteInApiContext((iuiApp) =>
                {
                    Document doc = _uiApp?.ActiveUIDocument?.Document;
                    if (doc == null) { return; }

                    IDocument iDoc = new DocumentAdapter(doc);
                    if (this._connections.TryGetValue(iDoc, out IMLFormaWindConnection connection))
                    {
                        // Force an update of the panel connection status
                        connection.FireScenarioChangedEvent();
                    }
                });
            });

            // Only documents that already have a connection react to model changes.
            uiApplication.Application.DocumentChanged += (_, e) =>
            {
                // If the document was modified through an undo, we need to fire an event for force the update all.
                bool alreadyFireAll = false;

                Document doc = e.GetDocument();
                if (doc == null) { return; }

                IDocument iDoc = new DocumentAdapter(doc);
                if (!_connections.TryGetValue(iDoc, out IMLFormaWindConnection connection))
                {
                    return;
                }

                // An undo or redo can change anything, so all data is refreshed, and the flag
                // tells the true-north check that a full refresh has already been fired.
                if (e.Operation == UndoOperation.TransactionUndone || e.Operation == UndoOperation.TransactionRedone)
                {
                    // We need to fire an event for force the update all.
                    connection.FireEventAllChanged();
                    alreadyFireAll = true;
                }

                (connection as MLFormaWindAnalysisPerDocConnection)?.EvaluateIfTrueNorthChangedAndFire(doc, alreadyFireAll);
            };
        }

        /// <summary>
        /// Replaces the registered callback with one that has no controller, so later editor calls
        /// do not reach this controller.
        /// </summary>
        internal void UnregisterExtCallback()
        {
            // Remove the callback from the editor, to avoid exceptions from other micro apps or controls
            FormaUIMLManager.GetInstance().RegisterExtCallback(new FormaWindMLEditorCallback(null));
        }

        /// <summary>
        /// The order matters: restore the callback, mark the panel initialized, turn pending
        /// documents into connections, then show the active document's controls and reload its
        /// data.
        /// </summary>
        internal void HandleDockableFrameShow(Document revitDoc)
        {
            // We register the callback when restore the Panel
            FormaUIMLManager.GetInstance().RegisterExtCallback(_editorCallback);

            if (!this._initialized)
            {
                this._initialized = true;
                this.ProcessUninitializedDocuments();
            }

            // A null document makes Show return false, and ShowNoControlsInfo then returns without
            // doing anything.
            IDocument doc = revitDoc != null ? new DocumentAdapter(revitDoc) : null;

            if (!this.Show(doc))
            {
                this.ShowNoControlsInfo(doc);
            }

            this.ReloadIfNeeded(doc);
        }

        /// <summary>
        /// Connections are disabled but kept, so showing the panel again reuses them instead of
        /// rebuilding them.
        /// </summary>
        internal void HandleDockableFrameHide()
        {
            this._initialized = false;
            DirectContext3DViewer.ClearData();
            this.HideAll();

            // GraphicsService FIX: forceUpdate to avoid graphics service render remaining shapes
            foreach (KeyValuePair<IDocument, IMLFormaWindConnection> toOpen in _connections)
            {
                // Refreshes every open view of each connected document so shapes drawn earlier are
                // redrawn away; a failure for one document is swallowed and the loop goes on.
                Document revitDoc = (toOpen.Value as MLFormaWindAnalysisPerDocConnection)?.GetDocument();
                if (revitDoc != null)
                {
                    try
                    {
                        UIDocument uiDoc = new UIDocument(revitDoc);
                        uiDoc.UpdateAllOpenViews();
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Returns true both when a connection is created and when one already exists; false only
        /// for null, invalid or family documents.
        /// </summary>
        internal bool InitDocument(IDocument document)
        {
            if (document == null) { return false; }
            if (document.IsValidObject == false) { return false; }
            if (document.IsFamilyDocument) { return false; }

            // Before a new connection's controls are added, the controls of every other document
            // and the family notice are hidden.
            foreach (var toOpen in this._connections)
            {
                this._hideControls(toOpen.Value);
            }
            this._setFamilyDocInfoVisible(false);

            if (!this._connections.ContainsKey(document))
            {
                IMLFormaWindConnection newConnection = this._connectionFactory(document);
                this._connections.Add(document, newConnection);
                // Init runs before the controls are built, so the initControls delegate receives a
                // connection that is already set up.
                newConnection.Init();

                this._initControls(newConnection);
            }

            return true;
        }

        /// <summary>
        /// Tears down the connection and moves the document into the not-in-scenario list, so the
        /// next panel show tries InitDocument on it again.
        /// </summary>
        internal void RemoveConnection(IDocument document)
        {
            if (document == null) { return; }
            if (document.IsValidObject == false) { return; }
            if (document.IsFamilyDocument) { return; }

            if (!this._connections.TryGetValue(document, out var connection)) { return; }

            this._hideControls(connection);
            connection.RemoveUpdaters();
            this.Destroy(document);
            // Unlike AddToDocumentsNotInScenario, this adds the document without checking whether
            // it is already listed.
            OpenedDocumentsNotInScenario.Add(document);
        }

        /// <summary>
        /// Returns true only for a valid, non-family document that has a connection; in every other
        /// case all controls stay hidden.
        /// </summary>
        internal bool Show(IDocument document)
        {
            if (document == null || document.IsValidObject == false) { return false; }

            foreach (var toOpen in this._connections)
            {
                this._hideControls(toOpen.Value);
            }
            this._setFamilyDocInfoVisible(false);

            if (document.IsFamilyDocument)
            {
                return false;
            }

            if (!this._connections.ContainsKey(document))
            {
                return false;
            }

            this._connections[document].ShowControls();

            // A connection disabled by HideAll is re-enabled when its document is shown again.
            if (this._connections[document].Disabled)
            {
                this._connections[document].Enable();
            }

            return true;
        }

        /// <summary>
        /// Partner to Show: only family documents get the notice, so an unknown project document
        /// ends up with an empty panel.
        /// </summary>
        internal void ShowNoControlsInfo(IDocument document)
        {
            if (document == null) { return; }
            if (document.IsValidObject == false) { return; }
            if (!document.IsFamilyDocument) { return; }

            this._setFamilyDocInfoVisible(true);
        }

        internal void ReloadIfNeeded(IDocument document)
        {
            if (document == null) { return; }
            if (document.IsValidObject == false) { return; }
            if (document.IsFamilyDocument) { return; }

            if (!this._connections.TryGetValue(document, out var connection)) { return; }

            connection.ReloadIfNeeded();
        }

        internal void ComputePanelStatus(IDocument document)
        {
            if (document == null || document.IsValidObject == false) { return; }

            if (!this._connections.TryGetValue(document, out var connection)) { return; }

            connection.CalculateStatus();
        }

        /// <summary>
        /// The centre is expected in metres, already rotated into project coordinates by the editor
        /// callback; the circle-changed event fires after the centre is stored.
        /// </summary>
        internal void SetAreaCenter(IDocument document, XYZ centerInMeters)
        {
            if (!this._connections.ContainsKey(document))
            {
                return;
            }

            (this._connections[document] as MLFormaWindAnalysisPerDocConnection)?.SetAreaCenter(centerInMeters);
            this._connections[document].FireEventCircleChanged();
        }

        /// <summary>
        /// Returns true only when the connection is the per-document type, its data is flagged
        /// valid and a centre is present; the middle tuple value is not used.
        /// </summary>
        internal bool GetAreaCenter(IDocument document, out XYZ center)
        {
            center = null;

            if (document == null || !this._connections.ContainsKey(document))
            {
                return false;
            }

            if (this._connections[document] is not MLFormaWindAnalysisPerDocConnection connection)
            {
                return false;
            }

            (center, _, bool valid) = connection.GetDocumentData();
            return valid && center != null;
        }

        internal void CleanTemporaryGraphics(Document revitDoc)
        {
            IDocument doc = new DocumentAdapter(revitDoc);
            if (!this._connections.ContainsKey(doc))
            {
                return;
            }

            (this._connections[doc] as MLFormaWindAnalysisPerDocConnection)?.ClearTemporaryGraphics(revitDoc);
        }

        /// <summary>
        /// Gives XYZ.Zero when the document has no connection, when the connection is another type,
        /// or when the connection returns null.
        /// </summary>
        internal XYZ RequestTemporaryGraphics(TerrainDataFromDocumentInCircle terrainDataProvider, Document revitDoc, XYZ pointerLineStart, XYZ pointerLineEnd)
        {
            IDocument doc = new DocumentAdapter(revitDoc);
            if (!this._connections.ContainsKey(doc))
            {
                return XYZ.Zero;
            }

            return (this._connections[doc] as MLFormaWindAnalysisPerDocConnection)?.RequestTemporaryGraphics(terrainDataProvider, pointerLineStart, pointerLineEnd) ?? XYZ.Zero;
        }

        /// <summary>
        /// Results are cleared and controls removed while the connection still exists; only after
        /// Destroy is the entry taken out of the map.
        /// </summary>
        internal void Destroy(IDocument document)
        {
            if (this._connections.ContainsKey(document))
            {
                IMLFormaWindConnection connection = this._connections[document];

                connection.ClearResults();
                this._removeControls(connection);
                connection.Destroy();

                this._connections.Remove(document);
            }
        }

        internal void HideAll()
        {
            foreach (KeyValuePair<IDocument, IMLFormaWindConnection> toOpen in this._connections)
            {
                toOpen.Value.Disable();
            }
            // Close the editor
            FormaUIMLManager.CloseEditorIfOpened();
        }

        /// <summary>
        /// Both waiting lists are evaluated again; documents that fail go into a fresh list without
        /// duplicates. For example, a project document and a family document opened before the
        /// panel was shown end with one new connection, and the family document becomes the only
        /// entry of the new list.
        /// </summary>
        private void ProcessUninitializedDocuments()
        {
            List<IDocument> reviewNotInScenario = new List<IDocument>();

            foreach (IDocument doc in OpenedDocumentsWhileNotInitialized)
            {
                if (!this.InitDocument(doc))
                {
                    this.AddToDocumentsNotInScenario(doc, reviewNotInScenario);
                }
            }

            foreach (IDocument toNotInScenario in OpenedDocumentsNotInScenario)
            {
                if (!this.InitDocument(toNotInScenario))
                {
                    this.AddToDocumentsNotInScenario(toNotInScenario, reviewNotInScenario);
                }
            }

            this.OpenedDocumentsWhileNotInitialized.Clear();
            // The old not-in-scenario list is replaced, not changed in place, because the loop
            // above is still enumerating it.
            this.OpenedDocumentsNotInScenario = reviewNotInScenario;
        }

        private void AddToDocumentsNotInScenario(IDocument document, List<IDocument> documents)
        {
            // Skips null and invalid documents, and skips duplicates so the lists stay sets.
            if (document == null || document.IsValidObject == false || documents.Contains(document)) { return; }
            documents.Add(document);
        }

        private void HideIfNotInitialized()
        {
            if (this._initialized) { return; }

            // Hiding the panel can fail, for example when it is not yet registered; the error is
            // swallowed so opening a document still goes on.
            try
            {
                if (_uiApp != null)
                {
                    MLFormaWindAnalysisPanel.Hide(_uiApp);
                }
            }
            catch { }
        }

        /// <summary>
        /// External server for povide the UI with editor and graphics information
        /// </summary>
        private class FormaWindMLEditorCallback : IFormaUIMLCallback, IExternalServer
        {
            public string GetDescription() => "Revit's Forma ML Area Editor";
            public string GetName() => "Forma Area Editor";
            public string GetVendorId() => "JALRANIX";
            public Guid GetServerId() => Guid.Empty;
            public ExternalServiceId GetServiceId() => null;

            private readonly MLFormaWindAnalysisPanelController _controller;

            // Data for graphic preview based on the selected document
            private Document UsedDocument;
            /// <summary>
            /// Built by PrepareEditorData and dropped by CleanEditorData; while either field is
            /// null, preview requests return XYZ.Zero.
            /// </summary>
            private TerrainDataFromDocumentInCircle UsedTerrainData;

            internal FormaWindMLEditorCallback(MLFormaWindAnalysisPanelController controller)
            {
                this._controller = controller;
            }
            /// <summary>
            /// Turns the editor's centre from internal units into metres, rotated by the project
            /// position angle: with angle 0 and internal units in feet, (10, 0, 0) becomes (3.048,
            /// 0, 0), and at an angle of pi/2 it becomes (0, 3.048, 0).
            /// </summary>
            public void DataSetInEditor(Document document, ElementId viewId, XYZ areaCenter, bool canceled)
            {
                // The circle is passed with already scaled at internal units

                // areaCenter is a external coords measured in internal units
                double angle = document.ActiveProjectLocation.GetProjectPosition(XYZ.Zero).Angle;
                double scale = UnitUtils.ConvertFromInternalUnits(1, UnitTypeId.Meters);
                Transform transform = Transform.CreateRotation(XYZ.BasisZ, angle).ScaleBasis(scale);
                XYZ projectedCenterInMeters = transform.OfPoint(areaCenter);

                if (this._controller != null)
                {
                    // Temporary preview graphics are cleared whether or not the edit was
                    // cancelled; only a confirmed edit stores the new centre.
                    this._controller.CleanTemporaryGraphics(document);
                    if (!canceled)
                    {
                        this._controller.SetAreaCenter(new DocumentAdapter(document), projectedCenterInMeters);
                    }
                }
            }

            /// <summary>
            /// The identifier is a timestamp down to hundredths of a second, and the temporary
            /// folder is the directory of the current journal file.
            /// </summary>
            public void PrepareEditorData(Document document)
            {
                UsedDocument = document;

                // Create the data with the Circle info
                string identifier = DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss_ff");
                string temporaryNodesPath = Path.GetDirectoryName(this._controller?.UIApp?.Application?.RecordingJournalFilename);
                UsedTerrainData = new TerrainDataFromDocumentInCircle(document, identifier, temporaryNodesPath);
            }

            public void CleanEditorData()
            {
                UsedDocument = null;
                UsedTerrainData = null;
            }

            /// <summary>
            /// Sends the pointer line in metres in project coordinates and turns the returned
            /// centre back into internal units with the inverse rotation and scale: in feet at
            /// angle 0, (10, 0, 0) goes out as (3.048, 0, 0) and a reply of (3.048, 0, 0) comes
            /// back as (10, 0, 0).
            /// </summary>
            public XYZ EditorRequestWaitingForDataGraphics(XYZ pointerLineStart, XYZ pointerLineEnd)
            {
                if (this._controller == null || UsedDocument == null || UsedTerrainData == null) { return XYZ.Zero; }

                // true northing
                double angle = UsedDocument.ActiveProjectLocation.GetProjectPosition(XYZ.Zero).Angle;

                // forward project: transform for converting revit coordinates to project coordinates
                Transform transTransform = Transform.CreateRotation(XYZ.BasisZ, angle)
                    .ScaleBasis(UnitUtils.ConvertFromInternalUnits(1, UnitTypeId.Meters));

                // backward project: transform for converting project coordinates to revit coordinates
                Transform transTransformBack = Transform.CreateRotation(XYZ.BasisZ, -angle)
                    .ScaleBasis(UnitUtils.ConvertToInternalUnits(1, UnitTypeId.Meters));

                // Request the omi wind cap model to preview the Circle Wind using the input data
                XYZ reverseCenter = this._controller.RequestTemporaryGraphics(UsedTerrainData, UsedDocument, transTransform.OfPoint(pointerLineStart), transTransform.OfPoint(pointerLineEnd));
                // A zero reply from the controller maps back to the internal origin, since both
                // transforms leave the origin where it is.
                return transTransformBack.OfPoint(reverseCenter);
            }
        }
    }
}
