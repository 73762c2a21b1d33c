/*
 * Keeps one Revit document connected to the Daylight Potential web panel. The constructor resolves
 * the panel address, Init registers the document updaters, InitControls builds the hidden browser
 * grid, and SetupMicroAppHosts attaches the hosts, error handler and refresh handler to that
 * browser. Revit change notifications reach the nested updater, which routes each kind of change
 * to a Fire method. That method either invalidates the v2 host and fires its two scene events or,
 * when no v2 host exists, calls the older JavaScript event manager. View changes are compared
 * against stored snapshots of the open model views and against the settings of a resolved analysis
 * view, so a refresh fires only when one of these differs. A disabled flag, set and cleared with
 * Interlocked, makes the dispatchers that call into JavaScript return early.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Addin.FormaAnalysisUI.Core;
using Autodesk.Revit.Addin.FormaAnalysisUI.Geometry;
using Autodesk.Revit.Addin.FormaAnalysisUI.Hosts;
using Autodesk.Revit.Addin.FormaAnalysisUI.UI;
using Autodesk.Revit.DB;
using IUpdater = Autodesk.Revit.DB.IUpdater;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.WebUI.MicroAppManagement;
using Autodesk.Revit.WebUI.Oui;
using Autodesk.Revit.WebUI.Oui.FormaMicroAppRefreshHandler;
using Autodesk.Revit.WebUI.Oui.OuiMetadata;
using Autodesk.Revit.WebUI.Oui.ScenarioMicroApps;
using AddInJournalClient;
using UserInterfaceUtility.Framework;
using Autodesk.FCC.Abstractions;
using IFormaMicroApp = Autodesk.FCC.Abstractions.IFormaMicroApp;
using FormaMicroAppInitializeHelper = Autodesk.FCC.Abstractions.FormaMicroAppInitializeHelper;
using Autodesk.FCC.RevitAdapter;
using Autodesk.Revit.UI;
using Autodesk.UI.Windows.WebOnDesktop.Controls;

using View = Autodesk.Revit.DB.View;
using Grid = System.Windows.Controls.Grid;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Connections
{
    /// <summary>
    /// Per-document state for the Daylight Potential panel: its updaters,
    /// browser, host pipeline, and the fan-out of events into JavaScript.
    /// </summary>
    internal partial class DaylightPotentialPerDocConnection : IFormaMicroApp, IDaylightPotentialConnection
    {
        #region Members

        /// <summary>
        /// One updater per trigger kind, filled by RegisterUpdaters; RemoveUpdaters unregisters
        /// each one from the document and then empties the list.
        /// </summary>
        private readonly List<DaylightPotentialUpdater> updaters = new List<DaylightPotentialUpdater>();

        /// <summary>
        /// Stays null when the constructor rejects its input and is set back to null by Destroy, so
        /// Init and ClearResults check it before touching the native document.
        /// </summary>
        private IDocument document;
        private readonly IUIApplication _iUIApp;

        private readonly IApiContextAccessor _apiContextAccessor;

        private readonly AddInId _addInId;
        private WebBrowserControl browser;
        private DaylightPotentialPanelHostV2 hostV2;

        private Grid browserPanel;
        /// <summary>
        /// Passed to the management host as this panel's identifier.
        /// </summary>
        private static readonly string microappUrl = "daylight-potential";
        /// <summary>
        /// Static counter shared by every connection; the Interlocked increment in the constructor
        /// gives each instance its own id, starting at 1.
        /// </summary>
        private static uint journalingIDSource = 0;
        /// <summary>
        /// Holds 0 or 1 as an int rather than a bool, so Interlocked.Exchange can write it; read
        /// through Disabled.
        /// </summary>
        private int disabled;
        /// <summary>
        /// Last project-north-to-true-north angle seen; it is compared against the next reading in
        /// EvaluateIfTrueNorthChangedAndFire.
        /// </summary>
        private double ProjectNorthToTrueNorthAngle;
        /// <summary>
        /// False until a first angle is read, which makes the first evaluation fire even when the
        /// angle matches the default 0.
        /// </summary>
        private bool HasValidTrueNorthData;
        private FormaMicroAppErrorHandler errorHandler = null;
        private OuiMetadata metadata = null;
        private FormaMicroAppRefreshHandler refreshHandler = null;
        private MicroAppManagementHost ManagementHost = null;
        private uint journalingID;
        /// <summary>
        /// Last result of ShouldDisableMicroApp; starting at false means only a first result of
        /// true raises an event.
        /// </summary>
        private bool cachedState = false;

        /// <summary>
        /// Last observed visibility/phase state of each open model view, keyed by view element id.
        /// </summary>
        private readonly Dictionary<ElementId, ViewVisibilityState> viewVisibilityStates =
            new Dictionary<ElementId, ViewVisibilityState>();

        /// <summary>
        /// The view the analysis follows — the active view while it is an open model view,
        /// otherwise the open model view with the lowest id.
        /// </summary>
        private ElementId analysisViewId = ElementId.InvalidElementId;

        /// <summary>
        /// The Phase, View Phase Filter and Design Options the published geometry reflects.
        /// </summary>
        private (ElementId Phase, ElementId PhaseFilter, HashSet<ElementId> DesignOptions) analysisSettings =
            (ElementId.InvalidElementId, ElementId.InvalidElementId, new HashSet<ElementId>());

        /// <summary>
        /// Null when the wrapper is null or is not a DocumentAdapter, so code that uses it inherits
        /// that null.
        /// </summary>
        private Document NativeDocument => (document as DocumentAdapter)?.NativeDocument;
        private UIApplication NativeUIApplication => (_iUIApp as UIApplicationAdapter)?.NativeUIApplication;
        internal UIApplication GetUIApplication() => NativeUIApplication;
        private ApiContextAccessor NativeApiContextAccessor => (_apiContextAccessor as RevitApiContextAccessor)?.NativeApiContextAccessor;

        internal uint GetJournalingId() => journalingID;
        /// <summary>
        /// Set in the constructor; SetupMicroAppHosts later hands it to the error handler's retry
        /// action and to the refresh handler.
        /// </summary>
        private string address = string.Empty;

        /// <summary>
        /// Base address the constructor gets from the cloud lookup; SetupMicroAppHosts reads the
        /// panel metadata from it.
        /// </summary>
        private string metadataAddressBase = string.Empty;

        #endregion Members

        #region Constructor

        /// <summary>
        /// A null or invalid document leaves every field at its default, including a journaling id
        /// of 0 and an empty address, and takes no id from the counter. Otherwise the cloud URI
        /// lookup is awaited synchronously; ConfigureAwait(false) means its continuation does not
        /// need the caller's synchronization context.
        /// </summary>
        internal DaylightPotentialPerDocConnection(IDocument revitDocument, IUIApplication iUIApp, IApiContextAccessor apiContextAccessor, AddInId addInId)
        {
            if (revitDocument == null)
                return;

            if (!revitDocument.IsValidObject)
                return;

            _iUIApp = iUIApp;

            _apiContextAccessor = apiContextAccessor;
            _addInId = addInId;

            // Atomic increment, so connections created on different threads still get distinct
            // ids.
            journalingID = Interlocked.Increment(ref journalingIDSource);
            document = revitDocument;

            // Initialize the url.
            var uriBuilder = new DaylightPotentialPanelUriBuilder();
            (address, metadataAddressBase) = uriBuilder
                .GetCloudConfiguredUriAsync(this.NativeUIApplication.Application)
                .ConfigureAwait(false)
                .GetAwaiter()
                .GetResult();
            // A null address from the cloud lookup falls back to the locally built URI;
            // metadataAddressBase keeps whatever the lookup returned.
            if (address == null)
                address = uriBuilder.GetUri(this.NativeUIApplication.Application);
        }

        #endregion Constructor

        #region Accessors/Initializers

        public Document GetDocument() => NativeDocument;
        internal WebBrowserControl GetBrowser() => browser;
        internal IApiContextAccessor GetApiContextAccessor() => _apiContextAccessor;
        internal IUIApplication GetIUIApplication() => _iUIApp;

        /// <summary>
        /// Updater registration goes through the API context accessor rather than being called
        /// directly; a missing or invalid document skips it entirely.
        /// </summary>
        public void Init()
        {
            if (document == null || !document.IsValidObject)
                return;

            _apiContextAccessor.ExecuteInApiContext(iuiApp =>
            {
                RegisterUpdaters();
                return;
            });
        }

        /// <summary>
        /// Raises the management event only on a transition. For example, false to true fires once
        /// with true, and a later true does nothing. Before SetupMicroAppHosts, ManagementHost is
        /// null, yet the new state is still cached.
        /// </summary>
        public void CalculateStatus()
        {
            var newState = Utilities.ShouldDisableMicroApp(NativeDocument);
            if (cachedState == newState)
                return;
            cachedState = newState;
            ManagementHost?.FireDisablePanelEvent(newState);
        }

        #endregion

        #region Executers / Event Dispatchers

        /// <summary>
        /// Asks the page to start the analysis run; nothing happens while disabled or before the
        /// browser exists.
        /// </summary>
        internal void RequestAnalysis()
        {
            if (Disabled)
                return;
            _apiContextAccessor.ExecuteInApiContext(iuiApp =>
            {
                browser?.ExecuteJavascript("FormaAnalysisWindML.RunMLDaylightPotential.runAnalysis();");
                return;
            });
        }

        /// <summary>
        /// Both arguments are placed as they are inside double-quoted JavaScript literals, so
        /// callers pass fixed identifiers without quotes or backslashes.
        /// </summary>
        private void FireEventWithData(string name, string dataTag)
        {
            if (Disabled)
                return;

            _apiContextAccessor.ExecuteInApiContext(iuiApp =>
            {
                browser?.ExecuteJavascript($"revitDaylightPotentialEventManager.fireEventWithData(\"{name}\", \"{dataTag}\");");
            });
        }

        /// <summary>
        /// Same quoting rule as FireEventWithData: the string value is placed into the script
        /// unescaped.
        /// </summary>
        private void FireEventWithString(string name, string stringData)
        {
            if (Disabled)
                return;

            _apiContextAccessor.ExecuteInApiContext(iuiApp =>
            {
                browser?.ExecuteJavascript($"revitDaylightPotentialEventManager.fireEventWithString(\"{name}\", \"{stringData}\");");
            });
        }

        /// <summary>
        /// Geometry is announced before sample points; each call re-checks Disabled and schedules
        /// its own API-context call.
        /// </summary>
        private void FireV2SceneEvents()
        {
            FireV2Event("scene-geometry-changed");
            FireV2Event("sample-points-changed");
        }

        /// <summary>
        /// Targets the v2 event manager, which takes only an event name and no data tag.
        /// </summary>
        private void FireV2Event(string name)
        {
            if (Disabled)
                return;

            _apiContextAccessor.ExecuteInApiContext(iuiApp =>
            {
                browser?.ExecuteJavascript($"revitDaylightPotentialV2EventManager.fire(\"{name}\");");
            });
        }

        /// <summary>
        /// Returns true when the v2 host handled the change, and the Fire methods then skip the
        /// legacy events. The host's geometry is marked invalid before the two events are sent to
        /// the page.
        /// </summary>
        private bool FireV2Changed()
        {
            if (hostV2 == null)
                return false;

            hostV2.InvalidateGeometry();
            FireV2SceneEvents();
            return true;
        }

        /// <summary>
        /// Announces geometry the host has ready without invalidating it, unlike FireV2Changed.
        /// </summary>
        internal void NotifyGeometryReady()
        {
            FireV2Event("scene-geometry-changed");
        }

        internal void NotifyPointsReady()
        {
            FireV2Event("sample-points-changed");
        }

        /// <summary>
        /// Legacy-channel notice for the blocking volume only; unlike the Fire methods, it does not
        /// try the v2 host first.
        /// </summary>
        internal void NotifyBlockingVolumeReady()
        {
            if (Disabled)
                return;
            FireEventWithData("blocking-volume-changed", "blockingVolume");
        }

        internal void NotifyAnalysisPointsReady()
        {
            if (Disabled)
                return;
            FireEventWithData("analysis-points-changed", "analysisPointsChanged");
        }

        /// <summary>
        /// With a v2 host, a terrain change becomes an invalidation plus both scene events. Without
        /// one, it sends terrain-changed followed by analysis-points-changed.
        /// </summary>
        internal void FireEventTerrainChanged()
        {
            if (Disabled)
                return;

            if (FireV2Changed())
                return;

            FireEventWithData("terrain-changed", "terrain");
            FireEventWithData("analysis-points-changed", "analysisPointsChanged");
        }

        /// <summary>
        /// Same routing as the terrain case, with blocking-volume-changed as the first legacy
        /// event.
        /// </summary>
        internal void FireEventBlockingVolumeChanged()
        {
            if (Disabled)
                return;

            if (FireV2Changed())
                return;

            FireEventWithData("blocking-volume-changed", "blockingVolume");
            FireEventWithData("analysis-points-changed", "analysisPointsChanged");
        }

        /// <summary>
        /// Same routing as the terrain case, with vegetation-changed as the first legacy event.
        /// </summary>
        internal void FireEventVegetationChanged()
        {
            if (Disabled)
                return;

            if (FireV2Changed())
                return;

            FireEventWithData("vegetation-changed", "vegetation");
            FireEventWithData("analysis-points-changed", "analysisPointsChanged");
        }

        /// <summary>
        /// Same v2-first routing; the legacy path sends only the points event.
        /// </summary>
        internal void FireEventAnalysisPointsChanged()
        {
            if (Disabled)
                return;

            if (FireV2Changed())
                return;

            FireEventWithData("analysis-points-changed", "analysisPointsChanged");
        }

        /// <summary>
        /// Full refresh used by design option, coordination model, view, scenario, enable and
        /// true-north changes. The legacy path sends all four events in a single API-context call,
        /// in the order terrain, blocking volume, vegetation, analysis points.
        /// </summary>
        public void FireEventAllChanged()
        {
            if (Disabled)
                return;

            if (FireV2Changed())
                return;

            _apiContextAccessor.ExecuteInApiContext(iuiApp =>
            {
                browser?.ExecuteJavascript($"revitDaylightPotentialEventManager.fireEventWithData(\"terrain-changed\", \"terrain\");");
                browser?.ExecuteJavascript($"revitDaylightPotentialEventManager.fireEventWithData(\"blocking-volume-changed\", \"blockingVolume\");");
                browser?.ExecuteJavascript($"revitDaylightPotentialEventManager.fireEventWithData(\"vegetation-changed\", \"vegetation\");");
                browser?.ExecuteJavascript($"revitDaylightPotentialEventManager.fireEventWithData(\"analysis-points-changed\", \"analysisPointsChanged\");");
            });
        }

        #endregion Executers / Event Dispatchers

        #region Cleanups

        /// <summary>
        /// Disable comes first, so updater callbacks arriving during teardown return early and the
        /// 3D data is cleared while NativeDocument is still resolvable. RemoveUpdaters also needs
        /// the document, so it is nulled only afterwards.
        /// </summary>
        public void Destroy()
        {
            Disable();

            // Remove the updaters, then drop the document and tear down the v2 host.
            RemoveUpdaters();
            document = null;
            hostV2?.Dispose();
            hostV2 = null;
        }

        /// <summary>
        /// Registers one updater per kind of change the panel follows: terrain, buildings, design options,
        /// coordination models and view visibility. Earlier registrations are removed first.
        /// </summary>
        private void RegisterUpdaters()
        {
            // Clearing earlier registrations first means calling Init again does not leave two
            // updaters per trigger kind.
            RemoveUpdaters();
            // The trigger covers any element change combined with deletions and additions, so each
            // filter fires on edits, new elements and removed elements.
            ChangeType anyAddOrDelete = ChangeType.ConcatenateChangeTypes(Element.GetChangeTypeAny(),
                ChangeType.ConcatenateChangeTypes(Element.GetChangeTypeElementDeletion(), Element.GetChangeTypeElementAddition()));
            var triggers = new (DaylightPotentialUpdater.UpdaterTypes Type, ElementFilter Filter)[]
            {
                (DaylightPotentialUpdater.UpdaterTypes.Terrain, new ElementMulticategoryFilter(Utils.GetTerrainCategories())),
                (DaylightPotentialUpdater.UpdaterTypes.Blocking, new ElementMulticategoryFilter(Utils.GetBuildingCategories())),
                (DaylightPotentialUpdater.UpdaterTypes.DesignOptions, new ElementClassFilter(typeof(DesignOption))),
                (DaylightPotentialUpdater.UpdaterTypes.CoordinationModel, new ElementCategoryFilter(BuiltInCategory.OST_Coordination_Model)),
                (DaylightPotentialUpdater.UpdaterTypes.ViewVisibility, new ElementClassFilter(typeof(View))),
            };
            // Each updater is registered as optional with the native document, then given its
            // filter trigger and kept for later removal.
            foreach (var (type, filter) in triggers)
            {
                var updater = new DaylightPotentialUpdater(_addInId, this, type);
                UpdaterRegistry.RegisterUpdater(updater, NativeDocument, true);
                UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), NativeDocument, filter, anyAddOrDelete);
                updaters.Add(updater);
            }
        }

        /// <summary>
        /// If unregistering throws, the list is not cleared and a debug warning with the message is
        /// posted; the exception does not propagate.
        /// </summary>
        public void RemoveUpdaters()
        {
            try
            {
                foreach (var updater in this.updaters)
                {
                    UpdaterRegistry.UnregisterUpdaterInternal(updater.GetUpdaterId(), NativeDocument);
                }

                updaters.Clear();
            }
            catch (Exception ex)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(
                    "Failed to unregister updaters " + ex.Message,
                    "Pat Sample", "12/16/2025",
                    851,
                    "F:\\Ship_4_0\\2027_px64\\RevitAdditions\\Source\\Addins\\FormaAnalysisUI\\Source\\Connections\\DaylightPotentialPerDocConnection.cs");
            }
        }

        #endregion Cleanups

        #region Displayables

        /// <summary>
        /// Only moves the panel from Hidden to Visible; it does nothing before InitControls or when
        /// the panel is already shown.
        /// </summary>
        public void ShowControls()
        {
            if (browserPanel != null && browserPanel.Visibility == Visibility.Hidden)
                browserPanel.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Runs once per panel: a second call returns at once until RemoveControls clears the
        /// field. The grid starts hidden and appears only through ShowControls. The browser name
        /// carries the journaling id, so id 3 gives DaylightPotential3.
        /// </summary>
        public void InitControls(Grid parent)
        {
            if (browserPanel != null)
                return;

            browserPanel = new Grid();
            browserPanel.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            browserPanel.VerticalAlignment = VerticalAlignment.Stretch;
            browserPanel.Visibility = Visibility.Hidden;

            browser = new WebBrowserControl();
            browser.Name = $"DaylightPotential{GetJournalingId()}";
            // Loads the address resolved in the constructor into the new browser.
            FormaMicroAppInitializeHelper.InitializeMicroApp(this, browser, address);

            browserPanel.RowDefinitions.Add(new RowDefinition());
            Grid.SetRow(browser, 0);
            browserPanel.Children.Add(browser);

            parent.Children.Add(browserPanel);
        }

        /// <summary>
        /// Hides the panel but leaves it in the parent; the parent argument is not read.
        /// </summary>
        public void HideControls(Grid parent)
        {
            if (browserPanel == null)
                return;
            browserPanel.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// The v2 host is told first, then a full refresh follows, which itself takes the v2 path
        /// when the host exists.
        /// </summary>
        public void FireScenarioChangedEvent()
        {
            hostV2?.FireScenarioChangedEvent();
            FireEventAllChanged();
        }

        /// <summary>
        /// Needs a panel from InitControls, since browserPanel is dereferenced unchecked.
        /// Afterwards InitControls can build a new panel and browser.
        /// </summary>
        public void RemoveControls(Grid parent)
        {
            browserPanel.Visibility = Visibility.Hidden;
            parent.Children.Remove(browserPanel);
            browserPanel = null;
        }

        /// <summary>
        /// Clears the DirectContext3D data with the same int.MaxValue argument Disable uses, then
        /// writes a journal event named with this connection's journaling id.
        /// </summary>
        public void ClearResults()
        {
            if (document == null || !document.IsValidObject)
                return;
            DirectContext3DViewer.ClearData(NativeDocument, int.MaxValue);
            JournalWriter.WriteAsyncEvent($"DaylightPotentialClear{GetJournalingId()}", () => { }, -1);
        }

        /// <summary>
        /// Does nothing before SetupMicroAppHosts has created the refresh handler.
        /// </summary>
        public void ReloadIfNeeded() => refreshHandler?.TryReloadIfNeeded();

        #endregion Displayables

        #region Daylight Potential Updater Functions

        /// <summary>
        /// Revit updater bound to one connection and one change kind; its Execute only forwards to
        /// the connection's dispatch methods.
        /// </summary>
        private sealed class DaylightPotentialUpdater : IUpdater
        {
            private readonly UpdaterId updaterId;
            private readonly UpdaterTypes updaterType;
            private readonly DaylightPotentialPerDocConnection connection;

            internal enum UpdaterTypes
            {
                None,
                Terrain,
                Blocking,
                DesignOptions,
                CoordinationModel,
                ViewVisibility
            }

            /// <summary>
            /// Design option and coordination model changes force a full refresh, terrain and
            /// blocking changes take their own paths, view changes go through snapshot comparison,
            /// and None matches no branch.
            /// </summary>
            public void Execute(UpdaterData data)
            {
                if (connection == null || this.connection.Disabled)
                    return;

                if (this.updaterType == UpdaterTypes.Terrain)
                {
                    connection.FireEventTerrainChanged();
                }
                else if (this.updaterType == UpdaterTypes.Blocking)
                {
                    connection.FireEventBlockingVolumeChanged();
                }
                else if (this.updaterType == UpdaterTypes.DesignOptions)
                {
                    connection.FireEventAllChanged();
                }
                else if (this.updaterType == UpdaterTypes.CoordinationModel)
                {
                    connection.FireEventAllChanged();
                }
                else if (this.updaterType == UpdaterTypes.ViewVisibility)
                {
                    connection.EvaluateIfViewVisibilityChangedAndFire(data);
                }
            }

            public string GetAdditionalInformation() => "Forma Analysis updater";

            public string GetUpdaterName() => $"Forma Analysis updater for {this.updaterType}";

            /// <summary>
            /// Revit uses this priority to order this updater against others reacting to the same
            /// change.
            /// </summary>
            public ChangePriority GetChangePriority() => ChangePriority.FloorsRoofsStructuralWalls;

            public UpdaterId GetUpdaterId() => this.updaterId;

            internal DaylightPotentialUpdater(AddInId id, DaylightPotentialPerDocConnection connection, UpdaterTypes updaterType)
            {
                this.connection = connection;
                // A fresh GUID on every construction, so each registration round creates new
                // updater ids.
                updaterId = new UpdaterId(id, Guid.NewGuid());
                this.updaterType = updaterType;
            }
        }

        /// <summary>
        /// Reads the angle of the project position at the origin. It fires when that angle differs
        /// from the stored one or when no angle was stored yet, and stores the new reading either
        /// way. For example, with 0 stored and the flag set, a new reading of 0 fires nothing. The
        /// scene is invalidated in both cases, while alreadyFiredChangeAll prevents a second full
        /// refresh.
        /// </summary>
        public void EvaluateIfTrueNorthChangedAndFire(Document document, bool alreadyFiredChangeAll)
        {
            if (document == null)
                return;
            if (!document.IsValidObject)
                return;
            var angle = document.ActiveProjectLocation.GetProjectPosition(XYZ.Zero).Angle;
            var shouldFire = (!AnalysisUtils.AlmostEqual(angle, this.ProjectNorthToTrueNorthAngle)) || !this.HasValidTrueNorthData;
            this.ProjectNorthToTrueNorthAngle = angle;
            this.HasValidTrueNorthData = true;
            if (!shouldFire)
                return;
            hostV2?.InvalidateScene();
            if (!alreadyFiredChangeAll)
                FireEventAllChanged();
        }

        /// <summary>
        /// Records the current angle as the baseline without firing, so the next evaluation fires
        /// only on a real rotation.
        /// </summary>
        private void UpdateInternalTrueNorth()
        {
            this.ProjectNorthToTrueNorthAngle = this.NativeDocument.ActiveProjectLocation.GetProjectPosition(XYZ.Zero).Angle;
            this.HasValidTrueNorthData = true;
        }

        /// <summary>
        /// A document change did not touch an analysis source: follow the model views, which
        /// cover visibility edits and active view, phase and design option switches — refresh
        /// what is open, fold closed and newly opened views into the tracked set, and republish
        /// the geometry when a view or the analysis settings changed.
        /// </summary>
        internal void EvaluateIfViewVisibilityChangedAndFire(UpdaterData data)
        {
            // The document is taken from the updater data rather than from NativeDocument.
            Document doc = data.GetDocument();
            var openViewIds = GetOpenModelViewIds(doc);
            if (openViewIds == null)
            {
                // No open views to track against — fall back to a full refresh.
                this.FireEventAllChanged();
                return;
            }

            // Forget closed views before comparing: a closed view's stale state must never
            // trigger a refresh nor resurface if it is reopened.
            this.RemoveClosedViewStates(openViewIds);

            bool shouldFire = false;

            // A deleted element can no longer be inspected, so any deletion re-checks every open view.
            bool anyCategoryDeletion = data.GetDeletedElementIds().Count > 0;

            // Collect the modified and added ids.
            List<ElementId> elementsToCheck = null;
            var modifiedIds = data.GetModifiedElementIds();
            var addedIds = data.GetAddedElementIds();
            // With 2 modified ids and 1 added id, this gives a list of 3 holding the modified ids
            // first.
            int totalNeededLength = modifiedIds.Count + addedIds.Count;
            elementsToCheck = new List<ElementId>(totalNeededLength);
            // Span<T> to fill without a fresh alloc
            CollectionsMarshal.SetCount(elementsToCheck, totalNeededLength);
            // SetCount makes the list length equal the capacity, so the span covers every slot and
            // the two loops fill exactly totalNeededLength entries.
            var span = CollectionsMarshal.AsSpan(elementsToCheck);
            int spanIndex = 0;
            foreach (var modifiedId in modifiedIds)
            {
                span[spanIndex] = modifiedId;
                spanIndex++;
            }
            foreach (var addedId in addedIds)
            {
                span[spanIndex] = addedId;
                spanIndex++;
            }

            // A changed scope box can change what any open view shows.
            foreach (var id in elementsToCheck)
            {
                var element = doc.GetElement(id);
                // A scope box among the changed elements sets the widening flag even though
                // nothing was deleted.
                if (element?.Category?.BuiltInCategory == BuiltInCategory.OST_VolumeOfInterest)
                    anyCategoryDeletion = true;
            }

            // Re-check just the changed views when safe, otherwise every open view.
            IEnumerable<ElementId> viewsToRefresh = anyCategoryDeletion ? openViewIds : elementsToCheck;
            // When the flag is clear, only changed ids are walked, and ids that are not open model
            // views, such as walls, drop out at the Contains test. Short-circuiting keeps
            // RefreshViewVisibilityState from running on them.
            foreach (var viewId in viewsToRefresh)
            {
                // Only open model views are tracked.
                if (openViewIds.Contains(viewId) && this.RefreshViewVisibilityState(doc, viewId))
                    shouldFire = true;
            }

            // The analysis view or its settings may have changed as well.
            if (this.ResolveAnalysisView(doc, openViewIds))
                shouldFire = true;

            // At most one full refresh per updater call, however many views changed.
            if (shouldFire)
                this.FireEventAllChanged();
        }

        /// <summary>
        /// Records the state of open views that are not tracked yet and forgets closed ones.
        /// </summary>
        internal void TrackOpenViews()
        {
            // Only adds views that have no snapshot yet, so views already tracked are not re-read
            // and no change is reported.
            var openViewIds = GetOpenModelViewIds(NativeDocument);
            if (openViewIds == null)
                return;

            this.RemoveClosedViewStates(openViewIds);
            foreach (var viewId in openViewIds)
            {
                if (!viewVisibilityStates.ContainsKey(viewId))
                    this.RefreshViewVisibilityState(NativeDocument, viewId);
            }
        }

        /// <summary>
        /// Drops the tracked state of views that are no longer open so reopening one is
        /// measured against a fresh baseline instead of a stale snapshot.
        /// </summary>
        private void RemoveClosedViewStates(HashSet<ElementId> openViewIds)
        {
            // Loops over a copy of the keys, so entries can be removed inside the loop.
            foreach (var viewId in new List<ElementId>(viewVisibilityStates.Keys))
            {
                if (!openViewIds.Contains(viewId))
                    viewVisibilityStates.Remove(viewId);
            }
        }

        /// <summary>
        /// Re-resolves the analysis view against the open model views and reports whether
        /// the analysis settings changed.
        /// </summary>
        internal bool UpdateAnalysisView()
        {
            // Returns false when the open views cannot be read, as well as when the settings are
            // unchanged.
            var openViewIds = GetOpenModelViewIds(NativeDocument);
            return openViewIds != null && this.ResolveAnalysisView(NativeDocument, openViewIds);
        }

        /// <summary>
        /// Resolves the analysis view and bundles it with the design options it shows and
        /// every open model view.
        /// </summary>
        internal AnalysisViewContext GetAnalysisViewContext(Document nativeDocument)
        {
            // Returns null when the open views cannot be read. View may still be null when no
            // model view is open, because analysisViewId then stays invalid.
            var openViewIds = GetOpenModelViewIds(nativeDocument);
            if (openViewIds == null)
                return null;
            this.ResolveAnalysisView(nativeDocument, openViewIds);

            return new AnalysisViewContext
            {
                View = nativeDocument.GetElement(analysisViewId) as View,
                DesignOptionIds = new HashSet<ElementId>(analysisSettings.DesignOptions),
                OpenViewIds = openViewIds
            };
        }

        /// <summary>
        /// Keeps the analysis view on a view that is still open: the active view when it is an
        /// open model view, otherwise the current analysis view while it stays open, otherwise
        /// the open model view with the lowest id. The view's phase, phase filter and the design
        /// options it shows are the analysis settings. Returns true when the settings changed.
        /// </summary>
        private bool ResolveAnalysisView(Document nativeDocument, HashSet<ElementId> openViewIds)
        {
            // A null active view leaves activeViewId null, which skips the first branch.
            ElementId activeViewId = new UIDocument(nativeDocument).ActiveView?.Id;
            if (activeViewId != null && openViewIds.Contains(activeViewId))
            {
                analysisViewId = activeViewId;
            }
            else if (!openViewIds.Contains(analysisViewId))
            {
                analysisViewId = ElementId.InvalidElementId;
                // Lowest-id selection: for open views 512, 300 and 901 this picks 300. An empty
                // set leaves the id invalid.
                foreach (var id in openViewIds)
                {
                    if (analysisViewId.Equals(ElementId.InvalidElementId) || id.Value < analysisViewId.Value)
                        analysisViewId = id;
                }
            }

            // Defaults to invalid ids and an empty set, so losing the last open view after having
            // one counts as a settings change.
            var settings = (ElementId.InvalidElementId, ElementId.InvalidElementId, new HashSet<ElementId>());
            if (nativeDocument.GetElement(analysisViewId) is View analysisView)
            {
                settings = (
                    analysisView.get_Parameter(BuiltInParameter.VIEW_PHASE)?.AsElementId() ?? ElementId.InvalidElementId,
                    analysisView.get_Parameter(BuiltInParameter.VIEW_PHASE_FILTER)?.AsElementId() ?? ElementId.InvalidElementId,
                    DaylightAnalysisMeshSource.GetDesignOptionsShownInView(nativeDocument, analysisView));
            }

            // Ids are compared with Equals and design options as sets, so a change in option order
            // alone does not count.
            bool sourceFlipped = !settings.Item1.Equals(analysisSettings.Item1)
                || !settings.Item2.Equals(analysisSettings.Item2)
                || !settings.Item3.SetEquals(analysisSettings.Item3);
            // Stored even when unchanged, so the next call compares against the latest reading.
            analysisSettings = settings;
            return sourceFlipped;
        }

        /// <summary>
        /// Records the visibility state of every open model view once, without reporting it,
        /// so the first document change compares against a real baseline instead of a
        /// missing one, then resolves the analysis view afresh.
        /// </summary>
        private void SeedViewVisibilityStates()
        {
            // Starts from an empty dictionary, so every open view is captured fresh.
            viewVisibilityStates.Clear();
            var openViewIds = GetOpenModelViewIds(NativeDocument);
            if (openViewIds == null)
                return;

            foreach (var viewId in openViewIds)
                this.RefreshViewVisibilityState(NativeDocument, viewId);

            // Resetting the id drops any earlier choice, so the active view or the lowest open id
            // is picked again.
            analysisViewId = ElementId.InvalidElementId;
            this.ResolveAnalysisView(NativeDocument, openViewIds);
        }

        /// <summary>
        /// Re-reads a view's visibility state and reports whether it changed. An untracked
        /// view is recorded and reported as changed.
        /// </summary>
        private bool RefreshViewVisibilityState(Document nativeDocument, ElementId viewId)
        {
            // A view id that no longer resolves to a view is removed, and the result tells whether
            // it had been tracked. A tracked view reports true, an unknown one false.
            try
            {
                if (!(nativeDocument.GetElement(viewId) is View view))
                    return viewVisibilityStates.Remove(viewId);

                ViewVisibilityState state = ViewVisibilityState.Capture(nativeDocument, view);
                // A missing previous snapshot counts as a change, which is how newly opened views
                // trigger a refresh.
                bool changed = !viewVisibilityStates.TryGetValue(viewId, out var previous) || !previous.Matches(state);
                viewVisibilityStates[viewId] = state;
                return changed;
            }
            catch (Exception ex)
            {
                // Forget the view and report a change.
                JournalWriter.WriteError(
                    $"Reading view visibility for the daylight potential panel failed: {ex.Message}");
                viewVisibilityStates.Remove(viewId);
                return true;
            }
        }

        /// <summary>
        /// The ids of every open model view, or null when they cannot be read.
        /// </summary>
        private static HashSet<ElementId> GetOpenModelViewIds(Document nativeDocument)
        {
            // Null means the views could not be read; an empty set means none are open.
            // EvaluateIfViewVisibilityChangedAndFire answers null with a full refresh.
            if (nativeDocument == null || !nativeDocument.IsValidObject)
                return null;
            try
            {
                var viewIds = new HashSet<ElementId>();
                foreach (var uiView in new UIDocument(nativeDocument).GetOpenUIViews())
                {
                    // Model views only: drafting and legend views carry no 3D elements,
                    // so their visibility changes never affect the shading mesh.
                    if (nativeDocument.GetElement(uiView.ViewId) is View view
                        && Utils.IsModelDrawingViewType(view.ViewType))
                    {
                        viewIds.Add(uiView.ViewId);
                    }
                }
                return viewIds;
            }
            catch (Exception ex) when (ex is Autodesk.Revit.Exceptions.InvalidOperationException || ex is Autodesk.Revit.Exceptions.ArgumentException)
            {
                JournalWriter.WriteError(
                    $"Enumerating open views for the daylight potential panel failed: {ex.Message}");
                return null;
            }
        }

        #endregion

        #region Daylight Potential JS communication (Display and communication)

        /// <summary>
        /// Read without Interlocked; writes go through Interlocked.Exchange in Disable and Enable.
        /// </summary>
        public bool Disabled => disabled == 1;

        /// <summary>
        /// Also clears the 3D display data, so nothing stale stays drawn while the panel is silent.
        /// </summary>
        public void Disable()
        {
            Interlocked.Exchange(ref disabled, 1);
            // clear the visual states
            DirectContext3DViewer.ClearData(NativeDocument, int.MaxValue);
        }

        /// <summary>
        /// The flag is cleared before the full refresh, because FireEventAllChanged returns early
        /// while disabled.
        /// </summary>
        public void Enable()
        {
            Interlocked.Exchange(ref disabled, 0);
            this.FireEventAllChanged();
        }

        #endregion

        #region Microapp Initialization API
        /// <summary>
        /// Needs the browser from InitControls. Until this runs, hostV2 is null, so the Fire
        /// methods use the legacy event path and CalculateStatus has no management host to notify.
        /// </summary>
        public void SetupMicroAppHosts()
        {
            var uiApp = NativeUIApplication;

            OuiStandardHost.SetupStandardHost(browser, null, true);
            SettingsHost.SetupSettingsHost(uiApp, this.browser, true, false);
            hostV2 = DaylightPotentialPanelHostV2.SetupDaylightPotentialPanelHostV2(this, browser);
            // The name array lists the hosts passed to the management host along with the microapp
            // identifier.
            ManagementHost = MicroAppManagementHost.SetupMicroAppManagementHost(uiApp, NativeDocument, browser, microappUrl,
                new[] {"AnalysisSceneGeometryHost", "AnalysisSceneResultsHost",
                    "AnalysisSceneSamplePointsHost", "MicroAppManagementHostV1", "SettingsHostV1",
                    "StandardHost", "ScenarioReferenceHostV1" }, true);

            // The first action reloads the browser with the resolved address; the second hides the
            // panel.
            errorHandler = new FormaMicroAppErrorHandler(uiApp, this.browser,
                () =>
                {
                    this.browser.Address = address;
                },
                    () => DaylightPotentialPanel.Hide(uiApp));

            metadata = new FormaMicroAppMetadata(metadataAddressBase).Get();
            // ClearResults is passed for both clear callbacks; the refresh handler also gets the
            // address, the metadata update and a check of whether the panel is visible.
            refreshHandler = new FormaMicroAppRefreshHandler(NativeApiContextAccessor, this.browser, address, metadata.Update,
                () => DaylightPotentialPanel.Visible(uiApp),
                ClearResults, ClearResults);
        }
        #endregion

        /// <summary>
        /// The part of a view's visibility state the shading analysis depends on: the region
        /// it clips, the plan view range, which elements it shows and its phase settings. Any
        /// difference makes a view's shading stale.
        /// </summary>
        private sealed class ViewVisibilityState
        {
            /// <summary>
            /// Absolute tolerance used for coordinate and view range comparisons.
            /// </summary>
            private const double Tolerance = 1e-9;

            /// <summary>
            /// Null when the view has no active section box, and likewise for the other nullable
            /// extents; SameBox treats two nulls as equal.
            /// </summary>
            private (XYZ Min, XYZ Max)? sectionBox;
            private (XYZ Min, XYZ Max)? cropBox;
            private (double Bottom, double Top)? viewRange;
            private ElementId phaseId;
            private ElementId phaseFilterId;
            private ElementId scopeBoxId;
            private HashSet<ElementId> designOptionIds;
            /// <summary>
            /// The count and the hash together stand for the visible element set without storing
            /// every id.
            /// </summary>
            private int visibleElementCount;
            private ulong visibleElementHash;

            /// <summary>
            /// The crop box counts only while cropping is active, so switching cropping off changes
            /// the snapshot even if the box itself is unchanged.
            /// </summary>
            internal static ViewVisibilityState Capture(Document document, View view)
            {
                // The clipping input tracks the extents the mesh source clips with.
                var cropBox = view.CropBoxActive ? view.CropBox : null;
                var state = new ViewVisibilityState
                {
                    sectionBox = DaylightAnalysisMeshSource.GetActiveSectionBoxWorldExtents(view),
                    cropBox = cropBox == null ? (ValueTuple<XYZ, XYZ>?)null : DaylightAnalysisMeshSource.WorldExtentsOf(cropBox),
                    viewRange = DaylightAnalysisMeshSource.GetPlanViewRangeWorldExtents(document, view),
                    phaseId = ElementIdParameter(view, BuiltInParameter.VIEW_PHASE),
                    phaseFilterId = ElementIdParameter(view, BuiltInParameter.VIEW_PHASE_FILTER),
                    scopeBoxId = ElementIdParameter(view, BuiltInParameter.VIEWER_VOLUME_OF_INTEREST_CROP),
                    designOptionIds = DaylightAnalysisMeshSource.GetDesignOptionsShownInView(document, view)
                };

                // Order-independent digest of the visible element set.
                var collector = new FilteredElementCollector(document, view.Id)
                    .WhereElementIsNotElementType()
                    .WherePasses(DaylightAnalysisMeshSource.CreateVisibilityCandidateFilter());
                // Collects non-type elements that pass the candidate filter and are visible in
                // this view.
                foreach (var id in collector.ToElementIds())
                {
                    state.visibleElementCount++;
                    // Wrapping addition in the default unchecked context is commutative, so the
                    // digest is the same for any enumeration order.
                    state.visibleElementHash += Mix((ulong)id.Value);
                }

                return state;
            }

            /// <summary>
            /// Compares the cheap integer and id fields before the set and geometry comparisons.
            /// </summary>
            internal bool Matches(ViewVisibilityState other)
            {
                return this.visibleElementCount == other.visibleElementCount
                    && this.visibleElementHash == other.visibleElementHash
                    && phaseId.Equals(other.phaseId)
                    && phaseFilterId.Equals(other.phaseFilterId)
                    && scopeBoxId.Equals(other.scopeBoxId)
                    && designOptionIds.SetEquals(other.designOptionIds)
                    && SameBox(sectionBox, other.sectionBox)
                    && SameBox(cropBox, other.cropBox)
                    && SameRange(viewRange, other.viewRange);
            }

            private static ElementId ElementIdParameter(View view, BuiltInParameter parameter)
                => view.get_Parameter(parameter)?.AsElementId() ?? ElementId.InvalidElementId;

            private static bool SameBox((XYZ Min, XYZ Max)? a, (XYZ Min, XYZ Max)? b)
            {
                // Two missing boxes match; one missing and one present never match.
                if (!a.HasValue || !b.HasValue)
                    return !a.HasValue && !b.HasValue;
                return a.Value.Min.IsAlmostEqualTo(b.Value.Min, Tolerance)
                    && a.Value.Max.IsAlmostEqualTo(b.Value.Max, Tolerance);
            }

            private static bool SameRange((double Bottom, double Top)? a, (double Bottom, double Top)? b)
            {
                // Same null rule as SameBox, applied to the bottom and top elevations.
                if (!a.HasValue || !b.HasValue)
                    return !a.HasValue && !b.HasValue;
                return SameValue(a.Value.Bottom, b.Value.Bottom)
                    && SameValue(a.Value.Top, b.Value.Top);
            }

            /// <summary>
            /// The exact test comes first so equal infinities match, since their difference would
            /// be NaN.
            /// </summary>
            private static bool SameValue(double a, double b) => a == b || Math.Abs(a - b) < Tolerance;

            // splitmix64 finalizer: sum the result for an order-independent digest.
            private static ulong Mix(ulong x)
            {
                // The xor-shift and multiply steps spread each id's bits so that consecutive ids
                // give unrelated values before summing; the multiplications wrap modulo 2^64.
                x ^= x >> 30;
                x *= 0xbf58476d1ce4e5b9ul;
                x ^= x >> 27;
                x *= 0x94d049bb133111ebul;
                x ^= x >> 31;
                return x;
            }
        }
    }
}
