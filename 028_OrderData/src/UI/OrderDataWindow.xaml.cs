using Autodesk.OrderData;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Geolocation.Services;
using Autodesk.Revit.DB.Geolocation.Services.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.WebUI.Oui;
using Autodesk.UI.Windows;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using Autodesk.Revit.WebUI.Oui.Scripts;
using System.Windows.Input;
using Autodesk.FCC.Abstractions;
using System.Windows.Threading;
using Autodesk.Revit.FCC.FormaConnected;

namespace OrderData.UI
{
    /// <summary>
    /// OrderDataWindow.xaml 的交互逻辑
    /// </summary>
    public partial class OrderDataWindow : ChildWindow, IFormaMicroApp
    {
        /// <summary>
        /// The same key is used to register, to set up the management host and to unregister, so a
        /// later open can register it again without a clash.
        /// </summary>
        public static readonly string UrlKeyForManagement = "OrderContextualData";
        /// <summary>
        /// Single live window; it is cleared only in the Closed handler set up in GetInstance.
        /// </summary>
        private static OrderDataWindow m_instance = null;

        // GetInstance must be called on UI thread, otherwise ChildWindow.SetParent will fail.
        // WebUI FCC will call GetInstance and also need to be called on UI thread.
        public static OrderDataWindow GetInstance(UIApplication uiApplication, string url)
        {
            if (m_instance == null)
            {
                // Captured before the window exists, so unregistering targets the document that
                // was active when the window opened, even if another document is active at close
                // time.
                var openedDoc = uiApplication?.ActiveUIDocument?.Document;
                m_instance = new OrderDataWindow(uiApplication, url);
                // On close, the micro app is unregistered from the document it was opened on before the
                // singleton is cleared, so a later open can register the same key again.
                m_instance.Closed += (s, e) =>
                {
                    var doc = openedDoc;
                    // The document may already have been closed before the window, and then
                    // nothing is unregistered.
                    if (doc != null && doc.IsValidObject)
                    {
                        var service = doc.Application.GetInternalExtendedApiService<Autodesk.Revit.WebUI.MicroAppManagement.IMicroAppManagementCollector>();
                        if (service != null)
                        {
                            service.UnRegisterMicroApp(doc, UrlKeyForManagement);
                        }
                    }
                    m_instance = null;
                };
            }

            // Later calls return the existing window and ignore the new uiApplication and url
            // arguments.
            return m_instance;
        }

        private string m_relativeURL = string.Empty;
        /// <summary>
        /// Stays empty if InitializeWebView returns early because the document or provider is
        /// missing.
        /// </summary>
        private string m_fullUrl = string.Empty;

        private OrderDataInterop m_orderDataHost;
        private UIApplication m_uiApplication;
        private Autodesk.Revit.WebUI.Oui.ScenarioMicroApps.FormaMicroAppErrorHandler m_errorHandler;

        /// <summary>
        /// Name under which the page's script reaches the OrderDataInterop object.
        /// </summary>
        private const string m_orderDataHostName = "OrderDataHostInternal";

        public OrderDataWindow(UIApplication uiApplication, string url)
        {
            m_uiApplication = uiApplication;
            m_relativeURL = url;

            // It needs to be owned by a Windows, otherwise it will show up behind Revit's main window.
            // Every time reopen contextual data panel, it will create a new process and will always has the problem.
            SetParent(Process.GetCurrentProcess().MainWindowHandle);

            InitializeComponent();

            // Runs after InitializeComponent because it uses the browser control that
            // InitializeComponent creates.
            InitializeWebView();
        }

        private void InitializeWebView()
        {
            var doc = m_uiApplication?.ActiveUIDocument?.Document;
            if (doc == null)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("doc is null.", "Sam Example", "01/16/2025", 73, "F:\\Ship_4_0\\2027_px64\\RevitAdditions\\Source\\Addins\\MassSite\\OrderData\\UI\\OrderDataWindow.xaml.cs");
                return;
            }

            var uiProvider = doc.Application.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
            if (uiProvider == null)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("uiProvider is null.", "Sam Example", "01/16/2025", 80, "F:\\Ship_4_0\\2027_px64\\RevitAdditions\\Source\\Addins\\MassSite\\OrderData\\UI\\OrderDataWindow.xaml.cs");
                return;
            }

            // The base host and relative URL are joined with no separator added, so the relative
            // URL must carry any separator the host needs.
            var uriBuilder = new OrderDataWindowUriBuilder(uiProvider.GetFormaBaseHost() + m_relativeURL);
            // Hosts a web page in a Revit child window that exists once at a time and talks to the
            // page through a COM-visible host object. GetInstance creates the window; the
            // constructor parents it to Revit and builds the full URL from the provider's base
            // host plus the relative URL, then sets up an error handler and starts the page.
            // SetupMicroAppHosts registers the host objects, injects a startup script once the
            // browser is ready, and registers the page with the document's management service. The
            // window's Closed handler unregisters it and clears the singleton. OrderDataInterop
            // answers calls from the page, such as the site location as WGS84 degrees in JSON.
            m_fullUrl = uriBuilder.GetUri(m_uiApplication.Application);

            // The first callback retries by reloading the full URL; the second closes the window.
            m_errorHandler = new Autodesk.Revit.WebUI.Oui.ScenarioMicroApps.FormaMicroAppErrorHandler(m_uiApplication, browser, () =>
            {
                browser.Address = m_fullUrl;
            },
            () =>
            {
                Close();
            });


            FormaMicroAppInitializeHelper.InitializeMicroApp(this, browser, m_fullUrl);
        }

        public void SetupMicroAppHosts()
        {
            var doc = m_uiApplication?.ActiveUIDocument.Document;
            if (doc == null)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("doc is null.", "Sam Example", "01/16/2025", 104, "F:\\Ship_4_0\\2027_px64\\RevitAdditions\\Source\\Addins\\MassSite\\OrderData\\UI\\OrderDataWindow.xaml.cs");
                return;
            }

            // Register Host Objects
            m_orderDataHost = new OrderDataInterop(m_uiApplication);
            OuiStandardHost.SetupStandardHost(browser);
            // Each RegisterHostObjects event registers the same interop instance, so page calls
            // share its state.
            browser.RegisterHostObjects += (s, e) => e.RegisterHostObject(m_orderDataHostName, m_orderDataHost);

            // Add script to execute on Document Creation
            browser.IsBrowserInitializedChanged += (_, e) => {
                // The script is injected only once the browser reports it is initialized;
                // injecting earlier would have no target.
                if (e.IsBrowserInitialized) Startup();
            };

            Autodesk.Revit.WebUI.Oui.ScenarioMicroApps.SettingsHost.SetupSettingsHost(m_uiApplication, browser);
            Autodesk.Revit.WebUI.Oui.ScenarioMicroApps.OuiScenarioHost.SetupScenarioHost(m_uiApplication, OrderDataApp.UIControlApp, browser, false,
                new string[]
                {
                    Autodesk.Revit.WebUI.Oui.ScenarioMicroApps.OuiScenarioHost.ActiveModelsHost,
                    Autodesk.Revit.WebUI.Oui.ScenarioMicroApps.OuiScenarioHost.ScenarioReferenceHost
                });
            // These names are the host objects the management host reports as available to the
            // page.
            Autodesk.Revit.WebUI.MicroAppManagement.MicroAppManagementHost.SetupMicroAppManagementHost(m_uiApplication, doc, browser, UrlKeyForManagement,
                new string[]
                {
                    "ActiveModelsHostV1",
                    "MicroAppManagementHostV1",
                    "OrderDataHost",
                    "ScenarioReferenceHostV1",
                    "SettingsHostV1",
                    "StandardHost"
                }
            );

            var service = doc.Application.GetInternalExtendedApiService<Autodesk.Revit.WebUI.MicroAppManagement.IMicroAppManagementCollector>();
            if (service != null)
            {
                // The URL callback accepts every URL; the close callback closes the current window
                // through the singleton.
                service.RegisterMicroApp(doc, UrlKeyForManagement,
                    (url) =>
                    {
                        return Task.FromResult(true);
                    },
                    () =>
                    {
                        var wnd = GetInstance(m_uiApplication, m_relativeURL);
                        wnd?.Close();
                        return Task.CompletedTask;
                    });
            }

        }

        public string GetLocalPath()
        {
            // m_orderDataHost is set only in SetupMicroAppHosts, so this relies on that method
            // having run.
            return m_orderDataHost.LocalPath;
        }

        async private void Startup()
        {
            // Reads the script embedded in the interop assembly; if it is empty or missing,
            // nothing is injected and the page runs without it.
            var scriptContents = OuiScriptUtilities.GetScriptContents(typeof(OrderDataInterop).Assembly, "OrderData.Scripts", "OrderDataHostR3.js");
            if (string.IsNullOrEmpty(scriptContents)) {
                return;
            }
            // The script is registered to run when each document is created in the browser, so it
            // is in place for every page load, not only the current one.
            await browser.AddScriptToExecuteOnDocumentCreated(scriptContents);
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Escape closes the window, which runs the Closed handler and unregisters the page.
            if(e.Key == Key.Escape)
            {
                Close();
            }
        }
    }

    /// <summary>
    /// **Update this class only if this is necessary**
    /// This class must be registered for COM visibility.
    /// </summary>
    [ComVisibleAttribute(true)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public class OrderDataInterop
    {
        private UIApplication m_uiApplication;

        public string LocalPath = string.Empty;

        public OrderDataInterop(UIApplication uiApplication)
        {
            m_uiApplication = uiApplication;
        }

        /// <summary>
        /// Records a success usage event, then shows and refreshes the connected panel; with no
        /// active document the provider is null and both panel calls are skipped.
        /// </summary>
        public Task OnModelComplete(string message)
        {
            // Write ADP Data
            var adpParams = new Dictionary<string, string>
            {
                { "Rvt.Attr.OrderSuccess", "true" }
            };
            OrderDataApp.AdpDataCollector.CollectADPData("Rvt.OrderData.OrderSuccess", adpParams);

            var uiProvider = m_uiApplication.ActiveUIDocument?.Document?.Application.GetInternalExtendedApiService< IFormaConnectedUIProvider> ();
            uiProvider?.ShowFormaConnectedPanel();
            uiProvider?.UpdateFormaConnectedPanelUrl();

            return Task.CompletedTask;
        }

        public string GetGeolocation()
        {
            var doc = m_uiApplication?.ActiveUIDocument?.Document;
            if (doc == null)
            {
                return string.Empty;
            }

            var siteLocation = doc.SiteLocation;
            // SiteLocation stores radians; for example 0.7854 rad becomes about 45.0 degrees.
            var longitude = siteLocation.Longitude * 180.0 / Math.PI;
            var latitude = siteLocation.Latitude * 180.0 / Math.PI;

            // Only geolocated sites yield JSON; otherwise it is null and the reprojection below is
            // skipped.
            var geolocationJson = doc.SiteLocation.IsGeolocated()
                ? doc.SiteLocation.GetGeolocationBase()?.GetJson()
                : null;

            // GIS/Relative sites carry a non-WGS84 geographic CRS; convert to WGS84 for Forma.
            // Fallback sites are already WGS84 and skip this branch entirely.
            if (!string.IsNullOrWhiteSpace(geolocationJson) &&
                !TryConvertToWGS84(geolocationJson, latitude, longitude, out latitude, out longitude))
            {
                // After a failed conversion latitude and longitude still hold the unconverted
                // degrees, because TryConvertToWGS84 presets its outputs to its inputs.
                WriteGeolocationWarning(
                    "Could not reproject the site location to WGS84; publishing it unconverted. " +
                    "If this site uses a non-WGS84 geographic datum, Forma will place it at the " +
                    $"wrong location. Latitude={latitude}, Longitude={longitude}.");
            }

            // Serializes to lowercase keys, so 45.0 and 7.5 become
            // {"latitude":45.0,"longitude":7.5}.
            var retVal = new
            {
                latitude = latitude,
                longitude = longitude
            };

            return Newtonsoft.Json.JsonConvert.SerializeObject(retVal);
        }

        protected virtual bool TryConvertToWGS84(
            string geolocationJson, double latitude, double longitude,
            out double wgs84Latitude, out double wgs84Longitude)
        {
            // Presetting the outputs means every false return hands the caller back its own
            // values.
            wgs84Latitude = latitude;
            wgs84Longitude = longitude;

            // DO NOT use UIDocument.GetExtendedApi(); the internal API SkyLab registers on
            // in Ad Astra does not resolve it.
            var transforms = m_uiApplication?.ActiveUIDocument?.Document?.Application
                ?.GetInternalExtendedApiService<GeoTransformsProvider>();
            if (transforms == null)
            {
                WriteGeolocationWarning(
                    "The geolocation transform service is unavailable, so the site location cannot be " +
                    "reprojected to WGS84.");
                return false;
            }

            try
            {
                // A false result without an exception returns false and posts no warning.
                if (!transforms.TryTransformCoordinateToWGS84(geolocationJson, latitude, longitude, out var convertedLatitude, out var convertedLongitude))
                {
                    return false;
                }

                wgs84Latitude = convertedLatitude;
                wgs84Longitude = convertedLongitude;
                return true;
            }
            catch (GeolocationException ex)
            {
                // A bad CRS definition in Revit's project geodetic list throws GeolocationException.
                WriteGeolocationWarning(
                    "The WGS84 reprojection threw a GeolocationException: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Virtual, so a subclass can send geolocation warnings elsewhere.
        /// </summary>
        protected virtual void WriteGeolocationWarning(string message)
        {
            Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(
                message, "Sam Example", "08/17/2026", 329,
                "F:\\Ship_4_0\\2027_px64\\RevitAdditions\\Source\\Addins\\MassSite\\OrderData\\UI\\OrderDataWindow.xaml.cs");
        }

        public string[] GetSupportedDataTypes()
        {
            var supportedDataType = Autodesk.Revit.WebUI.Oui.ScenarioMicroApps.Utilities.DefaultSupportedDataTypes;

            // Passes the default data type set through the shared utility and returns what it
            // gives back.
            return Autodesk.Revit.WebUI.Oui.ScenarioMicroApps.Utilities.GetSupportedDataTypes(supportedDataType);
        }
    }

    /// <summary>
    /// Declare a new UriBuilder class to set a custom BaseUri
    /// </summary>
    class OrderDataWindowUriBuilder : OuiUriBuilder
    {
        /// <summary>
        /// Name handed to the base builder.
        /// </summary>
        static string _microAppName = "order data";
        string _baseUri;
        public OrderDataWindowUriBuilder(string url) : base(_microAppName)
        {
            _baseUri = url;
        }

        /// <summary>
        /// Ignores the host environment and region and always returns the full URL given to the
        /// constructor.
        /// </summary>
        protected override string GetBaseUri(OuiHostEnv hostEnv, string region)
        {
            return _baseUri;
        }
    }
}
