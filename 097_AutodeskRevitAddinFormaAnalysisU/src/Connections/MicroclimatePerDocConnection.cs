/*
 * Links one Revit document to a browser-hosted microclimate panel and keeps that panel in step
 * with model edits. The constructor resolves the panel address, and Init registers four document
 * updaters inside the API context. Each updater's Execute routes to a Fire method, which
 * invalidates the panel host's cached geometry and then runs event scripts in the browser through
 * ExecuteInApiContext. InitControls creates the browser that SetupMicroAppHosts then wires to its
 * hosts, so InitControls must run first. A shared disabled flag gates every Fire path, and the
 * blocking-geometry cache is shared between update callbacks and UI reads.
 */
using Autodesk.Revit.Addin.FormaAnalysisUI.Core;
using Autodesk.Revit.Addin.FormaAnalysisUI.Geometry;
using Autodesk.Revit.Addin.FormaAnalysisUI.Hosts;
using Autodesk.Revit.DB;
using Grid = System.Windows.Controls.Grid;
using Autodesk.Revit.WebUI.MicroAppManagement;
using Autodesk.Revit.WebUI.Oui.FormaMicroAppRefreshHandler;
using Autodesk.Revit.WebUI.Oui.OuiMetadata;
using Autodesk.Revit.WebUI.Oui.ScenarioMicroApps;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Connections
{
    using AddInJournalClient;
    using Autodesk.FCC.Abstractions;
    using Autodesk.FCC.RevitAdapter;
    using Autodesk.Revit.ApplicationServices;
    using Autodesk.Revit.WebUI.Oui;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using UI;
    using UIApplication = Autodesk.Revit.UI.UIApplication;
    using IUpdater = Autodesk.Revit.DB.IUpdater;

    /// <summary>
    /// One instance serves one document; its browser, panel host and updaters belong to that
    /// document alone.
    /// </summary>
    class MicroclimatePerDocConnection : IFormaMicroApp, IMicroclimateConnection
    {
        /// <summary>
        /// Passed to SetupMicroAppManagementHost as the app key for this panel.
        /// </summary>
        private static readonly string microappUrl = "microclimate";

        private IDocument document = null;

        private WebBrowserControl browser = null;

        private MicroclimatePanelHost host = null;

        private Grid browserPanel = null;

        /// <summary>
        /// Shared by all instances and advanced with Interlocked.Increment in the constructor, so
        /// the first connection with a valid document gets 1, the next gets 2, and so on.
        /// </summary>
        private static uint journalingIDSource = 0;

        /// <summary>
        /// Kept as an int rather than a bool so Interlocked.Exchange can set it; 1 means disabled,
        /// 0 means enabled.
        /// </summary>
        private int disabled = 0;

        private double ProjectNorthToTrueNorthAngle = 0;

        /// <summary>
        /// Stays false until the angle is first read, so the first comparison in
        /// EvaluateIfTrueNorthChangedAndFire always counts as a change.
        /// </summary>
        private bool HasValidTrueNorthData = false;

        FormaMicroAppErrorHandler errorHandler;

        OuiMetadata metadata;

        FormaMicroAppRefreshHandler refreshHandler;

        MicroAppManagementHost ManagementHost;

        /// <summary>
        /// Remains 0 when the constructor returns early on a null or invalid document.
        /// </summary>
        uint journalingID = 0;

        private readonly IUIApplication _iUIApp;
        private readonly IApiContextAccessor _apiContextAccessor;
        private readonly AddInId _addInId;

        /// <summary>
        /// Null when document was never set, was set to a non-adapter type, or was cleared by
        /// Destroy.
        /// </summary>
        private Document NativeDocument => (document as DocumentAdapter)?.NativeDocument;

        private UIApplication NativeUIApplication => (_iUIApp as UIApplicationAdapter)?.NativeUIApplication;

        internal UIApplication GetUIApplication() => NativeUIApplication;

        private UserInterfaceUtility.Framework.ApiContextAccessor NativeApiContextAccessor => (_apiContextAccessor as RevitApiContextAccessor)?.NativeApiContextAccessor;

        /// <summary>
        /// Access with Interlocked if you can.
        /// </summary>
        internal uint GetJournalingId() { return journalingID; }

        /// <summary>
        /// Records the baseline angle that later true-north checks compare against; Init calls it
        /// inside the API context before registering updaters.
        /// </summary>
        private void UpdateInternalTrueNorth()
        {
            ProjectNorthToTrueNorthAngle = NativeDocument.ActiveProjectLocation.GetProjectPosition(XYZ.Zero).Angle;
            HasValidTrueNorthData = true;
        }

        public void EvaluateIfTrueNorthChangedAndFire(Document document, bool alreadyFiredChangeAll)
        {
            // A closed or invalid document is skipped without touching the stored baseline.
            if (document is null || !document.IsValidObject)
                return;
            var newNorth = document.ActiveProjectLocation.GetProjectPosition(XYZ.Zero).Angle;
            // Example: stored 0.5 and new 0.5 with valid data gives no change; stored 0.5 and new
            // 0.8 gives a change; any value counts as a change while no baseline exists.
            bool isSignificantChange = !AnalysisUtils.AlmostEqual(newNorth, ProjectNorthToTrueNorthAngle) || !HasValidTrueNorthData;
            // The baseline is updated even when nothing fires, so a caller that already sent a
            // full refresh does not trigger a duplicate one on the next check.
            ProjectNorthToTrueNorthAngle = newNorth;
            HasValidTrueNorthData = true;
            if (isSignificantChange && !alreadyFiredChangeAll)
            {
                FireEventAllChanged();
            }
        }

        // True if disabled at this point in time.
        public bool Disabled => disabled == 1;

        /// <summary>
        /// Sets the flag before clearing graphics, so a Fire call that arrives meanwhile returns
        /// early. The ClearData id matches the one ClearResults uses.
        /// </summary>
        public void Disable()
        {
            Interlocked.Exchange(ref disabled, 1);
            DirectContext3DViewer.ClearData(NativeDocument, int.MaxValue);
        }

        public void Enable()
        {
            // The flag must be cleared first, because FireEventAllChangedAndResetAreaPosition
            // returns immediately while Disabled is true.
            Interlocked.Exchange(ref disabled, 0);
            FireEventAllChangedAndResetAreaPosition();
        }

        /// <summary>
        /// Init fills this list and RemoveUpdaters empties it after unregistering each entry.
        /// </summary>
        List<MicroclimateUpdater> updaters = new List<MicroclimateUpdater>();

        /// <summary>
        /// If the document is null or invalid, the constructor returns with defaults: document
        /// null, journalingID 0 and an empty address. Init, ClearResults and StartEditor then do
        /// nothing.
        /// </summary>
        internal MicroclimatePerDocConnection(IDocument revitDocument, IUIApplication iUIApp, IApiContextAccessor apiContextAccessor, AddInId addInId)
        {
            if (revitDocument is null)
                return;

            if (!revitDocument.IsValidObject)
                return;

            _iUIApp = iUIApp;
            _apiContextAccessor = apiContextAccessor;
            _addInId = addInId;

            journalingID = Interlocked.Increment(ref journalingIDSource);
            document = revitDocument;
            var ouiUriBuilder = new MicroclimatePanelUriBuilder();
            // Blocks the constructor until the asynchronous address lookup completes.
            // ConfigureAwait(false) lets the continuation run without the caller's synchronization
            // context.
            var (cloudConfigAddress, metadataAddressBase) = ouiUriBuilder.GetCloudConfiguredUriAsync(NativeUIApplication.Application).ConfigureAwait(false).GetAwaiter().GetResult();
            address = cloudConfigAddress;
            this.metadataAddressBase = metadataAddressBase;
            // A null cloud address falls back to the locally built URI; metadataAddressBase keeps
            // whatever the lookup returned.
            if (address == null)
                address = ouiUriBuilder.GetUri(NativeUIApplication.Application);
        }

        private string address = string.Empty;
        private string metadataAddressBase = string.Empty;

        public Document GetDocument()
        {
            return NativeDocument;
        }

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

        // Simple, cached blocking geometry so geometry updates and edit-mode conversions use the same data.
        // volatile keeps background updates (e.g. from FireEventBlockingVolumeChanged) and UI thread reads coherent.
        private volatile BlockingGeometryLines2D blockingGeometryLines = null;

        internal BlockingGeometryLines2D GetBlockingGeometryLines()
        {
            return blockingGeometryLines;
        }

        /// <summary>
        /// Replaces the whole reference, so a reader sees either the old object or the new one,
        /// never a mix of the two.
        /// </summary>
        internal void SetBlockingGeometryLines(BlockingGeometryLines2D lines)
        {
            blockingGeometryLines = lines;
        }

        /// <summary>
        /// Forwards the area center to the panel host. Associated host is owned privately by this connection.
        /// </summary>
        public void SetAreaCenter(XYZ centerInMeters)
        {
            // host is set only by SetupMicroAppHosts, so calling this earlier dereferences null.
            host.SetAreaCenter(centerInMeters);
        }

        /// <summary>
        /// The document checks run twice: once before scheduling, and again inside the callback
        /// because Destroy may clear document before the callback runs.
        /// </summary>
        public void Init()
        {
            if (document is null)
                return;

            if (!document.IsValidObject)
                return;

            _apiContextAccessor.ExecuteInApiContext((IUIApplication iuiApp) =>
            {

                if (document is null)
                    return;

                if (!document.IsValidObject)
                    return;

                UpdateInternalTrueNorth();

                // Unregisters any updaters left from an earlier Init, so repeated calls do not
                // stack duplicate registrations.
                RemoveUpdaters();

                {
                    // Terrain updater: changes to terrain-category elements fire only the terrain
                    // event.
                    MicroclimateUpdater updater = new MicroclimateUpdater(_addInId, this, MicroclimateUpdater.UpdaterTypes.Terrain);
                    UpdaterRegistry.RegisterUpdater(updater, NativeDocument, true);

                    ChangeType rvtChangeTypeElementDeletion = Element.GetChangeTypeElementDeletion();
                    ChangeType rvtChangeTypeElementCreation = Element.GetChangeTypeElementAddition();
                    ChangeType rvtChangeTypeElementAdditionDeletion = ChangeType.ConcatenateChangeTypes(rvtChangeTypeElementDeletion, rvtChangeTypeElementCreation);
                    // Joins any-change with addition and deletion, so created and deleted elements
                    // also trigger the updater, not just modified ones.
                    ChangeType rvtChangeTypeAny = ChangeType.ConcatenateChangeTypes(Element.GetChangeTypeAny(), rvtChangeTypeElementAdditionDeletion);
                    ElementMulticategoryFilter rvtFilter = new ElementMulticategoryFilter(Utils.GetTerrainCategories());
                    UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), NativeDocument, rvtFilter, rvtChangeTypeAny);
                    updaters.Add(updater);
                }

                {
                    // Blocking updater: changes to building-category elements fire only the
                    // blocking-volume event.
                    MicroclimateUpdater updater = new MicroclimateUpdater(_addInId, this, MicroclimateUpdater.UpdaterTypes.Blocking);
                    UpdaterRegistry.RegisterUpdater(updater, NativeDocument, true);

                    ChangeType rvtChangeTypeElementDeletion = Element.GetChangeTypeElementDeletion();
                    ChangeType rvtChangeTypeElementCreation = Element.GetChangeTypeElementAddition();
                    ChangeType rvtChangeTypeElementAdditionDeletion = ChangeType.ConcatenateChangeTypes(rvtChangeTypeElementDeletion, rvtChangeTypeElementCreation);
                    ChangeType rvtChangeTypeAny = ChangeType.ConcatenateChangeTypes(Element.GetChangeTypeAny(), rvtChangeTypeElementAdditionDeletion);
                    ElementMulticategoryFilter rvtFilter = new ElementMulticategoryFilter(Utils.GetBuildingCategories());
                    UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), NativeDocument, rvtFilter, rvtChangeTypeAny);
                    updaters.Add(updater);
                }

                {
                    // Design options can swap which geometry is visible, so this updater triggers
                    // a full refresh.
                    MicroclimateUpdater updater = new MicroclimateUpdater(_addInId, this, MicroclimateUpdater.UpdaterTypes.DesignOptions);
                    UpdaterRegistry.RegisterUpdater(updater, NativeDocument, true);

                    ChangeType rvtChangeTypeElementDeletion = Element.GetChangeTypeElementDeletion();
                    ChangeType rvtChangeTypeElementCreation = Element.GetChangeTypeElementAddition();
                    ChangeType rvtChangeTypeElementAdditionDeletion = ChangeType.ConcatenateChangeTypes(rvtChangeTypeElementDeletion, rvtChangeTypeElementCreation);
                    ChangeType rvtChangeTypeAny = ChangeType.ConcatenateChangeTypes(Element.GetChangeTypeAny(), rvtChangeTypeElementAdditionDeletion);
                    ElementClassFilter rvtFilter = new ElementClassFilter(typeof(DesignOption));
                    UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), NativeDocument, rvtFilter, rvtChangeTypeAny);
                    updaters.Add(updater);
                }

                {
                    // Coordination-model changes also trigger a full refresh through
                    // FireEventAllChanged.
                    MicroclimateUpdater updater = new MicroclimateUpdater(_addInId, this, MicroclimateUpdater.UpdaterTypes.CoordinationModel);
                    UpdaterRegistry.RegisterUpdater(updater, NativeDocument, true);

                    ChangeType rvtChangeTypeElementDeletion = Element.GetChangeTypeElementDeletion();
                    ChangeType rvtChangeTypeElementCreation = Element.GetChangeTypeElementAddition();
                    ChangeType rvtChangeTypeElementAdditionDeletion = ChangeType.ConcatenateChangeTypes(rvtChangeTypeElementDeletion, rvtChangeTypeElementCreation);
                    ChangeType rvtChangeTypeAny = ChangeType.ConcatenateChangeTypes(Element.GetChangeTypeAny(), rvtChangeTypeElementAdditionDeletion);
                    ElementCategoryFilter rvtFilter = new ElementCategoryFilter(Autodesk.Revit.DB.BuiltInCategory.OST_Coordination_Model);
                    UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), NativeDocument, rvtFilter, rvtChangeTypeAny);
                    updaters.Add(updater);
                }
            });
        }

        bool cachedState = false;
        /// <summary>
        /// Notifies only when the computed state flips. cachedState starts false, so a first result
        /// of false sends nothing, while a first result of true sends one disable event.
        /// </summary>
        public void CalculateStatus()
        {
            bool newState = Utilities.ShouldDisableMicroApp(NativeDocument);
            if (cachedState == newState)
                return;
            cachedState = newState;
            // Before SetupMicroAppHosts, ManagementHost is null and the notification is skipped,
            // but cachedState has already been updated, so that flip is not re-sent later.
            ManagementHost?.FireDisablePanelEvent(newState);
        }

        /// <summary>
        /// The browser call is queued into the API context; the document is rechecked there because
        /// it may have been destroyed by the time the callback runs.
        /// </summary>
        internal void FireEventCircleChanged(double x, double y)
        {
            if (Disabled)
                return;
            void fireCircleChangedInBrowser(IUIApplication iuiApp)
            {
                if (document is null || !document.IsValidObject)
                    return;
                browser?.ExecuteJavascript("revitMicroclimateEventManager.fireEventCircleChanged();");
            }
            _apiContextAccessor.ExecuteInApiContext(fireCircleChangedInBrowser);
        }

        /// <summary>
        /// name and dataTag are placed inside double-quoted JavaScript string literals. Every
        /// caller in this class passes fixed constants.
        /// </summary>
        private void FireEventWithData(string name, string dataTag)
        {
            if (Disabled)
                return;
            void fireWithDataInBrowser(IUIApplication iuiApp)
            {
                browser?.ExecuteJavascript($"revitMicroclimateEventManager.fireEventWithData(\"{name}\", \"{dataTag}\");");
            }
            _apiContextAccessor.ExecuteInApiContext(fireWithDataInBrowser);
        }

        private void FireEventWithString(string name, string stringData)
        {
            if (Disabled)
                return;
            void fireWithStringInBrowser(IUIApplication iuiApp)
            {
                browser?.ExecuteJavascript($"revitMicroclimateEventManager.fireEventWithString(\"{name}\", \"{stringData}\");");
            }
            _apiContextAccessor.ExecuteInApiContext(fireWithStringInBrowser);
        }

        /// <summary>
        /// Each single-kind event first invalidates the host cache under a key, then tells the
        /// browser with the same tag, so a browser refetch does not read stale geometry.
        /// </summary>
        internal void FireEventTerrainChanged()
        {
            if (Disabled)
                return;
            host?.InvalidateGeometry("terrain");
            FireEventWithData("terrain-changed", "terrain");
        }
        internal void FireEventBlockingVolumeChanged()
        {
            if (Disabled)
                return;
            host?.InvalidateGeometry("blockingVolume");
            FireEventWithData("blocking-volume-changed", "blockingVolume");
        }

        internal void FireEventVegetationChanged()
        {
            if (Disabled)
                return;
            host?.InvalidateGeometry("vegetation");
            FireEventWithData("vegetation-changed", "vegetation");
        }

        /// <summary>
        /// Invalidates host geometry data and fires browser events for terrain, blocking volume, and vegetation.
        /// Coordination-model updates route through this method too.
        /// </summary>
        public void FireEventAllChanged()
        {
            // The three scripts run in order within one API-context callback, rather than being
            // queued as three separate callbacks.
            if (Disabled)
                return;

            host?.InvalidateGeometry();

            void fireAllChangedInBrowser(IUIApplication iuiApp)
            {
                browser?.ExecuteJavascript("revitMicroclimateEventManager.fireEventWithData(\"terrain-changed\", \"terrain\");");
                browser?.ExecuteJavascript("revitMicroclimateEventManager.fireEventWithData(\"blocking-volume-changed\", \"blockingVolume\");");
                browser?.ExecuteJavascript("revitMicroclimateEventManager.fireEventWithData(\"vegetation-changed\", \"vegetation\");");
            }

            _apiContextAccessor.ExecuteInApiContext(fireAllChangedInBrowser);
        }

        internal void FireEventAllChangedAndResetAreaPosition()
        {
            if (Disabled)
                return;

            // Invalidation happens before scheduling, so the browser's refetch after these events
            // sees fresh data.
            host?.InvalidateGeometry();

            void fireAllChangedAndResetInBrowser(IUIApplication iuiApp)
            {
                // The circle is reset before the circle-changed event fires, so that event
                // reflects the new position.
                host?.ResetAnalysisCirclePosition();
                browser?.ExecuteJavascript("revitMicroclimateEventManager.fireEventWithData(\"terrain-changed\", \"terrain\");");
                browser?.ExecuteJavascript("revitMicroclimateEventManager.fireEventWithData(\"blocking-volume-changed\", \"blockingVolume\");");
                browser?.ExecuteJavascript("revitMicroclimateEventManager.fireEventWithData(\"vegetation-changed\", \"vegetation\");");
                browser?.ExecuteJavascript("revitMicroclimateEventManager.fireEventCircleChanged();");
            }

            _apiContextAccessor.ExecuteInApiContext(fireAllChangedAndResetInBrowser);
        }

        /// <summary>
        /// Disable runs while document is still set, because its ClearData call needs
        /// NativeDocument. After this, every Fire path returns early.
        /// </summary>
        public void Destroy()
        {
            Disable();
            updaters.Clear();
            document = null;
            host = null;
        }

        /// <summary>
        /// If unregistering throws, the loop stops, the list is left as it was, and only a debug
        /// warning is posted.
        /// </summary>
        public void RemoveUpdaters()
        {
            try
            {
                foreach (MicroclimateUpdater updater in updaters)
                {
                    UpdaterRegistry.UnregisterUpdaterInternal(updater.GetUpdaterId(), NativeDocument);
                }
                updaters.Clear();
            }
            catch (Exception e)
            {
                Application.PostInHouseDbgWarn("Failed to unregister updaters " + e.Message, "Jordan Sample", "12/16/2025");
            }
        }

        /// <summary>
        /// Only Hidden is changed to Visible; any other visibility value is left as it is.
        /// </summary>
        public void ShowControls()
        {
            if (browserPanel != null && browserPanel.Visibility == Visibility.Hidden)
                browserPanel.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Starts the editor.
        /// </summary>
        internal void StartEditor()
        {
            // Skips starting the editor when the connection has no live document.
            if (document is null)
                return;

            if (!document.IsValidObject)
                return;

            Autodesk.Revit.UI.FormaUIMLManager.StartEditor();
        }

        /// <summary>
        /// Reads the circle center from the host and forwards its X and Y; does nothing before
        /// SetupMicroAppHosts.
        /// </summary>
        public void FireEventCircleChanged()
        {
            if (host != null)
            {
                (XYZ, double, bool) tuple = host.GetDocumentData();
                FireEventCircleChanged(tuple.Item1.X, tuple.Item1.Y);
            }
        }

        /// <summary>
        /// Returns the host's tuple unchanged; expects host to be set.
        /// </summary>
        public (XYZ, double, bool) GetDocumentData()
        {
            return host.GetDocumentData();
        }

        /// <summary>
        /// Does nothing while a panel already exists. After RemoveControls sets browserPanel to
        /// null, a later call builds a new one.
        /// </summary>
        public void InitControls(Grid parent)
        {
            if (browserPanel != null) return;

            browserPanel = new Grid();
            browserPanel.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            browserPanel.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            // The panel starts hidden and becomes visible only through ShowControls.
            browserPanel.Visibility = System.Windows.Visibility.Hidden;

            // initialize browser control
            browser = new WebBrowserControl();
            // The journaling id keeps browser names distinct across documents, for example
            // FormaMicroclimate1 and FormaMicroclimate2.
            browser.Name = $"FormaMicroclimate{GetJournalingId()}";

            // Hands the resolved address, either cloud or fallback, to the shared micro-app
            // initializer together with this connection and its browser.
            FormaMicroAppInitializeHelper.InitializeMicroApp(this, browser, address);

            browserPanel.RowDefinitions.Add(new RowDefinition());
            Grid.SetRow(browser, 0);
            browserPanel.Children.Add(browser);
            parent.Children.Add(browserPanel);
        }

        /// <summary>
        /// parent is unused; this expects browserPanel to exist from InitControls.
        /// </summary>
        public void HideControls(Grid parent)
        {
            browserPanel.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// The host handles the scenario change first, then a full refresh invalidates geometry and
        /// notifies the browser.
        /// </summary>
        public void FireScenarioChangedEvent()
        {
            host.FireScenarioChangedEvent();
            FireEventAllChanged();
        }

        /// <summary>
        /// Graphics id for the editor's temporary display; clearing it leaves graphics stored under
        /// other ids in place.
        /// </summary>
        private static readonly int GRAPHICS_FROM_EDITOR_ID = 2;
        /// <summary>
        /// Called from Javascript when a temporary influence area and corresponding date & time need to be displayed.
        /// </summary>
        /// <param name="terrainDataProvider">Provider of the terrain data in the analysis circle</param>
        /// <param name="pointerLineStart">3D graphical indicator to be displayed. Its orientation but not its position will be used</param>
        /// <param name="pointerLineEnd">3D graphical indicator to be displayed. Its orientation but not its position will be used</param>
        /// <returns></returns>
        public XYZ RequestTemporaryGraphics(TerrainDataFromDocumentInCircle terrainDataProvider, XYZ pointerLineStart, XYZ pointerLineEnd)
        {
            // Earlier temporary graphics are cleared first, so only the latest request is shown.
            DirectContext3DViewer.ClearData(NativeDocument, GRAPHICS_FROM_EDITOR_ID);
            XYZ direction = host.SetWaitingGraphicsOnMain(terrainDataProvider, false,
                XYZ.Zero, pointerLineStart, pointerLineEnd, GRAPHICS_FROM_EDITOR_ID);
            // Records the request in the journal under a per-connection name; the callback is
            // empty.
            JournalWriter.WriteAsyncEvent($"FormaMicroclimateRequestTemp{GetJournalingId()}",
                () => { });
            return direction;
        }

        /// <summary>
        /// Clears the temporary graphics displayed for the editor.
        /// </summary>
        /// <param name="document">internal Revit document</param>
        public void ClearTemporaryGraphics(Document document)
        {
            DirectContext3DViewer.ClearData(document, GRAPHICS_FROM_EDITOR_ID);
            JournalWriter.WriteAsyncEvent($"FormaMicroclimateClearTemp{GetJournalingId()}", () => { });
        }

        /// <summary>
        /// Hides the panel, detaches it from parent and drops the reference, so InitControls can
        /// rebuild it later. The browser field keeps its control.
        /// </summary>
        public void RemoveControls(Grid parent)
        {
            browserPanel.Visibility = Visibility.Hidden;
            parent.Children.Remove(browserPanel);
            browserPanel = null;
        }

        public void ClearResults()
        {
            if (document is null)
                return;

            if (!document.IsValidObject)
                return;

            // Clears graphics with the same id that Disable uses. SetupMicroAppHosts also passes
            // this method twice as a refresh-handler callback.
            DirectContext3DViewer.ClearData(NativeDocument, int.MaxValue);
            JournalWriter.WriteAsyncEvent($"FormaMicroclimateClear{GetJournalingId()}",
                () => { });
        }

        public void ReloadIfNeeded()
        {
            refreshHandler?.TryReloadIfNeeded();
        }

        /// <summary>
        /// Requires the browser created by InitControls. It sets host, ManagementHost,
        /// errorHandler, metadata and refreshHandler, and every later call that uses one of these
        /// relies on this having run.
        /// </summary>
        public void SetupMicroAppHosts()
        {
            UIApplication uiApp = NativeUIApplication;
            OuiStandardHost.SetupStandardHost(browser, null, true);
            SettingsHost.SetupSettingsHost(uiApp, browser, true, false);
            host = MicroclimatePanelHost.SetupMicroclimatePanelHost(this, browser);

            // The string list names the host interfaces registered with the management host for
            // this browser.
            ManagementHost = MicroAppManagementHost
                .SetupMicroAppManagementHost(uiApp, NativeDocument, browser,
                    microappUrl,
                    [
                        "MicroAppManagementHostV1",
                        "AnalysisAreaHostV1",
                        "AnalysisResultsHostV1",
                        "AnalysisSceneObjectsHostV1",
                        "SettingsHostV1",
                        "StandardHost",
                        "ScenarioReferenceHostV1"
                    ], true);
            // The error handler gets two callbacks: one reloads the browser at the resolved
            // address, the other hides the panel.
            errorHandler = new FormaMicroAppErrorHandler(uiApp,
                browser,
                () => browser.Address = address,
                () => MicroclimatePanel.Hide(uiApp));
            // Metadata is fetched with a synchronous Get from the base returned by the
            // constructor's lookup.
            metadata = new FormaMicroAppMetadata(metadataAddressBase).Get();
            // The refresh handler reloads the same address, checks panel visibility through its
            // callback, and uses ClearResults for both of its clearing callbacks.
            refreshHandler = new FormaMicroAppRefreshHandler(NativeApiContextAccessor,
                browser,
                address,
                metadata.Update,
                () => MicroclimatePanel.Visible(uiApp), ClearResults, ClearResults);
        }

        /// <summary>
        /// Revit updater that forwards matching document changes to the owning connection according
        /// to its type.
        /// </summary>
        private class MicroclimateUpdater : IUpdater
        {
            private UpdaterId updaterId;

            internal enum UpdaterTypes
            {
                None,
                Terrain,
                Blocking,
                DesignOptions,
                CoordinationModel,
            };

            private UpdaterTypes updaterType;

            private MicroclimatePerDocConnection connection;

            /// <summary>
            /// Returns without notifying if the connection is missing or disabled. None matches no
            /// branch and does nothing.
            /// </summary>
            public void Execute(UpdaterData data)
            {
                if (connection == null)
                    return;

                if (connection.Disabled)
                    return;

                if (updaterType == UpdaterTypes.Terrain)
                {
                    connection.FireEventTerrainChanged();
                } else if (updaterType == UpdaterTypes.Blocking)
                {
                    connection.FireEventBlockingVolumeChanged();
                } else if (updaterType == UpdaterTypes.DesignOptions)
                {
                    connection.FireEventAllChanged();
                } else if (updaterType == UpdaterTypes.CoordinationModel)
                {
                    connection.FireEventAllChanged();
                }
            }

            public string GetAdditionalInformation()
            {
                return $"Forma Analysis updater";
            }

            public string GetUpdaterName()
            {
                return $"Forma Analysis updater for {updaterType}";
            }

            public ChangePriority GetChangePriority()
            {
                // Runs in the Views priority group among document updaters.
                return ChangePriority.Views;
            }

            public UpdaterId GetUpdaterId()
            {
                return updaterId;
            }

            internal MicroclimateUpdater(AddInId id, MicroclimatePerDocConnection connection, UpdaterTypes updaterType)
            {
                this.connection = connection;
                // A fresh Guid per instance means each Init registers updaters under new ids,
                // distinct from those it has just removed.
                updaterId = new UpdaterId(id, Guid.NewGuid());
                this.updaterType = updaterType;
            }
        }
    }
}
