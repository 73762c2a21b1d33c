/*
 * Connects the model list web panel to the active document. SetupModelListPanelHost registers one
 * instance as ModelListPanelHostBridge and ties Startup and Shutdown to browser initialization.
 * Startup injects the embedded ModelListPanelHost.js into each new document unless the scenario
 * client is disabled, and Shutdown clears both fields. Page script then calls the bridged methods.
 * These sync a cloud document with its scenario, report the operations the contextual data
 * converter supports as camelCase JSON, and run an ownership transfer while pushing status events
 * to the page.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.FCC;
using Autodesk.Revit.UI;
using Autodesk.Revit.WebUI.Oui.Scripts;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Newtonsoft.Json.Serialization;
using Autodesk.Revit.FCC.ContextualData;
using Autodesk.Revit.DB.Geolocation;


namespace Autodesk.Revit.WebUI.Oui.ScenarioMicroApps
{
    /// <summary>
    /// Host object for communication with model list panel.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public sealed class ModelListPanelHost
    {
        /// <summary>
        /// Set by the constructor and cleared by Shutdown; once _browserControl is null, Startup
        /// returns early.
        /// </summary>
        private UIApplication _uiApp;
        private WebBrowserControl _browserControl;

        private static readonly string OwnerShipTransferStatusEventName = "ownershipTransferStatus";
        /// <summary>
        /// Event names the page may use; isSupportedEvent tests membership with an exact,
        /// case-sensitive comparison.
        /// </summary>
        private static readonly string[] SupportedEvents = new string[]
        {
            OwnerShipTransferStatusEventName
        };


        #region Public static methods

        public static void SetupModelListPanelHost(Autodesk.Revit.UI.UIApplication application, Autodesk.UI.Windows.WebOnDesktop.Controls.WebBrowserControl browserControl)
        {
            if (application == null)
            {
                throw new ArgumentNullException("application");
            }

            if (browserControl == null)
            {
                throw new ArgumentNullException("browserControl");
            }

            // Both event handlers share this one instance, so startup, shutdown and page calls all
            // work on the same fields.
            var modelListHost = new ModelListPanelHost(application, browserControl);
            browserControl.RegisterHostObjects +=
            (object _, RegisterHostObjectsEventArgs e) =>
            {
                // Full host name so a website can't get access to the host script.
                e.RegisterHostObject("ModelListPanelHostBridge", modelListHost);
            };
            browserControl.IsBrowserInitializedChanged +=
            (object _, IsBrowerInitializedChangedEventArgs e) =>
            {
                if (e.IsBrowserInitialized)
                {
                    modelListHost.Startup();
                }
                else
                {
                    modelListHost.Shutdown();
                }
            };
        }

        #endregion

        #region Private constructor

        private ModelListPanelHost(UIApplication application, WebBrowserControl browserControl)
        {
            _uiApp = application;
            _browserControl = browserControl;
        }

        #endregion

        #region Event Processing

        private async void Startup()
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
            // The nameof parts build the namespace
            // Autodesk.Revit.WebUI.Oui.ScenarioMicroApps.Scripts; if the script is empty, nothing
            // is injected.
            var script = OuiScriptUtilities.GetScriptContents(typeof(ModelListPanelHost).Assembly, $"{nameof(Autodesk)}.{nameof(Revit)}.{nameof(WebUI)}.{nameof(Oui)}.{nameof(ScenarioMicroApps)}.Scripts", "ModelListPanelHost.js");
            if (!string.IsNullOrEmpty(script))
            {
                var t = _browserControl.AddScriptToExecuteOnDocumentCreated(script);
                if (t != null)
                    await t;
            }
        }

        private async void Shutdown()
        {
            _uiApp          = null;
            _browserControl = null;
        }

        #endregion

        #region Bridged APIs

        public bool isSupportedEvent(string eventName)
        {
            // For example, "ownershipTransferStatus" returns true and "OwnershipTransferStatus"
            // returns false.
            return Array.Exists(SupportedEvents, name => name == eventName);
        }

        /// <summary>
        /// Sends through the shared events manager using the browser control current at call time;
        /// useJSONParse is passed through unchanged.
        /// </summary>
        public void FireEvent<T>(string eventName, T data, bool useJSONParse = false)
        {
            OuiHostEventsManager.Instance.FireEvent(_browserControl, eventName, data, useJSONParse);
        }


        public void provideRenderableData(string modelDataListJson)
        {
            // Does nothing when there is no active document or when the document is not a cloud
            // model.
            if (_uiApp?.ActiveUIDocument?.Document is not Document document || !document.IsModelInCloud)
            {
                return;
            }
            var data = new SyncWithScenarioData();
            data.CheckDisconnect = false;
            FormaScenarioOperationUtil.SyncWithScenario(document, data);
        }

        public Task<string> getSupportedOperations()
        {
            var converter = _uiApp.Application.GetInternalExtendedApiService<IContextualDataConverter>();
            // If no converter service exists, the page gets an empty JSON array instead of an
            // error.
            if (converter == null)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("Contextual Data Provider not found!", "Sam Example", "10/20/2025", 149, "F:\\Ship_4_0\\2027_px64\\RevitAdditions\\Source\\Addins\\WebUI\\ScenarioMicroApps\\ModelListPanelHost.cs");
                return Task.FromResult("[]");
            }
            // Null properties are dropped and names are camelCased; for example, a property Name
            // is serialized as name.
            var settings = new JsonSerializerSettings()
            {
                NullValueHandling = NullValueHandling.Ignore,
                ContractResolver = new CamelCasePropertyNamesContractResolver()
            };
            var supportedOperations = converter.GetSupportedOperations();
            var json = JsonConvert.SerializeObject(supportedOperations, settings);
            return Task.FromResult(json);
        }

        public async Task<string> transferOwnership(string ownershipTransferData)
        {
            // The page is told the transfer is in progress before the conversion starts, so it can
            // show progress while the conversion is awaited.
            this.FireEvent(OwnerShipTransferStatusEventName, OwnershipTransferStatusEnum.IN_PROGRESS.ToString());

            var converter = _uiApp.Application.GetInternalExtendedApiService<IContextualDataConverter>();
            bool transferResult;
            try
            {
                // A missing converter, a false result and any exception all count as failure.
                transferResult = converter != null && await converter.Convert(ownershipTransferData);
            }
            catch (Exception)
            {
                transferResult = false;
            }

            // The same outcome is pushed as an event and also returned, so event listeners and the
            // awaiting caller both see the same DONE or FAILED value.
            if (transferResult)
            {
                this.FireEvent(OwnerShipTransferStatusEventName, OwnershipTransferStatusEnum.DONE.ToString());
            }
            else
            {
                this.FireEvent(OwnerShipTransferStatusEventName, OwnershipTransferStatusEnum.FAILED.ToString());
            }

            return transferResult ? OwnershipTransferStatusEnum.DONE.ToString() : OwnershipTransferStatusEnum.FAILED.ToString();
        }

        #endregion
    }
}
