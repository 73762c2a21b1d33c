using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using UserInterfaceUtility.Framework;

using Autodesk.UI.Windows.WebOnDesktop.Controls;
using Autodesk.Revit.WebUI.Oui.Scripts;

using OuiApplication = Autodesk.Revit.ApplicationServices.Application;

namespace Autodesk.Revit.WebUI.Oui.ScenarioMicroApps {
    /// <summary>
    /// This class is the host side of the Settings MicroApp.
    /// It controls the microapp setting like unit system which is synced across multiple frames and/or hosts.
    /// 
    /// The JS side of this is exposed through the ouiHostUtility object
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public sealed class SettingsHost {
        /// <summary>
        /// Wires a settings host into a browser control; the host is registered under
        /// "SettingsHostBridge" and its script is injected each time the browser finishes
        /// initializing. Throws on a null application or control.
        /// </summary>
        public static void SetupSettingsHost(UIApplication application, WebBrowserControl browserControl, bool modeless = true, bool isMainHost = false, bool onlyCloud = false) {
            if (application == null) throw new ArgumentNullException(nameof(application));
            if (browserControl == null) throw new ArgumentNullException(nameof(browserControl));

            // Create new class instance
            var settingHost = new SettingsHost(application, browserControl) {
                IsMainHost = isMainHost   
            };

            // Only modeless frames listen for view activation and keep a document updater; modal
            // frames read the unit system once and get no change events.
            if(modeless) {
                settingHost.RegisterEventListeners();
            }

            // Register host object
            browserControl.RegisterHostObjects += (_, e) => e.RegisterHostObject("SettingsHostBridge", settingHost);

            // Register script
            browserControl.IsBrowserInitializedChanged += (_, e) => {
                // Initialization can flip back and forth; each false clears the host's references,
                // and each true injects the script again.
                if (e.IsBrowserInitialized) {
                    settingHost.Startup(modeless);
                } else {
                    settingHost.Shutdown(modeless);
                }
            };
        }

        /// <summary>
        /// Only the main host appends the ready notification to the injected script.
        /// </summary>
        bool IsMainHost { get; set; } = false;
        
        /// <summary>
        /// Private Constructor 
        /// </summary>
        /// <param name="application"></param>
        /// <param name="browserControl"></param>
        private SettingsHost(UIApplication application, WebBrowserControl browserControl) {
            // A fresh guid per instance lets several hosts each register their own updater against
            // the same add-in id without colliding.
            _uiApp = application;
            _browserControl = browserControl;
            _hostUiApp = application;
            _hostBrowserControl = browserControl;

            // guid part of updater id
            // updater id = addin id + guid part
            _updaterGuidPart = Guid.NewGuid();

            // Reading the active document can throw when it is lost during the call; the host then
            // starts with no document until a view is activated.
            try {
                _activeDocument = _uiApp?.ActiveUIDocument?.Document;
            } catch (Autodesk.Revit.Exceptions.ArgumentException) {
               // Document lost pris to call
            }
        }

        /// <summary>
        /// Runs as async void, so an exception from awaiting script injection is not observed by
        /// the caller.
        /// </summary>
        private async void Startup(bool modeless) {
            _uiApp = _hostUiApp;
            _browserControl = _hostBrowserControl;
            if (_browserControl == null) return;
            try {
                _activeDocument ??= _uiApp?.ActiveUIDocument?.Document;
            } catch (Autodesk.Revit.Exceptions.ArgumentException) {
            }

            // Check for kill switch, and avoid injecting the script if the frame is hidden by kill switch!
            if (Utilities.IsFormaConnectedClientDisabled(_uiApp?.Application)) return;

            // Set before injection so that unit-change events may reach the frame once the script
            // is in place.
            _frameLoaded = true;

            string script = OuiScriptUtilities.GetScriptContents(typeof(SettingsHost).Assembly, "Autodesk.Revit.WebUI.Oui.ScenarioMicroApps.Scripts", "SettingsHost.js");
            if (!string.IsNullOrEmpty(script)) {
                // The ready call is appended after the host utility script so that the object it
                // calls already exists.
                if (IsMainHost) {
                    script += "\n" + "window.ouiHostUtility.notifyOuiHostReady();";
                }

                var busyTask = _browserControl.AddScriptToExecuteOnDocumentCreated(script);
                if (busyTask != null) await busyTask;
            }

            return;
        }

        /// <summary>
        /// After this, updater callbacks see FrameLoaded false and drop events, because the browser
        /// control may already be released.
        /// </summary>
        private async void Shutdown(bool modeless) {
            _uiApp = null;
            _activeDocument = null;
            _browserControl = null;

            _frameLoaded = false;
        }

        /// <summary>
        /// Subscription and updater registration run inside the API context, since Revit events and
        /// UpdaterRegistry must be touched there.
        /// </summary>
        private async void RegisterEventListeners() {
            // Own listeners for this run while the micro app is in the active scenario
            await ApiUtils.EnsureApiContext((uiApp) => {
                if (uiApp != null) {
                    uiApp.ViewActivated += OnViewActivated;
                }
                if(_activeDocument != null) {
                    EnsureSettingsUpdater(_activeDocument);
                }
            });
        }

        /// <summary>
        /// A missing document reports "metric", the same default the updater uses.
        /// </summary>
        public Task<string> GetUnitSystem() {
            return Task.FromResult((_activeDocument?.DisplayUnitSystem ?? DisplayUnit.METRIC) == DisplayUnit.METRIC ? "metric" : "imperial");
        }

        /// <summary>
        /// Re-ensures the updater when focus moves to another document, because its triggers are
        /// removed when a document closes.
        /// </summary>
        void OnViewActivated(object sender, ViewActivatedEventArgs e) {
            // When master active document changes
            if (e.Document != _activeDocument) {
                _activeDocument = e.Document;
                EnsureSettingsUpdater(_activeDocument);
            }
        }

        void OnDocumentClosing(object sender, DocumentClosingEventArgs e) {
            ClearSettingsUpdater(e.Document);
        }

        /// <summary>
        /// No-op for null or invalid documents, when the add-in id is unavailable, or when this
        /// host's updater is already registered for the document.
        /// </summary>
        private void EnsureSettingsUpdater(Document document) {
            if (document == null || !document.IsValidObject)
                return;

            AddInId addinId = _uiApp?.ActiveAddInId;

            if (addinId == null) return;

            // Same add-in id plus guid as in ClearSettingsUpdater, so both resolve to the same
            // registration.
            UpdaterId updaterId = new UpdaterId(_uiApp.ActiveAddInId, _updaterGuidPart);

            if (UpdaterRegistry.IsUpdaterRegistered(updaterId, document))
                return;

            var unitUpdater = new FormaUnitSystemUpdater(updaterId, this);

            // We need to ensure that the updater is registered for the current document
            // Otherwise micro app becomes unusable
            UpdaterRegistry.RegisterUpdater(unitUpdater, _activeDocument, true);

            // Register trigger for updater to react to all document categories
            // Trigger gets automatically deleted as soon as document is closed!
            // That's why we need to reinitialize the updater for each viewActivated event on a document
            var filter = new ElementCategoryFilter((BuiltInCategory)(-1));
            // The category filter together with any change type makes the updater run on every
            // change, so a unit-system change is always caught.
            UpdaterRegistry.AddTrigger(unitUpdater.GetUpdaterId(), filter, Element.GetChangeTypeAny());

            // Closing unregisters the updater so that it does not outlive the document.
            document.DocumentClosing += OnDocumentClosing;
        }

        /// <summary>
        /// Also a no-op when the add-in id is unavailable, which happens after Shutdown has nulled
        /// the application reference.
        /// </summary>
        private void ClearSettingsUpdater(Document document) {
            if (document == null)
                return;

            AddInId addInId = _uiApp?.ActiveAddInId;
            if (addInId == null) return;

            UpdaterId updaterId = new UpdaterId(_uiApp.ActiveAddInId, _updaterGuidPart);

            if (!UpdaterRegistry.IsUpdaterRegistered(updaterId, document))
                return;

            // NOTE: Updater uses PublicDocument __access__, so need to use UnregisterUpdaterInternal to avoid crash
            UpdaterRegistry.UnregisterUpdaterInternal(updaterId, document);
            // The handler is detached only after a successful unregister; early returns leave the
            // subscription in place.
            document.DocumentClosing -= OnDocumentClosing;
        }

        /// <summary>
        /// Called from the updater on every document change, so the frame may receive the same unit
        /// value repeatedly.
        /// </summary>
        public void FireUnitChangeEvent(string newUnit) {
            // Guard: If the frame has been released from the page,
            // accessing browserControl will crash Revit.
            if (!_frameLoaded) {
                return;
            }

            OuiHostEventsManager.Instance.FireEvent(_browserControl, UnitSystemChangeEvent, newUnit);
        }

        // Constants
        static readonly string UnitSystemChangeEvent = "unit-system-change";

        /// <summary>
        /// Only "unit-system-change" is recognised.
        /// </summary>
        public bool isSupportedEvent(string eventName) => UnitSystemChangeEvent== eventName;

        bool _frameLoaded = false;
        internal bool FrameLoaded => _frameLoaded;

        private UIApplication _uiApp = null;
        private Document _activeDocument = null;
        private WebBrowserControl _browserControl = null;

        private readonly UIApplication _hostUiApp;
        private readonly WebBrowserControl _hostBrowserControl;

        private Guid _updaterGuidPart = Guid.Empty;
    }

    class FormaUnitSystemUpdater : IUpdater {

        private static string _updaterName = "Forma Units Updater";
        private static string _additionalInfo = "Used for getecting unit change in project and trigger required events";
        private static ChangePriority _changePriority = ChangePriority.FormaViewer;
        private UpdaterId _updaterId;
        private SettingsHost _host;

        public FormaUnitSystemUpdater(UpdaterId updaterId, SettingsHost settingsHost) {
            _updaterId = updaterId;
            _host = settingsHost;
        }
        /// <summary>
        /// Fires on any element change; whether the value actually changed is left to the panel.
        /// </summary>
        public void Execute(UpdaterData data) {
            if (data == null) {
                return;
            }

            if(_host == null || !_host.FrameLoaded) {
                return;
            }

            // Reads the document passed to the updater rather than the host's active document, so
            // the value matches the document that changed.
            var newUnit = (data.GetDocument()?.DisplayUnitSystem ?? DisplayUnit.METRIC) == DisplayUnit.METRIC ? "metric" : "imperial";

            _host?.FireUnitChangeEvent(newUnit);
        }

        public string GetAdditionalInformation() => _additionalInfo;

        public ChangePriority GetChangePriority() => _changePriority;

        public UpdaterId GetUpdaterId() => _updaterId;

        public string GetUpdaterName() => _updaterName;
    }
}
