/*
 * Connects one Revit document to an embedded web panel that runs a machine-learning wind analysis,
 * and pushes document changes into the page as JavaScript calls. The constructor resolves the
 * panel address and metadata base, InitControls builds the browser inside a collapsed grid, and
 * SetupMicroAppHosts attaches the hosts, error handler, metadata and refresh handler to that
 * browser. Init registers four document updaters whose Execute routes back into the Fire* methods,
 * which invalidate geometry on the panel host and then run event-manager scripts in the API
 * context. A shared disabled flag, set atomically by Disable and Enable, makes the change events
 * and RequestAnalysis return early.
 */
using Autodesk.FCC.Abstractions;
using IFormaMicroApp = Autodesk.FCC.Abstractions.IFormaMicroApp;
using FormaMicroAppInitializeHelper = Autodesk.FCC.Abstractions.FormaMicroAppInitializeHelper;
using Autodesk.FCC.RevitAdapter;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using IUpdater = Autodesk.Revit.DB.IUpdater;
using Autodesk.Revit.UI;
using Autodesk.Revit.WebUI.MicroAppManagement;
using Autodesk.Revit.WebUI.Oui.OuiMetadata;
using Autodesk.Revit.WebUI.Oui.ScenarioMicroApps;
using Autodesk.Revit.Addin.FormaAnalysisUI.Core;
using Autodesk.Revit.Addin.FormaAnalysisUI.Geometry;
using Autodesk.Revit.Addin.FormaAnalysisUI.Hosts;
using Autodesk.Revit.Addin.FormaAnalysisUI.UI;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using UserInterfaceUtility.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Grid = System.Windows.Controls.Grid;
using RAB = Autodesk.Revit.WebUI.Oui.FormaMicroAppRefreshHandler;
using JC = AddInJournalClient;

#nullable disable

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Connections
{
  // Connection represents the window between managed code - revitAddIn - and unmanaged - JS implementation
  internal class MLFormaWindAnalysisPerDocConnection : IFormaMicroApp, IMLFormaWindConnection
  {
    /// <summary>
    /// Document associated with this connection.
    /// </summary>
    private IDocument document;

    /// <summary>
    /// Updaters added to this connection.
    /// </summary>
    private List<MLFormaWindAnalysisUpdater> updaters = new List<MLFormaWindAnalysisUpdater>();
    /// <summary>
    /// Created only in InitControls, so it is null before then and the script calls use ?. to skip
    /// silently.
    /// </summary>
    private WebBrowserControl browser;
    /// <summary>
    /// Set only by SetupMicroAppHosts and cleared by Destroy; SetAreaCenter, GetDocumentData,
    /// FireScenarioChangedEvent and RequestTemporaryGraphics dereference it without a null check,
    /// so they need SetupMicroAppHosts to have run.
    /// </summary>
    private MLFormaWindAnalysisPanelHost host;
    /// <summary>
    /// Internal browser control.
    /// </summary>
    private Grid browserPanel;
    /// <summary>
    /// Flag that indicates whether the associated micro-app is disabled.
    /// </summary>
    private int disabled;
    /// <summary>
    /// Address which the view is navigated to upon start of panel.
    /// </summary>
    private string address = string.Empty;
    /// <summary>
    /// Address base which the metadata will check against.
    /// </summary>
    private string metadataAddressBase = string.Empty;
    /// <summary> 
    /// Static field storing forma micro app name.
    /// </summary>
    private static readonly String microappUrl = "forma-analysis-site-wind-ml";
    /// <summary>
    /// Shared by all connections and incremented atomically in the constructor, so ids start at 1
    /// and each connection gets a distinct one for its browser name and journal event names.
    /// </summary>
    private static uint journalingIDSource = 0;
    /// <summary>
    /// Slot in DirectContext3DViewer for the editor's temporary graphics, so they can be cleared
    /// without touching other slots.
    /// </summary>
    private static readonly int GRAPHICS_FROM_EDITOR_ID = 1;
    /// <summary>
    /// Starts at 0.0 with HasValidTrueNorthData false, so the first comparison in
    /// EvaluateIfTrueNorthChangedAndFire always counts as a change.
    /// </summary>
    private double ProjectNorthToTrueNorthAngle = 0.0;
    private bool HasValidTrueNorthData = false;
    private FormaMicroAppErrorHandler errorHandler;
    private OuiMetadata metadata;
    /// <summary>
    /// This and ManagementHost stay null until SetupMicroAppHosts; CalculateStatus and
    /// ReloadIfNeeded use ?. for that reason.
    /// </summary>
    private RAB.FormaMicroAppRefreshHandler refreshHandler;
    private MicroAppManagementHost ManagementHost;
    private uint journalingID;
    /// <summary>
    /// Cached MicroApp state.
    /// </summary>
    private bool cachedState;
    private readonly IUIApplication _iUIApp;
    private readonly IApiContextAccessor _apiContextAccessor;
    private readonly AddInId _addInId;
    /// <summary>
    /// volatile so that a reference stored by SetBlockingGeometryLines on one thread is seen by
    /// GetBlockingGeometryLines on another.
    /// </summary>
    private volatile BlockingGeometryLines2D blockingGeometryLines = null;

    /// <summary>
    /// Revit Document, associated with the micro app.
    /// </summary>
    private Autodesk.Revit.DB.Document NativeDocument =>
        (document as DocumentAdapter)?.NativeDocument;

    /// <summary>
    /// Revit UIApplication, associated with the micro app.
    /// </summary>
    private Autodesk.Revit.UI.UIApplication NativeUIApplication =>
        (_iUIApp as UIApplicationAdapter)?.NativeUIApplication;

    /// <summary>
    /// Returns null when the wrapped application is not a UIApplicationAdapter.
    /// </summary>
    internal Autodesk.Revit.UI.UIApplication GetUIApplication()
    {
      return NativeUIApplication;
    }
    private ApiContextAccessor NativeApiContextAccessor =>
        (_apiContextAccessor as RevitApiContextAccessor)?.NativeApiContextAccessor;

    internal uint GetJournalingId()
    {
      return this.journalingID;
    }

    private void UpdateInternalTrueNorth()
    {
      // Reads the rotation of the project position at the origin; needs NativeDocument to be
      // non-null.
      this.ProjectNorthToTrueNorthAngle = NativeDocument.ActiveProjectLocation.GetProjectPosition(XYZ.Zero).Angle;
      this.HasValidTrueNorthData = true;
    }

    /// <summary>
    /// Always stores the current angle, but fires the all-changed event only on a real change.
    /// Example: stored 0.0 and new angle 0.5 are not almost equal, so 0.5 is stored and, unless the
    /// caller already fired change-all, every geometry event goes to the page.
    /// </summary>
    public void EvaluateIfTrueNorthChangedAndFire(Document document, bool alreadyFiredChangeAll)
    {
      if (document == null || !document.IsValidObject)
      {
        return;
      }

      double angle = document.ActiveProjectLocation.GetProjectPosition(XYZ.Zero).Angle;
      // The flag check makes the first call after construction report a change even when the angle
      // happens to equal the initial 0.0.
      bool trueNorthChanged = !AnalysisUtils.AlmostEqual(angle, this.ProjectNorthToTrueNorthAngle) || !this.HasValidTrueNorthData;
      this.ProjectNorthToTrueNorthAngle = angle;
      this.HasValidTrueNorthData = true;

      if (trueNorthChanged && !alreadyFiredChangeAll)
      {
        this.FireEventAllChanged();
      }
    }

    /// <summary>
    /// Whether the connection is currently disabled.
    /// </summary>
    public bool Disabled
    {
      get => this.disabled == 1;
    }

    /// <summary>
    /// Disable the connection queue.
    /// </summary>
    public void Disable()
    {
      // Atomic write; Disabled reads the field directly, so a concurrent reader sees either 0 or
      // 1.
      Interlocked.Exchange(ref disabled, 1);
      // Clear geometry as the micro-app is not available now.
      DirectContext3DViewer.ClearData(NativeDocument, Int32.MaxValue);
    }

    /// <summary>
    /// Enable the connection queue.
    /// </summary>
    public void Enable()
    {
      // The flag must be cleared first, because FireEventAllChangedAndResetAreaPosition returns at
      // once while disabled.
      Interlocked.Exchange(ref disabled, 0);
      FireEventAllChangedAndResetAreaPosition();
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="revitDocument"></param>
    internal MLFormaWindAnalysisPerDocConnection(IDocument revitDocument,
                                                 IUIApplication iUIApp,
                                                 IApiContextAccessor apiContextAccessor,
                                                 AddInId addInId)
    {
      // On a null or invalid document every field keeps its default; document stays null, so Init,
      // StartEditor and ClearResults become no-ops.
      if (revitDocument == null)
      {
        return;
      }

      if (!revitDocument.IsValidObject)
      {
        return;
      }

      _iUIApp = iUIApp;
      _apiContextAccessor = apiContextAccessor;
      _addInId = addInId;

      // Initialize journaling ID source value on first access      
      journalingID = Interlocked.Increment(ref journalingIDSource);

      // The address lookup is asynchronous but is blocked on here with GetResult; it needs
      // NativeUIApplication to be non-null.
      document = revitDocument;
      (address, metadataAddressBase) = new WindAnalysisMLPanelUriBuilder().GetCloudConfiguredUriAsync(NativeUIApplication.Application).ConfigureAwait(false).GetAwaiter().GetResult();
    }

    public Autodesk.Revit.DB.Document GetDocument() => NativeDocument;
    #region Internal

    internal WebBrowserControl GetBrowser()
    {
      return browser;
    }

    internal IApiContextAccessor GetApiContextAccessor()
    {
      return _apiContextAccessor;
    }

    internal IUIApplication GetIUIApplication()
    {
      return _iUIApp;
    }

    internal BlockingGeometryLines2D GetBlockingGeometryLines()
    {
      return blockingGeometryLines;
    }

    internal void SetBlockingGeometryLines(BlockingGeometryLines2D lines)
    {
      this.blockingGeometryLines = lines;
    }
    /// <summary>
    /// Needs host, so it must follow SetupMicroAppHosts.
    /// </summary>
    public void SetAreaCenter(Autodesk.Revit.DB.XYZ centerInMeters)
    {
      host.SetAreaCenter(centerInMeters);
    }
    #endregion Internal
    #region IMicroAppConnection

    /// <summary>
    /// Initialize the Streamlined MicroApp connection.
    /// </summary>
    public void Init()
    {
      if (document == null)
      {
        return;
      }

      if (!document.IsValidObject)
      {
        return;
      }

      // The document is checked again inside the callback because Destroy can set it to null
      // between the outer check and the callback.
      _apiContextAccessor.ExecuteInApiContext((iuiApp) =>
      {
        if (this.document == null)
        {
          return;
        }

        if (!this.document.IsValidObject)
        {
          return;
        }

        // Need to ensure the north is set or needs to be updated
        this.UpdateInternalTrueNorth();

        // Removing first lets Init run more than once without stacking registrations;
        // RemoveUpdaters also empties the list.
        this.RemoveUpdaters();

        // Terrain categories trigger on any change, element addition or element deletion; the
        // change type is the concatenation of all three.
        MLFormaWindAnalysisUpdater terrainUpdater = new MLFormaWindAnalysisUpdater(_addInId, this, MLFormaWindAnalysisUpdater.UpdaterTypes.Terrain);
        UpdaterRegistry.RegisterUpdater(terrainUpdater, NativeDocument, true);
        ChangeType terrainAddDeleteChange = ChangeType.ConcatenateChangeTypes(Element.GetChangeTypeElementDeletion(), Element.GetChangeTypeElementAddition());
        ChangeType terrainLocationModOrAddDeleteChange = ChangeType.ConcatenateChangeTypes(Element.GetChangeTypeAny(), terrainAddDeleteChange);
        ElementMulticategoryFilter terrainCatFilter = new ElementMulticategoryFilter(Utils.GetTerrainCategories());
        UpdaterRegistry.AddTrigger(terrainUpdater.GetUpdaterId(), NativeDocument, terrainCatFilter, terrainLocationModOrAddDeleteChange);
        updaters.Add(terrainUpdater);

        // Same trigger pattern for building categories, routed to the blocking-volume event.
        MLFormaWindAnalysisUpdater blockingUpdater = new MLFormaWindAnalysisUpdater(_addInId, this, MLFormaWindAnalysisUpdater.UpdaterTypes.Blocking);
        UpdaterRegistry.RegisterUpdater(blockingUpdater, NativeDocument, true);
        ChangeType blockingAddDeleteChange = ChangeType.ConcatenateChangeTypes(Element.GetChangeTypeElementDeletion(), Element.GetChangeTypeElementAddition());
        ChangeType blockingLocationModOrAddDeleteChange = ChangeType.ConcatenateChangeTypes(Element.GetChangeTypeAny(), blockingAddDeleteChange);
        ElementMulticategoryFilter blockingCatFilter = new ElementMulticategoryFilter(Utils.GetBuildingCategories());
        UpdaterRegistry.AddTrigger(blockingUpdater.GetUpdaterId(), NativeDocument, blockingCatFilter, blockingLocationModOrAddDeleteChange);
        updaters.Add(blockingUpdater);

        // Triggers on DesignOption elements; its Execute refreshes all geometry.
        MLFormaWindAnalysisUpdater designOptionsUpdater =
            new MLFormaWindAnalysisUpdater(_addInId, this, MLFormaWindAnalysisUpdater.UpdaterTypes.DesignOptions);
        UpdaterRegistry.RegisterUpdater(designOptionsUpdater,NativeDocument, true);
        ChangeType desAddDeleteChange = ChangeType.ConcatenateChangeTypes(Element.GetChangeTypeElementDeletion(), Element.GetChangeTypeElementAddition());
        ChangeType desLocationModOrAddDeleteChange = ChangeType.ConcatenateChangeTypes(Element.GetChangeTypeAny(), desAddDeleteChange);
        ElementClassFilter desFilter = new ElementClassFilter(typeof(DesignOption));
        UpdaterRegistry.AddTrigger(designOptionsUpdater.GetUpdaterId(), NativeDocument, desFilter, desLocationModOrAddDeleteChange);
        updaters.Add(designOptionsUpdater);

        // Triggers on the coordination-model category; its Execute also refreshes all geometry.
        MLFormaWindAnalysisUpdater coordinationModelUpdater =
            new MLFormaWindAnalysisUpdater(_addInId, this, MLFormaWindAnalysisUpdater.UpdaterTypes.CoordinationModel);

        UpdaterRegistry.RegisterUpdater(coordinationModelUpdater, NativeDocument, true);
        ChangeType coAddDeleteChange = ChangeType.ConcatenateChangeTypes(Element.GetChangeTypeElementDeletion(), Element.GetChangeTypeElementAddition());
        ChangeType coLocationModOrAddDeleteChange = ChangeType.ConcatenateChangeTypes(Element.GetChangeTypeAny(), coAddDeleteChange);
        ElementCategoryFilter coFilter = new ElementCategoryFilter(BuiltInCategory.OST_Coordination_Model);
        UpdaterRegistry.AddTrigger(coordinationModelUpdater.GetUpdaterId(), NativeDocument, coFilter, coLocationModOrAddDeleteChange);
        updaters.Add(coordinationModelUpdater);
      }
      );
    }

    /// <summary>
    /// Pushes the disable state to the management host only when it differs from the cached value.
    /// Example: cached false and computed true fire FireDisablePanelEvent(true); an immediate
    /// second call with true does nothing.
    /// </summary>
    public void CalculateStatus()
    {
      bool disable = Utilities.ShouldDisableMicroApp(NativeDocument);

      // Do not call if nothing changed
      if (cachedState == disable)
        return;

      cachedState = disable;

      ManagementHost?.FireDisablePanelEvent(disable);
    }

    /// <summary>
    /// Request to enable the analysis again
    /// </summary>
    internal void RequestAnalysis()
    {
      if (Disabled)
      {
        return;
      }

      _apiContextAccessor.ExecuteInApiContext((iuiApp) =>
      {
        // Asks the page to start the analysis; nothing happens if the browser has not been
        // created.
        this.browser?.ExecuteJavascript("FormaAnalysisWindML.RunMLWindAnalysis.runAnalysis();");
      }
      );
    }

    /// <summary>
    /// Fire an event for invalidating the circle cache.
    /// </summary>
    internal void FireEventCircleChanged(double x, double y)
    {
      // Only the page is notified; the coordinates do not reach the script.
      if (Disabled)
      {
        return;
      }

      _apiContextAccessor.ExecuteInApiContext((iuiApp) =>
      {
        if (this.document == null)
        {
          return;
        }

        if (!this.document.IsValidObject)
        {
          return;
        }

        this.browser?.ExecuteJavascript("revitWindMLEventManager.fireEventCircleChanged();");
      }
      );
    }

    /// <summary>
    /// Partially fires an event to the UI of the browser.
    /// </summary>
    private void FireEventWithData(string name, string dataTag)
    {
      if (Disabled)
      {
        return;
      }

      _apiContextAccessor.ExecuteInApiContext((iuiApp) =>
      {
        // name and dataTag are placed inside double quotes in the script text, so they are passed
        // to the page as string literals.
        this.browser?.ExecuteJavascript($"revitWindMLEventManager.fireEventWithData(\"{name}\", \"{dataTag}\");");
      }
      );
    }

    private void FireEventWithString(string name, string stringData)
    {
      if (Disabled)
      {
        return;
      }

      _apiContextAccessor.ExecuteInApiContext((iuiApp) =>
      {
        this.browser?.ExecuteJavascript($"revitWindMLEventManager.fireEventWithString(\"{name}\", \"{stringData}\");");
      }
      );
    }

    /// <summary>
    /// 	Use when terrain geometry was changed
    /// </summary>
    internal void FireEventTerrainChanged()
    {
      if (Disabled)
      {
        return;
      }

      // The host cache for this tag is invalidated synchronously before the script is queued, so
      // the page reads fresh geometry when it reacts.
      this.host?.InvalidateGeometry("terrain");

      FireEventWithData("terrain-changed", "terrain");
    }

    /// <summary>
    /// 	Use when blocking volumes geometry was changed
    /// </summary>
    internal void FireEventBlockingVolumeChanged()
    {
      if (Disabled)
      {
        return;
      }

      this.host?.InvalidateGeometry("blockingVolume");
      FireEventWithData("blocking-volume-changed", "blockingVolume");
    }

    /// <summary>
    /// Same pattern for vegetation; no updater in Init calls it.
    /// </summary>
    internal void FireEventVegetationChanged()
    {
      if (Disabled)
      {
        return;
      }

      this.host?.InvalidateGeometry("vegetation");
      FireEventWithData("vegetation-changed", "vegetation");
    }

    /// <summary>
    /// Use when terrain, blocking volumes or vegetation was changed
    /// </summary>
    public void FireEventAllChanged()
    {
      if (Disabled)
      {
        return;
      }

      // Invalidates every geometry tag, then sends the three change events in a single API-context
      // callback.
      this.host?.InvalidateGeometry();
      _apiContextAccessor.ExecuteInApiContext((iuiApp) =>
      {
        this.browser?.ExecuteJavascript("revitWindMLEventManager.fireEventWithData(\"terrain-changed\", \"terrain\");");
        this.browser?.ExecuteJavascript("revitWindMLEventManager.fireEventWithData(\"blocking-volume-changed\", \"blockingVolume\");");
        this.browser?.ExecuteJavascript("revitWindMLEventManager.fireEventWithData(\"vegetation-changed\", \"vegetation\");");
      });
    }

    /// <summary>
    /// Called when for when the microApp panel is reloaded
    /// </summary>
    internal void FireEventAllChangedAndResetAreaPosition()
    {
      if (Disabled)
      {
        return;
      }

      this.host?.InvalidateGeometry();
      _apiContextAccessor.ExecuteInApiContext((iuiApp) =>
      {
        // The circle is reset before the scripts run, so the final circle-changed event reports
        // the new position.
        this.host?.ResetAnalysisCirclePosition();
        
        this.browser?.ExecuteJavascript("revitWindMLEventManager.fireEventWithData(\"terrain-changed\", \"terrain\");");
        this.browser?.ExecuteJavascript("revitWindMLEventManager.fireEventWithData(\"blocking-volume-changed\", \"blockingVolume\");");
        this.browser?.ExecuteJavascript("revitWindMLEventManager.fireEventWithData(\"vegetation-changed\", \"vegetation\");");
        this.browser?.ExecuteJavascript("revitWindMLEventManager.fireEventCircleChanged();");
      });
    }

    /// <summary>
    /// Dtor.
    /// </summary>
    public void Destroy()
    {
      // Disable must come before document is set to null, because it reads NativeDocument to clear
      // graphics.
      Disable();
      this.updaters.Clear();
      this.document = null;
      this.host = null;
    }

    /// <summary>
    /// Remove the updaters from registry, but keep reference, this function can be used to ignore events.
    /// </summary>
    public void RemoveUpdaters()
    {
      try
      {
        // If any unregistration throws, the list is not cleared and the warning is posted instead.
        foreach (MLFormaWindAnalysisUpdater updater in this.updaters)
        {
          UpdaterRegistry.UnregisterUpdaterInternal(updater.GetUpdaterId(), NativeDocument);
        }

        this.updaters.Clear();
      }
      catch (Exception e)
      {
        Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("Failed to unregister updaters " + e.Message);
      }
    }

    /// <summary>
    /// Show the controls.
    /// </summary>
    public void ShowControls()
    {
      // Only collapsed panels are shown; without a panel, or if it is already visible, nothing
      // changes.
      if (this.browserPanel != null && this.browserPanel.Visibility == Visibility.Collapsed)
      {
        this.browserPanel.Visibility = Visibility.Visible;
      }
    }

    /// <summary>
    /// Start Editor from the button.
    /// </summary>
    internal void StartEditor()
    {
      if (document == null)
      {
        return;
      }

      if (!document.IsValidObject)
      {
        return;
      }

      // Proceeds only for a live document.
      FormaUIMLManager.StartEditor();
    }

    public void FireEventCircleChanged()
    {
      if (this.host != null)
      {
        // Only the position of the tuple is used; without a host nothing is fired.
        var (position, _, _) = this.host.GetDocumentData();
        this.FireEventCircleChanged(position.X, position.Y);
      }
    }

    public (Autodesk.Revit.DB.XYZ, double, bool) GetDocumentData()
    {
      return this.host.GetDocumentData();
    }

    /// <summary>
    /// Initialize the controls for MicroApp, browserPanel and its children.
    /// </summary>
    public void InitControls(Grid parent)
    {
      // Returns early when the panel already exists, so repeated calls add no second browser.
      if (this.browserPanel != null)
      {
        return;
      }

      // Starts collapsed; ShowControls makes it visible.
      this.browserPanel = new Grid()
      {
        HorizontalAlignment = HorizontalAlignment.Stretch,
        VerticalAlignment = VerticalAlignment.Stretch,
        // Hide Browser by default
        Visibility = Visibility.Collapsed
      };

  
      // The journaling id makes the name unique, e.g. id 3 gives "FormaWindML3".
      this.browser = new WebBrowserControl()
      {
        Name = $"FormaWindML{GetJournalingId()}",
      };

      // The browser is given this connection and the address from the constructor before it is
      // added to the tree.
      FormaMicroAppInitializeHelper.InitializeMicroApp(this, this.browser, this.address);

      this.browserPanel.RowDefinitions.Add(new RowDefinition());

      Grid.SetRow(browser, 0);


      this.browserPanel.Children.Add(this.browser);

      // The panel is attached to the caller's grid; RemoveControls detaches it.
      parent.Children.Add(this.browserPanel);
    }

    /// <summary>
    /// Hide the controls.
    /// </summary>
    public void HideControls(Grid parent)
    {
      this.browserPanel.Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// Fire designScenario changed event through JS directly.
    /// </summary>
    public void FireScenarioChangedEvent()
    {
      // The host is told about the scenario first, then all geometry is invalidated and
      // re-announced.
      this.host.FireScenarioChangedEvent();

      this.FireEventAllChanged();
    }

    /// <summary>
    /// Request temporary graphics on the active document from editor.
    /// </summary>
    public XYZ RequestTemporaryGraphics(TerrainDataFromDocumentInCircle terrainDataProvider,
                                        XYZ pointerLineStart, XYZ pointerLineEnd)
    {
      // Earlier editor graphics in the same slot are removed before new ones are drawn.
      DirectContext3DViewer.ClearData(NativeDocument, GRAPHICS_FROM_EDITOR_ID);
      var surfaceBottomCenter = this.host.SetWaitingGraphicsOnMain(terrainDataProvider, false,
          XYZ.Zero, pointerLineStart, pointerLineEnd, /*already validated*/ GRAPHICS_FROM_EDITOR_ID);

      // Call native events only after the above to not analyse the temporary graphics.
      JC.JournalWriter.WriteAsyncEvent($"FormaWindMLRequestTemp{GetJournalingId()}",
          () => { });
      // Returns the surface bottom center computed by the host.
      return surfaceBottomCenter;
    }

    /// <summary>
    /// Clear temporary graphics on the document from editor.
    /// </summary>
    public void ClearTemporaryGraphics(Document document)
    {
      // Clears only the editor slot, on the document passed in rather than the connection's own.
      DirectContext3DViewer.ClearData(document, GRAPHICS_FROM_EDITOR_ID);
      JC.JournalWriter.WriteAsyncEvent($"FormaWindMLClearTemp{GetJournalingId()}",
          () => { });
    }

    /// <summary>
    /// Remove the controls.
    /// </summary>
    public void RemoveControls(Grid parent)
    {
      // Setting browserPanel to null lets a later InitControls build a new panel.
      this.browserPanel.Visibility = Visibility.Collapsed;
      parent.Children.Remove(this.browserPanel);
      this.browserPanel = null;
    }

    /// <summary>
    /// Clear all the results in the document
    /// </summary>
    public void ClearResults()
    {
      if (this.document == null)
      {
        return;
      }

      if (!document.IsValidObject)
      {
        return;
      }

      // Clears with Int32.MaxValue, the same call Disable uses, then records a journal event named
      // with this connection's id.
      DirectContext3DViewer.ClearData(NativeDocument, Int32.MaxValue);
      JC.JournalWriter.WriteAsyncEvent($"FormaWindMLClear{GetJournalingId()}",
          () => { });
    }

    public void ReloadIfNeeded()
    {

      // No-op until SetupMicroAppHosts has created the handler.
      this.refreshHandler?.TryReloadIfNeeded();

    }
    /// <summary>
    /// Needs the browser from InitControls, since every host is attached to it; host,
    /// ManagementHost, errorHandler, metadata and refreshHandler are all assigned here.
    /// </summary>
    public void SetupMicroAppHosts()
    {
      UIApplication uiApp = NativeUIApplication;

      // Standard Host
      Autodesk.Revit.WebUI.Oui.OuiStandardHost.SetupStandardHost(this.browser, null, true);

      // Settings Host
      //OuiSettingsHostObject is placed in the WebUI library and doesn't depend on the addin context 
      //in contrast to SettingsHost which cannot go into WebUI and needs to be in the addin
      Autodesk.Revit.WebUI.Oui.ScenarioMicroApps.SettingsHost.SetupSettingsHost(uiApp, browser, onlyCloud:true);

      // Host for connection and passing data to JS
      this.host = MLFormaWindAnalysisPanelHost.SetupMLFormaWindAnalysisPanelHost(this, browser);

      // Microapp Management Host
      ManagementHost = MicroAppManagementHost.SetupMicroAppManagementHost(
          uiApp,
          NativeDocument,
          browser,
          microappUrl,
          new[] { "MicroAppManagementHostV1",
                                "AnalysisAreaHostV1",
                                "AnalysisResultsHostV1",
                                "AnalysisSceneObjectsHostV1",
                                "SettingsHostV1",
                                "StandardHost",
                                "ScenarioReferenceHostV1"},
          onlyCloud: true);


      //Microapp error handler
      this.errorHandler = new FormaMicroAppErrorHandler(uiApp,
                              browser,
                              () =>
                              {
                                // The first error callback points the browser back at the start
                                // address; the second hides the panel.
                                this.browser.Address = this.address;
                              },
                              () =>
                              {
                                MLFormaWindAnalysisPanel.Hide(uiApp);
                              });


      // Metadata from Forma (will not exist for cloudModels)
      this.metadata = new FormaMicroAppMetadata(this.metadataAddressBase).Get();

      // Check whether to refresh. Fallback (on error) is to reload webpanel (alt behaviour)
      this.refreshHandler = new RAB.FormaMicroAppRefreshHandler(
                                      NativeApiContextAccessor,
                                      browser,
                                      this.address,
                                      this.metadata.Update,
                                      () => MLFormaWindAnalysisPanel.Visible(uiApp),
                                      ClearResults,
                                      ClearResults);
    }
    #endregion IMicroAppConnection

    /// <summary>
    /// Updater that notifies the connection about document changes.
    /// </summary>
    private class MLFormaWindAnalysisUpdater : IUpdater
    {
      /// <summary>
      /// A new Guid per instance, so each Init produces new updater ids.
      /// </summary>
      private UpdaterId updaterId;
      private UpdaterTypes updaterType;
      private MLFormaWindAnalysisPerDocConnection connection;

      /// <summary>
      /// Does nothing with no connection or while the connection is disabled; otherwise dispatches
      /// on the updater type, and None matches no branch.
      /// </summary>
      public void Execute(UpdaterData data)
      {
        if (connection == null)
        {
          return;
        }

        if (connection.Disabled)
        {
          return;
        }

        if (updaterType == UpdaterTypes.Terrain)
        {
          connection.FireEventTerrainChanged();
          return;
        }

        if (updaterType == UpdaterTypes.Blocking)
        {
          connection.FireEventBlockingVolumeChanged();
          return;
        }

        if (updaterType == UpdaterTypes.DesignOptions)
        {
          // Design-option and coordination-model changes can affect every geometry type, so all
          // events are fired.
          connection.FireEventAllChanged();
          return;
        }

        if (updaterType == UpdaterTypes.CoordinationModel)
        {
          connection.FireEventAllChanged();
        }
      }

      public string GetAdditionalInformation()
      {
        return "Forma Analysis updater";
      }

      public string GetUpdaterName()
      {
        // For example "Forma Analysis updater for Terrain".
        return $"Forma Analysis updater for {updaterType}";
      }

      public ChangePriority GetChangePriority()
      {
        // Registered with the Views change priority.
        return ChangePriority.Views;
      }

      public UpdaterId GetUpdaterId()
      {
        return updaterId;
      }

      internal MLFormaWindAnalysisUpdater(AddInId id, MLFormaWindAnalysisPerDocConnection connection, UpdaterTypes updaterType)
      {
        this.connection = connection;
        // Pairs the add-in id with a fresh Guid, so updaters never share an id.
        this.updaterId = new UpdaterId(id, Guid.NewGuid());
        this.updaterType = updaterType;
      }

      internal enum UpdaterTypes
      {
        /// <summary>
        /// None is the default value and is never passed by Init.
        /// </summary>
        None = 0,
        Terrain = 1,
        Blocking = 2,
        DesignOptions = 3,
        CoordinationModel = 4,
      }
    }
  }
}
