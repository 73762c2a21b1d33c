/*
 * Hosts a web browser control that shows the home page and keeps navigation within a set of
 * allowed URI prefixes. Navigations to http or https addresses outside that set are cancelled and
 * handed to the system browser, except during journal playback, when they are only written to the
 * journal. The page reaches Revit through the "HostApp" host object, through dropped-file web
 * messages whose files are opened, and through Ctrl shortcuts that are posted as commands. In the
 * other direction, events received as an IEventObserver are serialized to JSON and posted to the
 * page, and theme changes reset the background color.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.Revit.C4R;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using Autodesk.Revit.UI;
using Autodesk.RevitApplicationHome.Utilities.Logging;
using Autodesk.RevitApplicationHome.Utilities;
using Autodesk.UI.Windows.WebOnDesktop;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UserInterfaceUtility.Framework.ADP;
using UserInterfaceUtility.Framework.Extensions;
using UserInterfaceUtility.Framework.Processes;
using UserInterfaceUtility.UI.ExtendedWebBrowser;

namespace ModelBrowser
{
    using UIFrameworkServices = UserInterfaceUtility.Framework.UIFrameworkServices;

    public partial class WebViewer : UserControl, IEventObserver
    {
        public System.Guid Id { get; } = Guid.NewGuid();

        /// <summary>
        /// Ctrl+wheel is cancelled to block page zoom; passive: false is needed because browsers
        /// ignore preventDefault in passive wheel listeners.
        /// </summary>
        public const string disableZoomScript = "window.addEventListener('wheel',function(e) { if (e.ctrlKey) { e.preventDefault(); } }, { passive: false });";

        private static readonly string[] AdditionalAllowedWebResources =
        {
            "https://aec-admin-wizard.mcff.acc-staging.autodesk.com/",
            "https://aec-admin-wizard.mcff.acc.autodesk.com/"
        };

        /// <summary>
        /// List of allowed URIs that can be navigated to by the integrated browser.
        /// All other requests are sent to the system's default web browser, if it's one of HTTP or HTTPS protocols.
        /// </summary>
        private static HashSet<string> allowedResourceUris = new HashSet<string>();

        private const string RevitFilesDroppedMessageType = "revitFilesDropped";

        /// <summary>
        /// A key matches only when Ctrl is the sole modifier: Ctrl+N posts NewProject, while
        /// Ctrl+Shift+N falls through.
        /// </summary>
        private static readonly Dictionary<Key, PostableCommand> ShortcutCmdMap = new Dictionary<Key, PostableCommand>()
        {
            {Key.D, PostableCommand.NewFamily},
            {Key.N, PostableCommand.NewProject},
            {Key.O, PostableCommand.Open}
        };

        public WebBrowserControl browser;

        internal static void RegisterAllowedWebResource(string endpoint)
        {
            // Adds to the static set shared by every WebViewer, so an endpoint registered once is
            // allowed in all instances; the HashSet ignores duplicates.
            allowedResourceUris.Add(endpoint);
        }

        public WebViewer()
        {
            // The control is created before InitializeComponent but added to m_mainPanel only at
            // the end, after every handler and the start address are set.
            this.browser = new WebBrowserControl { Name = "browser" };
            InitializeComponent();

            RegisterJsObjects();
            RegisterBrowserHandlers();

            browser.FrameLoaded += OnFrameLoadEnd;

            // load home page
            browser.Address = AddressHelper.GetHomePageUrl();

            // Deferred until Loaded, and repeated on each ThemeChanged event through HandleEvent.
            browser.Loaded += (s, e) => ResetBrowserBackgroundColor();

            // Registers with the shared dispatcher so that HandleEvent receives application
            // events.
            EventDispatcher.Instance.AddObserver(this);
            m_mainPanel.Children.Add(browser);
        }

        private void RegisterJsObjects()
        {
            HostApp hostObject = new HostApp(browser);
            // The same HostApp instance is exposed under the name "HostApp" each time the control
            // raises RegisterHostObjects.
            browser.RegisterHostObjects += (object s, RegisterHostObjectsEventArgs e) =>
            {
                e.RegisterHostObject("HostApp", hostObject);
            };
        }

        private void RegisterBrowserHandlers()
        {
            // Unescaping the UriBuilder path turns the assembly location back into a plain file
            // path. Its directory then becomes a file URI whose AbsoluteUri is the allowed prefix
            // for local web resources beside the add-in.
            string path = Uri.UnescapeDataString(new UriBuilder(Assembly.GetExecutingAssembly().Location).Path);
            path = Path.GetDirectoryName(path);
            Uri resourceBaseUri = new Uri(path);
            string localWebResourceBaseUri = resourceBaseUri.AbsoluteUri;
            // These prefixes are added on every construction; the HashSet keeps each one only
            // once.
            allowedResourceUris.Add(AddressHelper.GetHomePageUrl());
            allowedResourceUris.Add(localWebResourceBaseUri);

            foreach (var uri in AdditionalAllowedWebResources)
            {
                allowedResourceUris.Add(uri);
            }

            browser.FrameLoadStart += OnFrameLoadStart;
            browser.LoadError += (_, e) =>
            {
              // Only cancellations are marked handled; every other load error keeps the control's
              // default handling.
              if (e.ErrorStatus.Category == WebErrorCategory.OperationCanceled)
              {
                  e.Handled = true;
              }
            };

            browser.NewWindowRequested += OnNewWindowRequested;

            browser.IsBrowserInitializedChanged += BrowserOnIsBrowserInitializedChanged;

            browser.BrowserInitializationFailed += (_, e) =>
            {
                // Marshalled onto the control's dispatcher with BeginInvoke; the null-conditional
                // skips the call if browser is null.
                browser?.Dispatcher.BeginInvoke(() => ModelBrowserAdpAnalytics.Instance.collectBrowserInitializationResult(e));
            };

            browser.KeyDown += (_, e) =>
            {
              if (e.Handled) return;

              if (e.KeyboardDevice.Modifiers == ModifierKeys.Control && ShortcutCmdMap.ContainsKey(e.Key))
              {
                  e.Handled = true;
                  var cmd = ShortcutCmdMap[e.Key];
                  PostCommandHelper.Execute(cmd);
              }
              else
              {
                  // Keys that are not a mapped Ctrl shortcut go to the UserControl's own key
                  // handling.
                  base.OnKeyDown(e);
              }
            };

            browser.WebMessageReceived += OnWebMessageReceived;
        }

        private void OnFrameLoadStart(object sender, FrameLoadStartEventArgs e)
        {
            string uri = e.Url;
            foreach (var baseUri in allowedResourceUris)
            {
                // The prefix match ignores case, so a URL that differs from an allowed prefix only
                // in letter case still loads.
                if (uri.StartsWith(baseUri, StringComparison.OrdinalIgnoreCase))
                {
                    e.Cancel = false;
                    return;
                }
            }

            // Non-http(s) URLs, such as javascript: addresses, and unparsable ones load inside the
            // browser.
            if (!IsExternalBrowserLink(uri))
            {
                e.Cancel = false;
                return;
            }

            try
            {
                UIFrameworkServices.JournalService.outputComment("Detected unknown link:" + uri + ".");

                // During journal playback the link is only written to the journal, so replays do
                // not open external windows.
                if (!UIFrameworkServices.JournalService.filePlaying())
                {
                    ProcessUtils.ProcessStart(uri);
                }
            }
            catch (Exception)
            {
                // intentionally skip if 'start' command fail
            }

            // Cancelled even when starting the external process failed, so an unlisted web page
            // never loads in the embedded browser.
            e.Cancel = true;
        }

        private void OnNewWindowRequested(object sender, NewWindowRequestedEventArgs e)
        {
            if (e == null)
                return;

            // Always take over target="_blank" popup requests to avoid blank popup windows.
            // IsExternalBrowserLink intentionally excludes mailto:, callto:, #, and javascript: links.
            e.Handled = true;

            string uri = e.Uri;
            // Non-web links open nowhere, because Handled is already set.
            if (!IsExternalBrowserLink(uri))
                return;

            try
            {
                UIFrameworkServices.JournalService.outputComment("NewWindowRequested for link:" + uri + ".");

                if (!UIFrameworkServices.JournalService.filePlaying())
                {
                    ProcessUtils.ProcessStart(uri);
                }
            }
            catch (Exception ex)
            {
                // Launch failures are written to the journal instead of being rethrown.
                LogNewWindowLaunchFailure(uri, ex);
            }
        }

        private static void LogNewWindowLaunchFailure(string url, Exception ex)
        {
            UIFrameworkServices.JournalService.outputComment("Failed to open NewWindowRequested link:" + url + ". " + ex.Message);
        }

        private static bool IsExternalBrowserLink(string url)
        {
            // Requires an absolute URI whose scheme is exactly http or https; null, blank or
            // unparsable strings give false.
            return !string.IsNullOrWhiteSpace(url) &&
                   Uri.TryCreate(url, UriKind.Absolute, out Uri parsedUri) &&
                   (parsedUri.Scheme == Uri.UriSchemeHttp || parsedUri.Scheme == Uri.UriSchemeHttps);
        }

        private void BrowserOnIsBrowserInitializedChanged(object sender, IsBrowerInitializedChangedEventArgs e)
        {
            if (e.IsBrowserInitialized)
                ModelBrowserAdpAnalytics.Instance.collectBrowserInitializationResult(e);
        }

        private void OnFrameLoadEnd(object sender, FrameLoadedEventArgs e)
        {
            if (e.IsMainFrame)
            {
                // Runs for the main frame only, and again on each load, because a new document
                // drops the listeners of the previous one.
                browser.ExecuteJavascript(disableZoomScript);
            }
        }

        private void OnWebMessageReceived(object sender, WebMessageReceivedEventArgs e)
        {
            if (e == null)
                return;
            
            if (!IsRevitFilesDroppedMessage(e.Message))
                return;

            // Example: two WebMessageFileObject items with paths "a.rvt" and "" yield one file.
            // OfType skips other kinds of object, and a null AdditionalObjects becomes an empty
            // sequence.
            string[] files = (e.AdditionalObjects ?? Enumerable.Empty<WebMessageAdditionalObject>())
                .OfType<WebMessageFileObject>()
                .Select(file => file.Path)
                .Where(path => !string.IsNullOrEmpty(path))
                .ToArray();

            // Nothing is opened when no non-empty paths remain.
            if (files.Length > 0)
            {
                    UIFrameworkServices.DragDropService.openFiles(files);
            }
        }

        private static bool IsRevitFilesDroppedMessage(string message)
        {
            if (string.IsNullOrEmpty(message))
                return false;

            // A cheap substring test rejects most messages before any JSON is parsed.
            if (message.IndexOf(RevitFilesDroppedMessageType, StringComparison.Ordinal) < 0)
                return false;

            try
            {
                // Requires a JSON object whose "type" equals the marker exactly, so a type of
                // "revitFilesDroppedX" passes the substring test but returns false here.
                return string.Equals((string)JObject.Parse(message)["type"], RevitFilesDroppedMessageType, StringComparison.Ordinal);
            }
            catch (JsonException)
            {
                // Malformed JSON, or JSON that is not an object, counts as some other message.
                return false;
            }
        }

        public void HandleEvent(params object[] parameters)
        {
            // Example: HandleEvent("ThemeChanged") resets the background and still posts
            // ["ThemeChanged"] to the page, because every event is forwarded.
            if (parameters.Length != 0 && parameters[0] as string == "ThemeChanged")
            {
                ResetBrowserBackgroundColor();
            }

            var message = JsonConvert.SerializeObject(parameters);
            // BeginInvoke makes the post happen on the control's dispatcher thread rather than on
            // the caller's thread.
            Dispatcher.BeginInvoke(() =>
            {
                browser.PostWebMessage(message);
            }, System.Windows.Threading.DispatcherPriority.Normal);
        }

        private void ResetBrowserBackgroundColor()
        {
            var color = UIThemeManager.GetCurrentFrameBackgroundColor();
            // Alpha is fixed at 255 so the background is opaque; only the theme's red, green and
            // blue values are used.
            browser.BackgroundColor = Color.FromArgb(255, (int)color.Red, (int)color.Green, (int)color.Blue);
        }
    }
}
