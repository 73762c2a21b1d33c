/*
 * Hosts the changes-details web page in a Revit dockable pane. The constructor resolves the page
 * address, language and theme, creates the interop object, registers it for host events and
 * exposes it to JavaScript as "HostApp", and records browser startup analytics. Calls from the
 * controller are marshalled onto the UI dispatcher before reaching the interop. Because
 * constructor failures are only written to the console, `HostApp` may be null, and the public
 * methods check for that.
 */
using Autodesk.LightboxDB;
using Autodesk.LightboxDB.Analytics;
using Autodesk.LightboxUI.ChangesReview;
using Autodesk.LightboxUI.WebUI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Autodesk.LightboxUI.ChangesDetails
{
    public partial class ChangesDetailsPanePage : Page, IDockablePaneProvider
    {
        private ChangesDetailsBrowserInterop HostApp { get; set; }

        private string _language = "en";

        public ChangesDetailsPanePage(LanguageType language)
        {
            InitializeComponent();

            try
            {
                ConfigurationHelper.Instance.Initialize();

                InitializeWebPageAddress();
                browser.FrameLoaded += OnFrameLoaded;

                // Languages without a mapping keep the default "en".
                if (LightboxDB.ConfigurationHelper.SupportedLanguages.ContainsKey(language))
                {
                    _language = LightboxDB.ConfigurationHelper.SupportedLanguages[language];
                }

                UITheme theme = UITheme.Dark;
                // If the current theme cannot be read, the page starts with the dark theme.
                try { theme = UIThemeManager.CurrentTheme; } catch (Exception) { }

                HostApp = new ChangesDetailsBrowserInterop(browser, _language, theme);
                EventDispatcher.Instance.AddObserver(HostApp);

                browser.RegisterHostObjects += (s, e) =>
                {
                    e.RegisterHostObject("HostApp", HostApp);
                };

                // This handler returns early unless the browser is initialized, so its analytics
                // always report "success". Failures are reported by the separate handler below.
                browser.IsBrowserInitializedChanged += (a, e) =>
                {
                    if (!e.IsBrowserInitialized)
                        return;

                    _ = browser.Dispatcher.BeginInvoke(() =>
                    {
                        Dictionary<string, string> adpAnalytics = new Dictionary<string, string>
                        {
                            { "BrowserVersion", e.BrowserVersion },
                            { "AdditionalBrowserArguments", WebBrowserControl.AdditionalBrowserArguments },
                            { "InitializationResult", e.IsBrowserInitialized ? "success" : "fail" }
                        };

                        LightboxADPAnalytics.Instance.CollectADPData("ChangesReviewBrowser", adpAnalytics, true);
                    });
                };

                browser.BrowserInitializationFailed += (a, e) =>
                {
                    _ = browser.Dispatcher.BeginInvoke(() =>
                    {
                        Dictionary<string, string> adpAnalytics = new Dictionary<string, string>
                        {
                            { "BrowserVersion", e.BrowserVersion },
                            { "InitializationException", e.InitializationException?.Message },
                            { "InitializationExceptionType", e.InitializationException?.GetType().FullName },
                            { "AdditionalBrowserArguments", WebBrowserControl.AdditionalBrowserArguments },
                            { "InitializationResult", "fail" }
                        };

                        LightboxADPAnalytics.Instance.CollectADPData("ChangesReviewBrowser", adpAnalytics, true);
                    });
                };

                browser.ApplyDockablePaneResizeWorkaround();
            }
            catch (Exception e)
            {
                Console.WriteLine("ChangesDetailsBrowserUI :" + e.Message);
            }
        }

        ~ChangesDetailsPanePage()
        {
        }

        /// <summary>
        /// Does nothing when the interop was not created, which leaves the page without a
        /// controller.
        /// </summary>
        internal void SetInteropController(ChangesDetailsController controller)
        {
            if (HostApp != null)
                HostApp.Controller = controller;
        }

        public void UpdateSelectedObject(JSChangedObject selectedObject)
        {
            if (HostApp != null)
            {
                Dispatcher.BeginInvoke(() =>
                {
                    HostApp.UpdateCurrentElementChangeInformation(selectedObject);
                });
            }
        }

        public string GetLanguage()
        {
            return _language;
        }

        /// <summary>
        /// The pane docks on the right, is at least 300 wide and starts hidden. The controller
        /// shows it when a single element is selected.
        /// </summary>
        public void SetupDockablePane(DockablePaneProviderData data)
        {
            data.FrameworkElement = this;
            data.InitialState = new DockablePaneState();
            data.InitialState.DockPosition = DockPosition.Right;
            data.InitialState.MinimumWidth = 300;
            data.VisibleByDefault = false;
        }

        /// <summary>
        /// If reading the theme throws, the exception is swallowed and the page keeps its current
        /// theme.
        /// </summary>
        public void UpdateTheme()
        {
            UITheme theme = UITheme.Dark;
            try
            {
                theme = UIThemeManager.CurrentTheme;

                if (HostApp != null)
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        HostApp.UpdateTheme(theme);
                    });
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Static, so the counter is shared by every page instance. It starts at -1, so the first
        /// journaled event is numbered 0.
        /// </summary>
        private static int _taskNum = -1;

        public void JournalAsyncEvent(string eventStr)
        {
            ++_taskNum;
            // The field is read when the queued delegate runs, not when it is queued.
            Dispatcher.BeginInvoke(() =>
            {
                string eventName = string.Format("Changes Details: {0};  task = {1}", eventStr, _taskNum);
                AddInJournalClient.JournalWriter.WriteAsyncEvent(eventName, () =>
                {
                }, -1);
            });
        }

        /// <summary>
        /// Runs a script that returns the outer HTML of the element with id 'root', or '' if that
        /// fails. The result is unescaped, and its first and last characters are removed as
        /// surrounding quotes; for example, `"&lt;div&gt;"` becomes `&lt;div&gt;`. A null result
        /// becomes an empty string.
        /// </summary>
        internal async Task<string> GetHtmlSourceAsync()
        {
            string retScript = @"(function(){let html='';try{";
            string htmlScript = "html = document.getElementById('root').outerHTML;";
            retScript += htmlScript;
            retScript += "}catch(err){};return html;})();";

            string retVal = await browser.ExecuteJavascript(retScript);
            if (retVal != null)
            {
                retVal = Regex.Unescape(retVal);

                if (retVal.Length > 1)
                {
                    retVal = retVal.Remove(0, 1);
                    retVal = retVal.Remove(retVal.Length - 1, 1);
                }
            }
            return retVal ?? string.Empty;
        }

        /// <summary>
        /// Only the main frame gets the script. It cancels the default action of middle-button
        /// (button 1) auxclick events in the page.
        /// </summary>
        private void OnFrameLoaded(object sender, FrameLoadedEventArgs e)
        {
            if (!e.IsMainFrame)
                return;

            string scriptString = @"
            document.addEventListener('auxclick', function(e) {
               if (e.button === 1)
                  e.preventDefault();
            }, false);
         ";
            browser.ExecuteJavascript(scriptString);
        }

        /// <summary>
        /// Rebuilds the page address on the UI thread. The controller calls this to retry after the
        /// network returns.
        /// </summary>
        public void RefreshPage()
        {
            Dispatcher.BeginInvoke(() =>
            {
                InitializeWebPageAddress();
            });
        }

        private void InitializeWebPageAddress()
        {
            // The debug-mode flag selects the test-environment address instead of the standard
            // one.
            bool isADPTestEnvAvailable = Application.IsDebugModeSet("WebUI_CMChanges_Beta");

            CMDetailsConfigurationProvider configurationProvider = new CMDetailsConfigurationProvider();
            CMDetailsWebComponent component = new CMDetailsWebComponent(configurationProvider, isADPTestEnvAvailable);
            browser.Address = component.GetUri();
        }
    }

}
