/*
 * Hosts the changes review web page in a Revit dockable pane and bridges Revit to it. The
 * constructor sets the browser address, builds the ChangesReviewBrowserInterop object, registers
 * it as an event observer, and exposes it to the page's script as HostApp. It also hooks browser
 * startup events that report to analytics. The public update methods hand data to HostApp and
 * queue the page callbacks on the dispatcher with BeginInvoke, so callers do not wait for the UI
 * thread. Any failure in the constructor is printed and swallowed, which can leave HostApp null,
 * so every forwarding method checks it first.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Autodesk.LightboxDB;
using Autodesk.LightboxDB.Analytics;
using Autodesk.LightboxUI.WebUI;
using Autodesk.Revit.DB;
using Newtonsoft.Json;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.UI.Windows.WebOnDesktop;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using Autodesk.LightboxUI.Data;
using System.Linq;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using Autodesk.LightboxUI.ChangesReview;

namespace Autodesk.LightboxUI.ChangesReview
{
   public partial class ChangesReviewPanePage : Page, IDockablePaneProvider
   {
      /// <summary>
      /// Stays null if the constructor fails before creating it. The controller is attached
      /// afterwards through SetInteropController.
      /// </summary>
      private ChangesReviewBrowserInterop HostApp { get; set; }

      /// <summary>
      /// Falls back to en when the Revit language has no entry in SupportedLanguages.
      /// </summary>
      private string _language = "en";

      public ChangesReviewPanePage(Autodesk.Revit.ApplicationServices.LanguageType language)
      {
         InitializeComponent();

         // setup overrides/listeners
         //
         try
         {
            // Read environment information from configuration file
            ConfigurationHelper.Instance.Initialize();
            InitializeWebPageAddress();
            browser.FrameLoaded += OnFrameLoaded;

            /// init dialog properties
            //
            if (ConfigurationHelper.SupportedLanguages.ContainsKey(language))
            {
               _language = ConfigurationHelper.SupportedLanguages[language];
            }

            // If reading the current theme throws, the page starts in the light theme.
            UITheme currentTheme = UITheme.Light;
            try
            {
               currentTheme = UIThemeManager.CurrentTheme;
            }
            catch (Exception)
            {
            }

            HostApp = new ChangesReviewBrowserInterop(this.browser, _language, currentTheme);

            // add interop data observer
            EventDispatcher.Instance.AddObserver(HostApp);
            // The page's script reaches the interop object under the name HostApp whenever the
            // browser asks for host objects.
            this.browser.RegisterHostObjects += delegate (object o, RegisterHostObjectsEventArgs args)
            {
               args.RegisterHostObject("HostApp", HostApp);
            };

            browser.IsBrowserInitializedChanged += (s, e) =>
            {
               // Because of this early return, the handler only ever reports success. Failures are
               // reported by BrowserInitializationFailed below.
               if (!e.IsBrowserInitialized)
               {
                  return;
               }

               // Analytics collection is queued on the browser's dispatcher instead of running
               // inside the event.
               s = this.browser.Dispatcher.BeginInvoke(() =>
               {
                  string waypoint = "ChangesReviewBrowser";
                  var attributes = new Dictionary<string, string>
                {
                    { "BrowserVersion", e.BrowserVersion},
                    { "AdditionalBrowserArguments", WebBrowserControl.AdditionalBrowserArguments },
                    { "InitializationResult", e.IsBrowserInitialized ? "success" : "fail" }
                };
                  LightboxADPAnalytics.Instance.CollectADPData(waypoint, attributes);
               });
            };

            browser.BrowserInitializationFailed += (s, e) =>
            {
               s = this.browser.Dispatcher.BeginInvoke(() =>
               {
                  string waypoint = "ChangesReviewBrowser";
                  // The exception fields use ?. so a missing exception gives null values instead
                  // of throwing.
                  var attributes = new Dictionary<string, string>
                {
                    { "BrowserVersion", e.BrowserVersion},
                    { "InitializationException", e.InitializationException?.Message},
                    { "InitializationExceptionType", e.InitializationException?.GetType().FullName},
                    { "AdditionalBrowserArguments", WebBrowserControl.AdditionalBrowserArguments },
                    { "InitializationResult", "fail" }
                 };
                  LightboxADPAnalytics.Instance.CollectADPData(waypoint, attributes);
               });
            };

            WebBrowserControlExtensions.ApplyDockablePaneResizeWorkaround(this.browser);
         }
         catch (Exception ex)
         {
            Console.WriteLine("ModelChangesBrowserUI :" + ex.Message);
         }
      }

      ~ChangesReviewPanePage()
      {
      }

      /// <summary>
      /// Does nothing when construction failed and HostApp is null.
      /// </summary>
      internal void SetInteropController(ChangesReviewController controller)
      {
         if (HostApp != null)
         {
            HostApp.Controller = controller;
         }
      }

      /// <summary>
      /// Static, so one counter is shared by every pane instance; the first journaled event gets
      /// number 0.
      /// </summary>
      private static int _taskNum = -1;

      public string GetLanguage()
      {
         return _language;
      }

      /// <summary>
      /// Revit calls this to get the pane: this page, docked on the right, at least 300 wide, and
      /// hidden until shown.
      /// </summary>
      public void SetupDockablePane(DockablePaneProviderData data)
      {
         //// UI
         data.FrameworkElement = this;
         data.InitialState = new DockablePaneState();
         data.InitialState.DockPosition = DockPosition.Right;
         data.InitialState.MinimumWidth = 300;
         data.VisibleByDefault = false;


      }

      /// <summary>
      /// Reads the theme on the calling thread and applies it through the dispatcher. If reading
      /// throws, nothing is applied.
      /// </summary>
      public void UpdateTheme()
      {
         UITheme theme = UITheme.Light;
         try
         {
            theme = UIThemeManager.CurrentTheme;

            if (HostApp != null)
            {
               void action()
               {
                  HostApp.UpdateTheme(theme);
               }

               _ = base.Dispatcher.BeginInvoke(action);
            }
         }
         catch (Exception)
         {
         }
      }

      public void UpdateCoordinationModelsData(List<JSCoordinationModel> cms, JSModelVersions ctx)
      {
         if (HostApp != null)
         {
            void action()
            {
               HostApp.AllCoordinationModelsUpdatedCallback(cms, ctx);
            }

            _ = base.Dispatcher.BeginInvoke(action);
         }
      }

      /// <summary>
      /// HostApp takes the data at once, before the queued page callback runs, so HostApp already
      /// holds it when the page is notified.
      /// </summary>
      public void UpdateCoordinationModelsDataAddedOrUpdated(Dictionary<string, JSCoordinationModel> data)
      {
         if (HostApp != null)
         {
            HostApp.AddedOrUpdatedData(data);

            void action()
            {
               HostApp.CoordinationModelsAddedOrUpdatedCallback(data);
            }

            _ = base.Dispatcher.BeginInvoke(action);
         }
      }

      public void UpdateCoordinationModelsDataDeleted(List<string> data)
      {
         if (HostApp != null)
         {
            // Same order as for additions: HostApp takes the deletions first, then the page is
            // told.
            HostApp.DeletedData(data);

            void action()
            {
               HostApp.CoordinationModelsDeletedCallback(data);
            }

            _ = base.Dispatcher.BeginInvoke(action);
         }
      }

      public void ShowLoading(bool show)
      {
         if (HostApp != null)
         {
            void action()
            {
               HostApp.ShowLoadingCallback(show);
            }

            _ = base.Dispatcher.BeginInvoke(action);
         }
      }

      /// <summary>
      /// Numbers each event with the shared counter and writes it on the dispatcher without
      /// waiting. The completion callback does nothing. A first call with x writes "Changes Review:
      /// x;  task = 0".
      /// </summary>
      public void JournalAsyncEvent(string eventStr)
      {
         _taskNum++;

         // this is an async request, so just start it, don't wait for it
         _ = base.Dispatcher.BeginInvoke(() =>
         {
            string journalString = string.Format("Changes Review: {0};  task = {1}", eventStr, _taskNum);
            AddInJournalClient.JournalWriter.WriteAsyncEvent(journalString, () => { });
         });
      }

      internal void Instrument(string waypoint, Dictionary<string, string> attributes)
      {
         _ = base.Dispatcher.BeginInvoke(() => { LightboxADPAnalytics.Instance.CollectADPData(waypoint, attributes); });
      }

      /// <summary>
      /// Runs a script in the page that returns the outerHTML of the element with id root, or an
      /// empty string if that throws.
      /// </summary>
      internal async Task<string> GetHtmlSourceAsync()
      {
         string code = @"(function(){let html='';try{";
         string getBodyHtml = @"html = document.getElementById('root').outerHTML;";
         code += getBodyHtml;
         code += @"}catch(err){};return html;})();";

         string res = await this.browser.ExecuteJavascript(code).ConfigureAwait(true);
         string retVal = res;
         if (retVal is not null)
         {
            // The result is unescaped, then one character is cut from each end: a result like
            // "<div>" wrapped in quotes becomes <div>. A one-character result is kept as is, and a
            // null result yields an empty string.
            retVal = Regex.Unescape(retVal);
            if (retVal.Length > 1)
            {
               retVal = retVal.Remove(0, 1);
               retVal = retVal.Remove(retVal.Length - 1, 1);
            }
         }

         return retVal ?? string.Empty;
      }

      private void OnFrameLoaded(object sender, FrameLoadedEventArgs e)
      {
         if (!e.IsMainFrame)
         {
            // Subframe load event. We should see if this event corresponds to our app loading from within an iframe
            return;
         }

         // Prevent new tab opening on mouse wheel click
         this.browser.ExecuteJavascript(@"
            document.addEventListener('auxclick', function(e) {
               if (e.button === 1)
                  e.preventDefault();
            }, false);
         ");
      }

      /// <summary>
      /// Reloads by setting the address again on the dispatcher, which re-reads the beta flag.
      /// </summary>
      public void RefreshPage()
      {
         _ = base.Dispatcher.BeginInvoke(() => { InitializeWebPageAddress(); });
      }

      private void InitializeWebPageAddress()
      {
         // Beta is chosen on each call from a Revit debug mode flag, so a refresh can switch
         // pages.
         var isBeta = Revit.ApplicationServices.Application.IsDebugModeSet("WebUI_CMChanges_Beta");

         // Initialize WebComponentMolecule
         var loader = new Autodesk.LightboxUI.WebUI.CMChangesConfigurationProvider();
         var webComponent = new CMChangesWebComponent(loader, isBeta);

         this.browser.Address = webComponent.GetUri();
      }
   }
}
