/*
 * Serves the scenario panel page. SetupScenarioHost builds one host, subscribes to view and save
 * events for modeless panels, registers the host under the name OuiScenarioHost, and ties Startup
 * and Shutdown to browser initialization. The host tracks the active document in _activeDocument,
 * which is refreshed at startup, on each view activation, and on demand by some bridged calls.
 * Bridged methods read that document to return model, scenario and geolocation data as JSON
 * strings, set the active scenario, and start saves. FireEvent drops events until Startup sets
 * _frameLoaded, and a save sets _isSaving until the matching save or sync event reports DONE or
 * FAILED.
 */
using Autodesk.Revit.FCC;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.DB.Events;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using System;
using System.Reflection;
using Autodesk.Revit.WebUI.Oui.Scripts;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Threading.Tasks;
using Autodesk.Revit.FCC.FormaConnected;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.WebUI.Oui.ScenarioMicroApps
{

    /// <summary>
    /// Host object for communication with scenario panel.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public sealed class OuiScenarioHost
    {
        private UIApplication _uiApp = null;
        /// <summary>
        /// Supplies the document saved and synchronized events; these are subscribed only for
        /// modeless panels when the scenario connection host is supported.
        /// </summary>
        private UIControlledApplication _uiControlledApp = null;
        /// <summary>
        /// The document every bridged call works on; it follows the last activated view and is not
        /// re-read on each call, except that some calls refresh it when it is null.
        /// </summary>
        private Document _activeDocument = null;

        private Autodesk.UI.Windows.WebOnDesktop.Controls.WebBrowserControl _browserControl;
        /// <summary>
        /// Host API names enabled for this panel; SetupScenarioHost uses
        /// DefaultSupportedScenarioHosts when the caller passes null.
        /// </summary>
        private string[] _supportedScenarioHosts;
        /// <summary>
        /// True from the moment a save or sync command is posted until the matching event reports,
        /// so only saves started through save() produce save-status events.
        /// </summary>
        private bool _isSaving = false;
        /// <summary>
        /// Gate for FireEvent: it is false before Startup and after Shutdown, so events raised at
        /// those times are dropped.
        /// </summary>
        private bool _frameLoaded = false;

        private static readonly string ActiveModelsChangedEventName = "active-models-changed";
        private static readonly string ModelReferenceChangedEventName = "model-reference-changed";
        private static readonly string ScenarioReferenceChangedEventName = "scenario-reference-changed";
        private static readonly string SaveStatusEventName = "save-status";
        private static readonly string HostProcessingStatusChangedEventName = "host-processing-status-changed";
        private static readonly string UpsertModelEventName = "model-updated";

        /// <summary>
        /// Event names the page may use, compared exactly and case-sensitively by isSupportedEvent.
        /// </summary>
        private static readonly string[] SupportedEventNames = new string[]
        {
            ActiveModelsChangedEventName,
            ModelReferenceChangedEventName,
            ScenarioReferenceChangedEventName,
            SaveStatusEventName,
            HostProcessingStatusChangedEventName,
            UpsertModelEventName
        };

        public static readonly string ActiveModelsHost = "ActiveModelsHostV1";
        public static readonly string ScenarioConnectionHost = "ScenarioConnectionHostV1";
        public static readonly string ScenarioReferenceHost = "ScenarioReferenceHostV1";
        /// <summary>
        /// Used when the caller gives no required host APIs, which enables all three.
        /// </summary>
        public static readonly string[] DefaultSupportedScenarioHosts = new string[]
        {
            ActiveModelsHost,
            ScenarioConnectionHost,
            ScenarioReferenceHost,
        };

        #region Public static methods

        /// <summary>
        /// Setup the OuiScenarioHost object and register it as host object in browser control.
        /// </summary>
        /// <param name="application">The current UI application</param>
        /// <param name="cotrolledApp">The controlled application.</param>
        /// <param name="browserControl">The WebBrowserControl in UI panel.</param>
        /// <param name="modeless">Is the UI panel modeless</param>
        /// <param name="requiredHostAPIs">A string array representing the host APIs that are required.</param>
        /// <returns>OuiScenarioHost object.</returns>
        public static OuiScenarioHost SetupScenarioHost(Autodesk.Revit.UI.UIApplication application, Autodesk.Revit.UI.UIControlledApplication cotrolledApp, Autodesk.UI.Windows.WebOnDesktop.Controls.WebBrowserControl browserControl, bool modeless = true, string[] requiredHostAPIs = null)
        {
            if (application == null)
            {
                throw new ArgumentNullException("application");
            }

            if (cotrolledApp == null)
            {
                throw new ArgumentNullException("cotrolledApp");
            }

            if (browserControl == null)
            {
                throw new ArgumentNullException("browserControl");
            }

            if (requiredHostAPIs == null)
            {
                requiredHostAPIs = DefaultSupportedScenarioHosts;
            }

            OuiScenarioHost scenarioHost = new OuiScenarioHost(application, cotrolledApp, browserControl, requiredHostAPIs);

            // Panels that are not modeless get no view or save listeners, so their active document
            // comes only from startup and the on-demand refreshes, and no DONE save status is sent
            // for them.
            if (modeless)
            {
                //These events are only subordinated for modeless panel
                scenarioHost.RegisterEventListeners();
            }

            browserControl.RegisterHostObjects +=
            (object _, RegisterHostObjectsEventArgs e) =>
            {
                // Full host name so a website can't get access to the host script.
                e.RegisterHostObject(nameof(OuiScenarioHost), scenarioHost);
            };
            browserControl.IsBrowserInitializedChanged +=
            (object _, IsBrowerInitializedChangedEventArgs e) =>
            {
                if (e.IsBrowserInitialized)
                {
                    scenarioHost.Startup(modeless);
                }
                else
                {
                    scenarioHost.Shutdown(modeless);
                }
            };

            return scenarioHost;
        }

        #endregion

        #region Private constructor

        private OuiScenarioHost(UIApplication application, UIControlledApplication  cotrolledApp, WebBrowserControl browserControl, string[] supportedScenarioHosts)
        {
            _uiApp = application;
            _browserControl = browserControl;
            _supportedScenarioHosts = supportedScenarioHosts;
            _uiControlledApp = cotrolledApp;
        }

        #endregion

        #region Event Processing

        private async void Startup(bool modeless)
        {
            // During CEF initialization the RegisterHostObjects callback won't have registered any host objects
            if (_browserControl == null)
            {
                return;
            }
            if (Utilities.IsFormaConnectedClientDisabled(_uiApp?.Application))
            {
                return;
            }
            // Set before the document refresh and script injection, so events fired from this
            // point on reach the page.
            _frameLoaded = true;
            // Gives the host an active document even if no view is activated after the panel
            // opens.
            UpdateActiveDocument();
            var script = OuiScriptUtilities.GetScriptContents(typeof(OuiScenarioHost).Assembly, $"{nameof(Autodesk)}.{nameof(Revit)}.{nameof(WebUI)}.{nameof(Oui)}.{nameof(ScenarioMicroApps)}.Scripts", "OuiScenarioHost.js");
            if (!string.IsNullOrEmpty(script))
            {
                var t = _browserControl.AddScriptToExecuteOnDocumentCreated(script);
                if (t != null)
                    await t;
            }
        }

        /// <summary>
        /// Clears every field including the frame flag, so FireEvent drops later events and a later
        /// Startup returns at once because the browser reference is gone.
        /// </summary>
        private async void Shutdown(bool modeless)
        {
            _uiApp = null;
            _uiControlledApp = null;
            _activeDocument = null;
            _browserControl = null;
            _frameLoaded = false;
        }

        #endregion

        #region Event subscribe and raising

        private async void RegisterEventListeners()
        {
            // Subscriptions are made inside EnsureApiContext, whose callback receives the UI
            // application; save and sync handlers are added only when ScenarioConnectionHostV1 is
            // one of the supported hosts.
            await UserInterfaceUtility.Framework.ApiUtils.EnsureApiContext((uiApp) =>
            {
                if (uiApp != null)
                {
                    uiApp.ViewActivated += OnViewActivated;
                }
                if (isSupportedScenarioHost(ScenarioConnectionHost) )
                {
                    if (_uiControlledApp != null)
                    {
                        _uiControlledApp.ControlledApplication.DocumentSynchronizedWithCentral += OnDocumentSynchronizedWithCentral;
                        _uiControlledApp.ControlledApplication.DocumentSaved += OnDocumentSaved;
                    }
                }
            });
        }

        public void FireEvent<T>(string eventName, T data, bool useJSONParse = false)
        {
            if (!_frameLoaded)
            {
                return;
            }
            // useJSONParse is passed as given; UpsertRevitRepresentations passes true for its
            // prebuilt payload string.
            OuiHostEventsManager.Instance.FireEvent(_browserControl, eventName, data, useJSONParse);
        }

        public void UpsertRevitRepresentations()
        {
            // A null or empty payload means no event is sent.
            var representationsPayload = UpsertRepresentationHelper.GetUpsertRevitRepresentationsPayload(_uiApp);
            if (!string.IsNullOrEmpty(representationsPayload))
            {
                this.FireEvent(UpsertModelEventName, representationsPayload, true);
            }
        }


        #endregion

        #region Bridged APIs

        /// <summary>
        /// Both ID getters return an empty string for a missing or non-cloud document; otherwise
        /// they strip the prefix through GetPureId.
        /// </summary>
        private string GetACCHubId()
        {
            if (_activeDocument == null || !_activeDocument.IsModelInCloud)
            {
                return "";
            }
            return GetPureId(_activeDocument.GetHubId());
        }
        private string GetACCProjectId()
        {
            if (_activeDocument == null || !_activeDocument.IsModelInCloud)
            {
                return "";
            }
            return GetPureId(_activeDocument.GetProjectId());
        }

        /// <summary>
        /// Removes only a leading "b."; for example, "b.1234" becomes "1234", while "1234", null
        /// and "" are returned unchanged.
        /// </summary>
        private string GetPureId(string idInDoc)
        {
            if (!string.IsNullOrEmpty(idInDoc) && idInDoc.StartsWith("b."))
            {
                return idInDoc.Substring(2);
            }
            return idInDoc;
        }

        private void OnDocumentSynchronizedWithCentral(object sender, Autodesk.Revit.DB.Events.DocumentSynchronizedWithCentralEventArgs e)
        {
            // Sync events not started by save() are ignored, and the flag is cleared after
            // reporting so a later sync does not report again.
            if (!_isSaving)
            {
                return;
            }

            string status = e.Status != RevitAPIEventStatus.Succeeded ? "FAILED" : "DONE";
            FireEvent(SaveStatusEventName, status);

            _isSaving = false;
        }

        private void OnDocumentSaved(object sender, Autodesk.Revit.DB.Events.DocumentSavedEventArgs e)
        {
            // Only non-workshared cloud documents report through the saved event, and workshared
            // ones report through the sync event, matching the command that save() posted; the
            // tracked active document is checked, not the event's own document.
            if (_activeDocument == null || !_activeDocument.IsModelInCloud || _activeDocument.IsWorkshared || !_isSaving)
            {
                return;
            }

            string status = e.Status != RevitAPIEventStatus.Succeeded ? "FAILED" : "DONE";
            FireEvent(SaveStatusEventName, status);

            _isSaving = false;
        }

        private void OnViewActivated(object sender, Autodesk.Revit.UI.Events.ViewActivatedEventArgs e)
        {
            // Follows the document of the most recently activated view, which can be a different
            // open document from before.
            _activeDocument = e.Document;   
        }

        private void UpdateActiveDocument()
        {
            //avoid the throw of Autodesk.Revit.Exceptions.ArgumentException: UIDocument.GetUIDocument() returned an unknown UIDocument!
            try
            {
                // If this exception is thrown, the previous _activeDocument is kept.
                _activeDocument = _uiApp?.ActiveUIDocument?.Document;
            }
            catch(Autodesk.Revit.Exceptions.ArgumentException)
            { }
        }

        public bool isSupportedEvent(string eventName)
        {
            return Array.Exists(SupportedEventNames, name => name == eventName);
        }

        public bool isSupportedScenarioHost(string hostName)
        {
            // Exact, case-sensitive lookup in the names given at setup.
            return Array.Exists(_supportedScenarioHosts, name => name == hostName);
        }

        public void setScenarioReference(string referenceData)
        {
            // Does nothing without an active cloud document; the JSON text "null" deserializes to
            // null and is also ignored.
            if (_activeDocument == null || !_activeDocument.IsModelInCloud)
                return;
            ScenarioReferenceData reference = JsonSerializer.Deserialize<ScenarioReferenceData>(referenceData);
            if (reference != null)
            {
                // The reference's lineage, version and parent folder URNs become the scenario
                // file, version and folder URNs.
                ScenarioBasicInfo scenarioInfo = new ScenarioBasicInfo()
                {
                    HubId = reference.HubId,
                    ScenarioFileUrn = reference.FileLineageUrn,
                    ScenarioVersionUrn = reference.FileVersionUrn,
                    ScenarioFolderUrn = reference.ParentFolderUrn,
                    ScenarioId = reference.ScenarioId,
                    ProjectId = reference.ProjectId
                };

                var uiProvider = _activeDocument.Application.GetInternalExtendedApiService<Autodesk.Revit.FCC.FormaConnected.IFormaConnectedUIProvider>();
                // If the provider service is missing, the reference is dropped without any notice.
                if (uiProvider != null)
                    uiProvider.SetActiveScenario(_activeDocument, scenarioInfo);
            }
        }

        private ScenarioReferenceData getScenarioReferenceInternal()
        {
            if (_activeDocument == null || !_activeDocument.IsModelInCloud)
                return null;
            var uiProvider = _activeDocument.Application.GetInternalExtendedApiService<Autodesk.Revit.FCC.FormaConnected.IFormaConnectedUIProvider>();
            ScenarioBasicInfo curScenario = uiProvider?.GetActiveScenario(_activeDocument);

            // A missing provider or no active scenario gives an object whose fields are all empty
            // strings, not null, so a cloud document always gets a complete object.
            ScenarioReferenceData scenarioReference = new ScenarioReferenceData()
                {
                    HubId = curScenario?.HubId??"",
                    FileLineageUrn = curScenario?.ScenarioFileUrn??"",
                    FileVersionUrn = curScenario?.ScenarioVersionUrn??"",
                    ParentFolderUrn = curScenario?.ScenarioFolderUrn??"",
                    ScenarioId = curScenario?.ScenarioId??"",
                    ProjectId = curScenario?.ProjectId??""
                };
            return scenarioReference;
        }

        public string getScenarioReference()
        {
            ScenarioReferenceData scenarioReference = getScenarioReferenceInternal();
            // The literal string "null" lets page script JSON-parse the result in every case.
            if (scenarioReference == null)
                return "null";
            return JsonSerializer.Serialize(scenarioReference);
        }


        public string getModelReference()
        {
            // Refreshes on demand so the call works even if no view has been activated since
            // startup.
            if (_activeDocument == null)
            {
                UpdateActiveDocument();
            }
            if (_activeDocument == null || !_activeDocument.IsModelInCloud)
                return "null";
            // Hub and project IDs have any "b." prefix stripped; the URNs and folder ID come
            // straight from the document's cloud model data.
            ModelReferenceData modelReference = new ModelReferenceData()
            {
                HubId = GetACCHubId(),
                ProjectId = GetACCProjectId(),
                FileLineageUrn = _activeDocument.GetCloudModelUrn(),
                ParentFolderUrn = _activeDocument.GetCloudFolderId(false),
                FileVersionUrn = _activeDocument.GetCloudModelPath().GetVersionUrn()
            };
            return JsonSerializer.Serialize(modelReference);
        }

        /// <summary>
        /// Opens the geolocation UI for the active document.
        /// 
        /// This method:
        /// - Checks that there is an active document with a site location
        /// - Obtains the geolocation UI service from the application
        /// - Calls CreateBasicGeolocationAsync without a configuration
        /// - Returns the text part of the result
        /// </summary>
        /// <returns>The text part of the geolocation UI result, or "null" if there is no active document or site location.</returns>
        public async Task<string> openGeolocationUI()
        {
            // Needs an active document with a site location; otherwise the page receives the
            // string "null".
            if (_activeDocument == null || _activeDocument.SiteLocation == null)
            {
                return "null";
            }

            var geolocationProvider = _uiApp.Application.GetInternalExtendedApiService<Autodesk.Revit.UI.Geolocation.IGeolocationUIProvider>();
            var result = await geolocationProvider.CreateBasicGeolocationAsync(null);
            
            return result.Item2;
        }

        public string getGeolocation()
        {
            if (_activeDocument == null || _activeDocument.SiteLocation == null)
            {
                return "null";
            }

            // A site location that is not geolocated also gives "null"; otherwise the JSON from
            // the geolocation base is returned.
            if (!_activeDocument.SiteLocation.IsGeolocated())
            {
                return "null";
            }

            var locationGeolocation = _activeDocument.SiteLocation.GetGeolocationBase();
            return locationGeolocation.GetJson();
        }

        public void save()
        {
            try
            {
                // Every failure path reports FAILED at once through FireEvent; success is reported
                // later by the save or sync event handler.
                if (_activeDocument == null || !_activeDocument.IsModelInCloud)
                {
                    FireEvent(SaveStatusEventName, "FAILED");
                    return;
                }

                // Workshared models are synchronized with central and others are saved, so the
                // matching handler (sync or saved) is the one that clears _isSaving.
                if (_activeDocument.IsWorkshared)
                {
                    RevitCommandId commandId = RevitCommandId.LookupPostableCommandId(PostableCommand.SynchronizeNow);
                    if (commandId == null)
                    {
                        FireEvent(SaveStatusEventName, "FAILED");
                        return;
                    }

                    // The flag is set before posting because the posted command runs later and its
                    // completion event must find the flag already set.
                    _isSaving = true;
                    _uiApp?.PostCommand(commandId);
                }
                else
                {
                    RevitCommandId commandId = RevitCommandId.LookupPostableCommandId(PostableCommand.Save);
                    if (commandId == null)
                    {
                        FireEvent(SaveStatusEventName, "FAILED");
                        return;
                    }

                    _isSaving = true;
                    _uiApp?.PostCommand(commandId);
                }
            }
            catch (Exception ex)
            {
                FireEvent(SaveStatusEventName, "FAILED");
                _isSaving = false;
            }
        }

        public string preConnect()
        {
            if (_activeDocument == null)
            {
                UpdateActiveDocument();
            }
            // "REVIT_NOT_RCM" is returned when there is no active cloud document; an empty string
            // means the page may go ahead.
            if (_activeDocument == null || !_activeDocument.IsModelInCloud)
                return "REVIT_NOT_RCM";

            return string.Empty;
        }

        public void notifyScenarioUpdated()
        {
            try
            {
                // The page sees pending and then success or error; an exception during the
                // scenario sync becomes an error event instead of reaching the caller.
                if (_activeDocument == null)
                {
                    FireEvent(HostProcessingStatusChangedEventName, "error");
                    return;
                }

                FireEvent(HostProcessingStatusChangedEventName, "pending");
                SyncWithScenarioData syncWithScenarioData = new SyncWithScenarioData();
                FormaScenarioOperationUtil.SyncWithScenario(_activeDocument, syncWithScenarioData);
                FireEvent(HostProcessingStatusChangedEventName, "success");
            }
            catch
            {
                FireEvent(HostProcessingStatusChangedEventName, "error");
            }
        }
        #endregion
        
       }
}
