/*
 * Builds a COM-visible host object that the error page running in a WebBrowserControl can call,
 * and that sends messages back to that page. SetupErrorHost creates the host and exposes it to
 * page script as "HostApp". It also ties registration with WebUIThemeManager to whether the
 * browser is initialized. Outbound messages are JSON arrays whose first item names the message;
 * ShowError and NotifyThemeChanged post them on the control's dispatcher. Inbound calls from the
 * page report the current theme and language, open help or a URL, or run the retry and close
 * actions supplied at setup.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using Autodesk.FCC.Abstractions;
using Autodesk.Revit.UI;
using Autodesk.Revit.WebUI.Oui.ScenarioMicroApps.Properties;
using Autodesk.UI.Windows.WebOnDesktop;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using Autodesk.Revit.UI.Events;
using UserInterfaceUtility.Framework;
using UserInterfaceUtility.Framework.Locale;
using Newtonsoft.Json;

namespace Autodesk.Revit.WebUI.Oui.ScenarioMicroApps
{
    /// <summary>
    /// COM visibility is needed because SetupErrorHost hands this instance to the browser as a host
    /// object.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public sealed class WebUIErrorHost : IWebUIErrorHost
    {
        private readonly IUIApplication _uiApp;
        private readonly WebBrowserControl _browserControl;
        /// <summary>
        /// Optional actions that run on the control's dispatcher when the page asks to retry or to
        /// close.
        /// </summary>
        private readonly Action? _onRetryCallback;
        private readonly Action? _onCloseCallback;

        /// <summary>
        /// This is the only way to create a host, because the constructor is private. The lambdas
        /// it subscribes capture the host, so the browser control's events keep it reachable.
        /// </summary>
        public static IWebUIErrorHost SetupErrorHost(IUIApplication application, WebBrowserControl browserControl, Action? onRetryCallback, Action? onCloseCallback)
        {
            if (application == null)
                throw new ArgumentNullException(nameof(application));
            if (browserControl == null)
                throw new ArgumentNullException(nameof(browserControl));

            var errorHost = new WebUIErrorHost(application, browserControl, onRetryCallback, onCloseCallback);
            
            // Set up COM object registration
            browserControl.RegisterHostObjects += (_, e) => e.RegisterHostObject("HostApp", errorHost);
            
            // Set up browser initialization
            browserControl.IsBrowserInitializedChanged += (_, args) =>
            {
                // Theme registration follows the browser's lifetime: it is added when the browser
                // becomes ready and removed when it is torn down.
                if (args.IsBrowserInitialized)
                    errorHost.Startup();
                else
                    errorHost.Shutdown();
            };
            
            return errorHost;
        }

        private WebUIErrorHost(IUIApplication application, WebBrowserControl browserControl, Action? onRetryCallback, Action? onCloseCallback)
        {
            _uiApp = application;
            _browserControl = browserControl;
            _onRetryCallback = onRetryCallback;
            _onCloseCallback = onCloseCallback;
        }

        /// <summary>
        /// Because this is async void, the catch below is what stops a failure in registration from
        /// escaping. Registration runs with the UIApplication that EnsureApiContext passes to the
        /// lambda.
        /// </summary>
        private async void Startup()
        {
            try
            {
                // Ensure we're running in a proper Revit API context using the standardized async approach
                await ApiUtils.EnsureApiContext((uiApp) =>
                {
                    // Initialize WebUIThemeManager for theme change notifications
                    WebUIThemeManager.RegisterErrorHost(this, uiApp);
                });
            }
            catch (Exception)
            {
            }
        }

        private void Shutdown()
        {
            // Unregister from WebUIThemeManager
            WebUIThemeManager.UnregisterErrorHost(this);
        }

        /// <summary>
        /// Accepts a callback from the page but keeps nothing.
        /// </summary>
        public void setJavaScriptCallback(object callback)
        {
        }

        /// <summary>
        /// Displays an error through the current browser control web message channel
        /// </summary>
        /// <param name="errorType">Type of error (e.g. "UserOffline", "ServiceDown")</param>
        /// <param name="errorDetails">Detailed error information in JSON format</param>
        public void ShowError(string errorType, string? errorDetails = null)
        {
            if (_browserControl == null) return;
            
            try
            {
                // Date handling is turned off so date-like strings stay strings when the message
                // is serialized again. For example, errorType "ServiceDown" with details
                // {"code":5} is posted as ["ShowError","ServiceDown",{"code":5}].
                var errorDetailsObject = string.IsNullOrEmpty(errorDetails) 
                    ? new { message = "Error occurred" } 
                    : JsonConvert.DeserializeObject(errorDetails, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
                    
                var showErrorMessage = new object[] { "ShowError", errorType, errorDetailsObject };
                var json = JsonConvert.SerializeObject(showErrorMessage);

                // BeginInvoke queues the post on the control's UI thread, so callers on other
                // threads can use this method and return without waiting.
                _browserControl.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, () =>
                {
                    try
                    {
                        _browserControl.PostWebMessage(json);
                    }
                    catch (Exception)
                    {
                        // Ignore if control is disposed
                    }
                });
            }
            catch (Exception)
            {
                // Ignore if JSON serialization fails
            }
        }

        /// <summary>
        /// Notify theme change to Error UI
        /// </summary>
        /// <param name="newTheme">The new theme (0=Light, 1=Dark)</param>
        public void NotifyThemeChanged(int newTheme)
        {
            if (_browserControl == null) return;
            
            try
            {
                // A dark theme is sent as ["ThemeChanged",1].
                var themeChangeMessage = new object[] { "ThemeChanged", newTheme };
                var json = JsonConvert.SerializeObject(themeChangeMessage);

                _browserControl.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, () =>
                {
                    try
                    {
                        _browserControl.PostWebMessage(json);
                    }
                    catch (Exception)
                    {
                        // Ignore if control is disposed
                    }
                });
            }
            catch (Exception)
            {
                // Ignore if JSON serialization fails
            }
        }

        public int getCurrentTheme()
        {
            try
            {
                // If Revit throws while reading the theme, the page still gets a usable value.
                return (int)UIThemeManager.CurrentTheme;
            }
            catch (Autodesk.Revit.Exceptions.ApplicationException)
            {
                return 0; // Default to light theme
            }
        }

        public string getLanguage()
        {
            // If _uiApp or its Application is null, null is passed to the converter, and "en" is
            // returned when the converter yields null.
            return LocaleHelper.convertLanguage(_uiApp?.Application?.Language.ToString()) ?? "en";
        }

        public void launchHelp(string contextID)
        {
            // Treats the string as a help context id; launchUrl below passes its string to the
            // same helper as a URL.
            ContextualHelp contextualHelp = new ContextualHelp(ContextualHelpType.ContextId, contextID);
            contextualHelp.Launch();
        }

        public void launchUrl(string url)
        {
            ContextualHelp contextualHelp = new ContextualHelp(ContextualHelpType.Url, url);
            contextualHelp.Launch();
        }

        public void handleErrorRetry()
        {
            // The callback is queued on the UI thread, so the page's call returns before the retry
            // runs.
            _browserControl?.Dispatcher.BeginInvoke(_onRetryCallback);
        }

        public void closeErrorWindow()
        {
            _browserControl?.Dispatcher.BeginInvoke(_onCloseCallback);
        }
    }
}
