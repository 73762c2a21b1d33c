/*
 * Keeps one microclimate connection per open non-family Revit document and decides which
 * connection's controls the dockable panel shows. RegisterAppEvents hooks the application events
 * for open, create, close, view activation, document change and scenario activation, and routes
 * them into OnOpen, OnDocumentClosing and the refresh handlers. The panel's show and hide handlers
 * flip the shared _initialized flag. While the panel has not been shown, opened documents are
 * queued and get connections only on the next show. Documents that cannot get a connection wait in
 * a second list for the same retry. A nested editor callback converts points between model feet
 * and rotated meter coordinates.
 */
#region Usings
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autodesk.FCC.RevitAdapter;
using Autodesk.Revit.Addin.FormaAnalysisUI.Connections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.FCC.FormaAnalysis;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.WebUI.MicroAppManagement;
using IDocument = Autodesk.FCC.Abstractions.IDocument;
using IUIApplication = Autodesk.FCC.Abstractions.IUIApplication;
using IApiContextAccessor = Autodesk.FCC.Abstractions.IApiContextAccessor;
#endregion

namespace Autodesk.Revit.Addin.FormaAnalysisUI.UI;

/// <summary>
/// MicroclimatePanelController controls the different connection sessions that should be active or inactive
/// depending on the revit active document.
/// </summary>
internal class MicroclimatePanelController
{
	/// <summary>
	/// Set true on the first panel show and false on hide, or when the last tracked document
	/// closes. While false, opened documents are queued instead of connected, and view activations
	/// are ignored.
	/// </summary>
	private bool _initialized;
	/// <summary>
	/// One connection per non-family document. Lookups build a new DocumentAdapter each time, so an
	/// entry is found only if adapters for the same document compare equal as dictionary keys.
	/// </summary>
	private readonly Dictionary<IDocument, IMicroclimateConnection> _connections = [];
	
	/// <summary>
	/// UI callbacks supplied by the owner: add controls for a new connection, hide them, remove
	/// them, and toggle the family-document notice.
	/// </summary>
	private readonly Action<IMicroclimateConnection> _initControls;
	private readonly Action<IMicroclimateConnection> _hideControls;
	private readonly Action<IMicroclimateConnection> _removeControls;
	private readonly Action<bool> _setFamilyDocInfoVisible;
	/// <summary>
	/// Creates the connection for a document the first time InitDocument sees it.
	/// </summary>
	private readonly Func<IDocument, IMicroclimateConnection> _connectionFactory;

	private UIApplication? _uiApp;
	private IUIApplication? _iUIApp;
	private IApiContextAccessor? _apiContextAccessor;
	private AddInId? _addInId;

	/// <summary>
	/// Documents opened while the panel was not shown; drained by ProcessUninitializedDocuments.
	/// </summary>
	private List<IDocument> OpenedDocumentsWhileNotInitialized = [];
	/// <summary>
	/// Documents that got no connection (family documents, or ones passed to RemoveConnection);
	/// retried on the next first show.
	/// </summary>
	private List<IDocument> OpenedDocumentsNotInScenario = [];
	private MicroclimateEditorCallback? _editorCallback;
	
	internal static bool WorkWithoutScenario;
	
	internal UIApplication? UIApp => _uiApp;
	
	internal MicroclimatePanelController(Action<IMicroclimateConnection> initControls, 
		Action<IMicroclimateConnection> hideControls,
		Action<IMicroclimateConnection> removeControls,
		Action<bool> setFamilyDocInfoVisible,
		Func<IDocument, IMicroclimateConnection> connectionFactory)
	{
		_initControls = initControls;
		_hideControls = hideControls;
		_removeControls = removeControls;
		_setFamilyDocInfoVisible = setFamilyDocInfoVisible;
		_connectionFactory = connectionFactory;
	}

	/// <summary>
	/// Must run before HandleDockableFrameShow, because it creates the _editorCallback instance
	/// that each show re-registers.
	/// </summary>
	internal void RegisterAppEvents(UIApplication uiApplication, IUIApplication iUIApp, IApiContextAccessor apiContextAccessor, AddInId addInId)
	{
		_uiApp = uiApplication;
		_iUIApp = iUIApp;
		_apiContextAccessor = apiContextAccessor;
		_addInId = addInId;
		
		_editorCallback = new MicroclimateEditorCallback(this);
		FormaUIMLManager.GetInstance().RegisterExtCallback(_editorCallback);
		
		uiApplication.ViewActivated += OnViewActivated;
		
		// A single delegate instance is reused for every document, so OnDocumentClosing can
		// unregister the same instance that OnOpen registered.
		IFormaAnalysisScenarioGeometryCollector.ScenarioUpdatedDelegate onScenarioChanged = (scenarioId)
			=> OnModelChanged(scenarioId);

		uiApplication.Application.DocumentClosing += (_, e) => OnDocumentClosing(e.Document, onScenarioChanged);

		// Opened and newly created documents share one path; both handlers drop null or invalid
		// documents first.
		Action<Document> openOrNew = (revitDoc) => OnOpen(revitDoc, uiApplication, onScenarioChanged);
		uiApplication.Application.DocumentOpened += (_, e) =>
		{
			if (e.Document == null || !e.Document.IsValidObject) return;
			openOrNew(e.Document);
		};

		uiApplication.Application.DocumentCreated += (_, e) =>
		{
			if (e.Document == null || !e.Document.IsValidObject) return;
			openOrNew(e.Document);
		};

		IFormaConnectedUIProvider? uIProvider = uiApplication.Application.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
		// On scenario activation the active document is run through the open path again, then its
		// connection is notified.
		uIProvider?.RegisterActiveScenarioChangedCallback((cloudModelUrn, scenarioInfo) => OnScenarioActivated(openOrNew));
		uiApplication.Application.DocumentChanged += uiApplication_DocumentChanged;
	}
	
	internal void UnregisterExtCallback()
	{
		// Replaces the editor callback with one that has no controller, so later editor results
		// are not applied to any connection.
		FormaUIMLManager.GetInstance().RegisterExtCallback(new MicroclimateEditorCallback(null));
	}

	internal void HandleDockableFrameShow(Document revitDoc)
	{
		// Re-registers this controller's callback in case UnregisterExtCallback replaced it.
		FormaUIMLManager.GetInstance().RegisterExtCallback(_editorCallback);
		
		// Only the first show after a hide connects the documents that were queued meanwhile.
		if (!_initialized)
		{
			_initialized = true;
			ProcessUninitializedDocuments();
		}

		// Show microclimate
		IDocument? document = revitDoc != null ? new DocumentAdapter(revitDoc) : null;
		// Show returns false for family or unconnected documents; the notice call then appears
		// only for family documents.
		if (!Show(document))
		{
			ShowNoControlsInfo(document);
		}
		
		ReloadIfNeeded(document);
	}

	internal void HandleDockableFrameHide()
	{
		// Reset microclimate
		_initialized = false;
		// Hiding drops the 3D overlay data, disables every connection and closes the editor. Then
		// it redraws all open views of each connected document so the cleared graphics vanish. A
		// failure in one document is swallowed so the rest still refresh.
		DirectContext3DViewer.ClearData();
		HideAll();
		foreach (KeyValuePair<IDocument, IMicroclimateConnection> it in _connections)
		{
			Document? document = (it.Value as MicroclimatePerDocConnection)?.GetDocument();
			if (document != null)
			{
				try
				{
					UIDocument uiDoc = new UIDocument(document);
					uiDoc.UpdateAllOpenViews();
				}
				catch { }
			}
		}
	}

	/// <summary>
	/// Returns false for null, invalid or family documents, so callers can park them for a later
	/// retry. For a document already connected it returns true without creating a second
	/// connection. Every connection's controls are hidden first.
	/// </summary>
	internal bool InitDocument(IDocument? document)
	{
		if (document == null) return false;
		if (!document.IsValidObject) return false;
		if (document.IsFamilyDocument) return false;
		
		foreach (var it in _connections)
		{
			_hideControls.Invoke(it.Value);
		}
		_setFamilyDocInfoVisible.Invoke(false);
		
		if (!_connections.ContainsKey(document))
		{
			IMicroclimateConnection connection = _connectionFactory.Invoke(document);
			_connections.Add(document, connection);
			connection.Init();
			_initControls.Invoke(connection);
		}
		return true;
	}

	internal void RemoveConnection(IDocument? document)
	{
		if (document == null) return;
		if (!document.IsValidObject) return;
		if (document.IsFamilyDocument) return; // Not supported.
		
		// After tearing the connection down, the document is parked so the next first show can
		// reconnect it.
		if (!_connections.TryGetValue(document, out IMicroclimateConnection? connection)) return;
		_hideControls.Invoke(connection);
		connection.RemoveUpdaters();
		Destroy(document);
		OpenedDocumentsNotInScenario.Add(document);
	}

	/// <summary>
	/// Hides every connection's controls and the family notice before showing one, so at most one
	/// document's controls are visible. A connection disabled by HideAll is re-enabled here.
	/// </summary>
	internal bool Show(IDocument? document)
	{
		if (document == null || !document.IsValidObject) return false;

		foreach (var it in _connections)
		{
			_hideControls.Invoke(it.Value);
		}
		_setFamilyDocInfoVisible.Invoke(false);
		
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
	
	internal void ShowNoControlsInfo(IDocument? document)
	{ 
		if (document == null) return;
		if (!document.IsValidObject) return;
		if (!document.IsFamilyDocument) return;
		_setFamilyDocInfoVisible.Invoke(true);
	}
	
	internal void ReloadIfNeeded(IDocument? document)
	{
		if (document == null) return;
		if (!document.IsValidObject) return;
		if (document.IsFamilyDocument) return;
		
		if (!_connections.TryGetValue(document, out IMicroclimateConnection? connection)) return;
		connection.ReloadIfNeeded();
	}
	
	internal void ComputePanelStatus(IDocument? document) 
	{
		if (document == null || !document.IsValidObject) return;
		if (!_connections.TryGetValue(document, out IMicroclimateConnection? connection)) return;
		connection.CalculateStatus();
	}

	internal void SetAreaCenter(IDocument document, XYZ centerInMeters)
	{
		if (!_connections.ContainsKey(document)) return;
		(_connections[document] as MicroclimatePerDocConnection)?.SetAreaCenter(centerInMeters);
		_connections[document].FireEventCircleChanged();
	}
	
	/// <summary>
	/// center stays null and the result is false unless the document has a per-document connection
	/// whose data is flagged valid with a non-null center.
	/// </summary>
	internal bool GetAreaCenter(IDocument? document, out XYZ? center) 
	{
		center = null;
		if (document == null || !_connections.ContainsKey(document)) return false;
		if (_connections[document] is not MicroclimatePerDocConnection connection) return false;

		(center, _, bool valid) = connection.GetDocumentData();
		return valid && center != null;
	}
	
	internal void CleanTemporaryGraphics(Document revitDoc)
	{
		IDocument document = new DocumentAdapter(revitDoc);;
		if (!_connections.ContainsKey(document)) return;
		(_connections[document] as MicroclimatePerDocConnection)?.ClearTemporaryGraphics(revitDoc);
	}
	
	internal XYZ RequestTemporaryGraphics(TerrainDataFromDocumentInCircle terrainDataProvider, Document revitDoc, XYZ pointerLineStart, XYZ pointerLineEnd)
	{
		IDocument document = new DocumentAdapter(revitDoc);;
		// An unconnected document, or a connection of another type, yields XYZ.Zero instead of a
		// point.
		if (!_connections.ContainsKey(document)) return XYZ.Zero;
		return (_connections[document] as MicroclimatePerDocConnection)?.RequestTemporaryGraphics(terrainDataProvider, pointerLineStart, pointerLineEnd) ?? XYZ.Zero;
	}

	/// <summary>
	/// Results are cleared and UI controls removed before the connection is destroyed and
	/// forgotten; unknown documents are ignored.
	/// </summary>
	internal void Destroy(IDocument document)
	{
		if (_connections.ContainsKey(document))
		{
			IMicroclimateConnection connection = _connections[document];
			connection.ClearResults();
			_removeControls.Invoke(connection);
			connection.Destroy();
			_connections.Remove(document);
		}
	}

	internal void HideAll()
	{
		foreach (KeyValuePair<IDocument, IMicroclimateConnection> it in _connections)
		{
			it.Value.Disable();
		}

		FormaUIMLManager.CloseEditorIfOpened();
	}

	/// <summary>
	/// Both pending lists are retried. Failures are collected once each into a fresh list that
	/// replaces the not-in-scenario list, while the while-not-initialized list is emptied. Example:
	/// a family document present in both lists fails twice but is stored once. Invalid documents
	/// are dropped because AddToDocumentsNotInScenario skips them.
	/// </summary>
	private void ProcessUninitializedDocuments()
	{
		List<IDocument> notInScenario = [];

		foreach (IDocument item in OpenedDocumentsWhileNotInitialized)
		{
			if (!InitDocument(item))
			{
				AddToDocumentsNotInScenario(item, notInScenario);
			}
		}

		foreach (IDocument item in OpenedDocumentsNotInScenario)
		{
			if (!InitDocument(item))
			{
				AddToDocumentsNotInScenario(item, notInScenario);
			}
		}

		OpenedDocumentsWhileNotInitialized.Clear();
		OpenedDocumentsNotInScenario = notInScenario;
	}

	private void AddToDocumentsNotInScenario(IDocument? document, List<IDocument> documents)
	{
		if (document == null || !document.IsValidObject || documents.Contains(document))
		{
			return;
		}
		
		documents.Add(document);
	}
	
	/// <summary>
	/// Opening a document before the panel has been shown keeps the panel hidden; any exception
	/// from hiding is swallowed.
	/// </summary>
	private void HideIfNotInitialized()
	{
		if (_initialized) return;
		
		try
		{
			if (_uiApp != null)
			{
				MicroclimatePanel.Hide(_uiApp);
			}
		}
		catch { /** just in case **/ }
	}

	private void OnViewActivated(object? sender, ViewActivatedEventArgs e)
	{
		if (!_initialized) return;

		IDocument document = new DocumentAdapter(e.Document);
		if (document.IsFamilyDocument)
		{
			AddToDocumentsNotInScenario(document, OpenedDocumentsNotInScenario);
		}

		// No previous view, or a previous view in the same document version, means no document
		// switch, so the visible controls stay as they are.
		DocumentVersion? previousVersion = e.PreviousActiveView == null ? null : Document.GetDocumentVersion(e.PreviousActiveView.Document);
		if (previousVersion == null) return;

		DocumentVersion currentVersion = Document.GetDocumentVersion(e.CurrentActiveView.Document);
		if (currentVersion.IsEqual(previousVersion)) return;

		IDocument? currentDocument = e.CurrentActiveView?.Document != null ? new DocumentAdapter(e.CurrentActiveView.Document) : null;
		if (!Show(currentDocument))
		{
			ShowNoControlsInfo(currentDocument);
		}
	}

	/// <summary>
	/// Only connections whose document has a non-empty scenario id equal to the changed one get a
	/// full refresh. Documents without a scenario id are skipped even when scenarioId is empty.
	/// </summary>
	private void OnModelChanged(string scenarioId)
	{
		foreach (KeyValuePair<IDocument, IMicroclimateConnection> it in _connections)
		{
			if (it.Key == null || !it.Key.IsValidObject) continue;

			Document? revitDoc = (it.Key as DocumentAdapter)?.NativeDocument;
			if (revitDoc == null) continue;

			string docScenarioId = Utils.GetScenarioId(revitDoc);
			if (docScenarioId.Length != 0 && docScenarioId == scenarioId)
			{
				it.Value.FireEventAllChanged();
			}
		}
	}

	private void OnDocumentClosing(Document revitDoc, IFormaAnalysisScenarioGeometryCollector.ScenarioUpdatedDelegate onScenarioChanged)
	{
		IMicroAppManagementCollector microAppCollector = revitDoc.Application.GetInternalExtendedApiService<IMicroAppManagementCollector>();
		if (microAppCollector.IsLinkForMicroApp(revitDoc, "microclimate"))
		{
			microAppCollector.UnRegisterMicroApp(revitDoc, "microclimate");
		}

		IDocument document = new DocumentAdapter(revitDoc);
		// The closing document is removed from both pending lists and destroyed. Once nothing is
		// tracked, _initialized resets, so the next show goes through the first-show path again.
		if (OpenedDocumentsNotInScenario.Contains(document))
		{
			OpenedDocumentsNotInScenario.Remove(document);
		}
		if (OpenedDocumentsWhileNotInitialized.Contains(document))
		{
			OpenedDocumentsWhileNotInitialized.Remove(document);
		}

		Destroy(document);

		if (_connections.Count == 0 && OpenedDocumentsNotInScenario.Count == 0 && OpenedDocumentsWhileNotInitialized.Count == 0)
		{
			_initialized = false;
		}

		IFormaAnalysisScenarioGeometryCollector scenarioCollector = revitDoc.Application.GetInternalExtendedApiService<IFormaAnalysisScenarioGeometryCollector>();
		scenarioCollector.UnRegisterChanged(revitDoc, onScenarioChanged);
	}

	private void OnOpen(Document revitDoc, UIApplication uiApplication, IFormaAnalysisScenarioGeometryCollector.ScenarioUpdatedDelegate onScenarioChanged)
	{
		if (revitDoc == null || !revitDoc.IsValidObject) return;

		// Registers the "microclimate" micro app for the document. Its open action shows the panel
		// and reports success, and its close action does nothing.
		IMicroAppManagementCollector microAppCollector = revitDoc.Application.GetInternalExtendedApiService<IMicroAppManagementCollector>();
		microAppCollector.RegisterMicroApp(revitDoc, "microclimate",
			url =>
			{
				MicroclimatePanel.Show(uiApplication);
				return Task.FromResult(true);
			},
			() => Task.CompletedTask);

		IFormaAnalysisScenarioGeometryCollector scenarioCollector = revitDoc.Application.GetInternalExtendedApiService<IFormaAnalysisScenarioGeometryCollector>();
		scenarioCollector.RegisterChanged(revitDoc, onScenarioChanged);

		HideIfNotInitialized();

		IDocument document = new DocumentAdapter(revitDoc);
		// Before the first show the document is only queued. Afterwards, a document that cannot be
		// connected, such as a family document, is parked, and a connected one is shown at once.
		if (!_initialized)
		{
			OpenedDocumentsWhileNotInitialized.Add(document);
			return;
		}

		if (!InitDocument(document))
		{
			AddToDocumentsNotInScenario(document, OpenedDocumentsNotInScenario);
			return;
		}

		if (!Show(document))
		{
			ShowNoControlsInfo(document);
		}
	}

	private void OnScenarioActivated(Action<Document> openOrNew)
	{
		// The open path runs even before initialization, so a document active at scenario
		// activation is at least queued. The scenario notification is deferred into the API
		// context and reaches only the currently active document's connection.
		Document? activeDoc = _uiApp!.ActiveUIDocument?.Document;
		if (activeDoc != null)
		{
			openOrNew(activeDoc);
		}

		if (!_initialized) return;

		_apiContextAccessor?.ExecuteInApiContext(iuiApp =>
		{
			Document? revitDoc = _uiApp?.ActiveUIDocument?.Document;
			if (revitDoc == null) return;

			IDocument document = new DocumentAdapter(revitDoc);
			if (_connections.TryGetValue(document, out IMicroclimateConnection? connection))
			{
				connection.FireScenarioChangedEvent();
			}
		});
	}

	private void uiApplication_DocumentChanged(object? sender, DocumentChangedEventArgs e)
	{
		bool allChangedFired = false;
		Document? revitDoc = e.GetDocument();
		if (revitDoc == null) return;

		IDocument document = new DocumentAdapter(revitDoc);
		if (!_connections.TryGetValue(document, out IMicroclimateConnection? connection)) return;

		// Undoing a transaction or group can revert anything, so the whole connection is
		// refreshed. The flag lets the true-north check know a full refresh was already fired.
		if (e.Operation == UndoOperation.TransactionRolledBack || e.Operation == UndoOperation.TransactionGroupRolledBack)
		{
			connection.FireEventAllChanged();
			allChangedFired = true;
		}

		(connection as MicroclimatePerDocConnection)?.EvaluateIfTrueNorthChangedAndFire(revitDoc, allChangedFired);
	}
	
	private class MicroclimateEditorCallback : IFormaUIMLCallback
	{
		private readonly MicroclimatePanelController? _controller;

		private Document? UsedDocument;
		private TerrainDataFromDocumentInCircle? UsedTerrainData;

		public string GetDescription()
		{
			return "Revit's Forma Microclimate Area Editor";
		}

		public string GetName()
		{
			return "Forma Microclimate Area Editor";
		}

		public string GetVendorId()
		{
			return "JALRANIX";
		}

		public Guid GetServerId()
		{
			return Guid.Empty;
		}

		public ExternalServiceId GetServiceId()
		{
			throw new NotSupportedException();
		}

		internal MicroclimateEditorCallback(MicroclimatePanelController? controller)
		{ 
			_controller = controller;
		}

		public void DataSetInEditor(Document document, ElementId viewId, XYZ areaCenter, bool canceled)
		{
			// Model points in feet are rotated about Z by the project position angle and scaled to
			// meters. Example: angle 0 and a center at (10, 0, 0) ft gives (3.048, 0, 0) m.
			double angle = document.ActiveProjectLocation.GetProjectPosition(XYZ.Zero).Angle;
			double factorFromFeetToMeters = UnitUtils.ConvertFromInternalUnits(1, UnitTypeId.Meters);
			Transform trf = Transform.CreateRotation(XYZ.BasisZ, angle).ScaleBasis(factorFromFeetToMeters);

			// rotate and scale to world coordinates
			XYZ centerTrf = trf.OfPoint(areaCenter);
			
			if (_controller != null)
			{
				// Temporary graphics are cleared whether or not the edit was canceled; only a
				// confirmed edit stores the new center and fires the circle-changed event.
				_controller.CleanTemporaryGraphics(document);
				if (!canceled)
				{
					_controller.SetAreaCenter(new DocumentAdapter(document), centerTrf);
				}
			}
		}

		public void PrepareEditorData(Document document)
		{ 
			UsedDocument = document;
			
			// A timestamp down to hundredths of a second, together with the journal file's folder
			// (null if any link in the chain is null), is handed to the terrain data built for
			// this editing session.
			string now = DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss_ff");
			string? interopPath = System.IO.Path.GetDirectoryName(_controller?.UIApp?.Application?.RecordingJournalFilename);
			
			UsedTerrainData = new TerrainDataFromDocumentInCircle(document, now, interopPath);
		}

		public void CleanEditorData()
		{ 
			UsedDocument = null;
			UsedTerrainData = null;
		}

		public XYZ? EditorRequestWaitingForDataGraphics(XYZ? pointerLineStart, XYZ? pointerLineEnd)
		{ 
			// Without a controller or a prepared session (PrepareEditorData not called, or
			// CleanEditorData already run), XYZ.Zero is returned unconverted.
			if (_controller == null || UsedDocument == null || UsedTerrainData == null)
			{
				return XYZ.Zero;
			}
			
			double angle = UsedDocument.ActiveProjectLocation.GetProjectPosition(XYZ.Zero).Angle;
			double factorFromFeetToMeters = UnitUtils.ConvertFromInternalUnits(1, UnitTypeId.Meters);
			double factorFromMetersToFeet = UnitUtils.ConvertToInternalUnits(1, UnitTypeId.Meters);
			Transform trfFrom = Transform.CreateRotation(XYZ.BasisZ, angle).ScaleBasis(factorFromFeetToMeters);
			// trfTo undoes trfFrom: a rotation about Z by -angle with the inverse scale. Example:
			// a middle point of (3.048, 0, 0) m at angle 0 returns (10, 0, 0) ft.
			Transform trfTo = Transform.CreateRotation(XYZ.BasisZ, -angle).ScaleBasis(factorFromMetersToFeet);

			XYZ pointerLineStartRotScaleViewPoints = trfFrom.OfPoint(pointerLineStart);
			XYZ pointerLineEndRotScaleViewPoints = trfFrom.OfPoint(pointerLineEnd);

			XYZ ptMiddle = _controller.RequestTemporaryGraphics(UsedTerrainData, UsedDocument, pointerLineStartRotScaleViewPoints, pointerLineEndRotScaleViewPoints);

			// rotate and scale to world coordinates
			return trfTo.OfPoint(ptMiddle);
		}
	}
}
