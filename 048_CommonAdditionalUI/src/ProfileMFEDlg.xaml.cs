/*
 * Shows a single, non-modal child window that hosts the web profile page in an embedded browser
 * and records how the user left it. The constructor builds production and staging page addresses
 * from shared query parameters. It exposes a host object to page script, sends pop-up links to the
 * system browser, and adds language, no-cache and bearer-token headers to requests for the profile
 * pages. ShowDlg keeps at most one instance alive. SaveDialog and OnClosed work together: a
 * successful save sets isProfileModified, and OnClosed reads that flag to decide how the dismiss
 * duration changes before the profile is persisted.
 */
using System;
using System.Linq;
using System.Net.Http.Headers;
using System.Windows.Input;
using CommonAdditionalUI.Properties;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.UI.Windows;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
namespace CommonAdditionalUI
{
    public partial class ProfileMFEDlg : ChildWindow
    {
        #region private data members
        private const string PrdBaseUrl = "https://mfe.profile.autodesk.com/";
        private const string StgBaseUrl = "https://mfe.profile-stg.autodesk.com/";
        /// <summary>
        /// Holds the one open dialog; ShowDlg sets it and OnClosed clears it so the next ShowDlg
        /// builds a fresh window.
        /// </summary>
        private static ProfileMFEDlg m_instance;
        /// <summary>
        /// Set only by a successful SaveDialog; OnClosed checks it to tell a save apart from a
        /// plain dismissal, then resets it.
        /// </summary>
        private bool isProfileModified = false;
        private readonly string prdUrl;
        private readonly string stgUrl;
        #endregion
       

        private ProfileMFEDlg()
        {
            // The query string is computed once and shared, so both environment addresses carry
            // identical parameters.
            string queryParams = ProfileQueryParams();
            prdUrl = $"{PrdBaseUrl}?appId=bid-aec-revit&isCompanyHidden=true"
                   + $"&browserView=fullpage&{queryParams}";
            stgUrl = $"{StgBaseUrl}?appId=bid-aec-revit&isCompanyHidden=true"
                   + $"&browserView=fullpage&{queryParams}";

            InitializeComponent();
            Loaded += OnLoaded;

            // Set parent to the main application window
            if (App.UIControlApp != null)
            {
                SetParent(App.UIControlApp.MainWindowHandle);
            }
            // A single ProfileHost is shared across dialog instances; a later dialog rebinds the
            // existing host to itself instead of creating another.
            if (ProfileHost.Instance == null)
            {
                new ProfileHost(this);
            }
            else
            {
                ProfileHost.Instance.SetHostDlg(this);
            }

            // Page script sees the host under the name ProfileHost, the same name the injected
            // load script calls.
            BrowserView.RegisterHostObjects += (s, e) =>
            {
                e.RegisterHostObject("ProfileHost", ProfileHost.Instance);
            };
            BrowserView.IsBrowserInitializedChanged += (s, e) =>
            {
                // The document-created script can only be added once the browser has finished
                // initializing.
                if (!e.IsBrowserInitialized) return;
                if (WebBrowserControl.EnableDevTools)
                {
                    // The injected script calls ProfileHost.notifyPageLoaded at most once: shortly
                    // after a largest-contentful-paint entry, at the 15-second cleanup, or after 3
                    // seconds if observing fails.
                    BrowserView.AddScriptToExecuteOnDocumentCreated(
                "// Use PerformanceObserver for LCP (Largest Contentful Paint) - Google's Web Vitals standard\r\nif ('PerformanceObserver' in window) {\r\n    let pageLoaded = false;\r\n    \r\n    function notifyLoaded() {\r\n        if (!pageLoaded && typeof ProfileHost !== 'undefined' && ProfileHost.notifyPageLoaded) {\r\n            pageLoaded = true;\r\n            ProfileHost.notifyPageLoaded();\r\n        }\r\n    }\r\n    \r\n    try {\r\n        const observer = new PerformanceObserver((list) => {\r\n            const entries = list.getEntries();\r\n            const lastEntry = entries[entries.length - 1];\r\n            // LCP indicates when the largest content element has been painted\r\n            if (lastEntry && lastEntry.loadTime > 0) {\r\n                setTimeout(notifyLoaded, 100); // Small delay after LCP\r\n            }\r\n        });\r\n        observer.observe({ entryTypes: ['largest-contentful-paint'] });\r\n        \r\n        // Cleanup observer after 15 seconds\r\n        setTimeout(() => {\r\n            observer.disconnect();\r\n            // If LCP didn't trigger, use fallback\r\n            notifyLoaded();\r\n        }, 15000);\r\n    } catch (e) {\r\n        // Fallback if LCP not supported\r\n        setTimeout(notifyLoaded, 3000);\r\n    }\r\n}");
                }
            };
            // Every new-window request is marked handled, so no embedded pop-up opens; only
            // absolute http or https links go on to the default system browser, and other schemes
            // are dropped.
            BrowserView.NewWindowRequested += (s, e) =>
            {
                if (e != null)
                {
                    var p = e;
                    var url = p.Uri;
                    if (Uri.TryCreate(url, UriKind.Absolute, out Uri target) &&
                        (target.Scheme == Uri.UriSchemeHttp || target.Scheme == Uri.UriSchemeHttps))
                    {
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                        {
                            FileName = target.AbsoluteUri,
                            UseShellExecute = true
                        });
                    }
                    p.Handled = true;
                }
            };
            BrowserView.CustomizeRequest += (s, e) =>
            {
                if (string.IsNullOrEmpty(e.Address))
                    return;

                // Requests to any address outside the two profile base addresses pass through
                // untouched, so the token is not sent to other hosts.
                if (!e.Address.StartsWith(PrdBaseUrl, StringComparison.OrdinalIgnoreCase) &&
                    !e.Address.StartsWith(StgBaseUrl, StringComparison.OrdinalIgnoreCase))
                    return;

                e.Headers.Set("Accept-Language", App.Language);
                e.Headers.Set("Cache-Control", "no-cache, no-store, must-revalidate");
                e.Headers.Set("Pragma", "no-cache");
                e.Headers.Set("Expires", "0");

                // With no web-services instance or an empty token, the request still gets the
                // language and no-cache headers but no Authorization header.
                var instance = AdWebServicesBase.GetInstance();
                if (instance != null)
                {
                    var token = instance.GetOAuth2AccessToken();
                    if (!string.IsNullOrEmpty(token))
                    {
                        var authHeader = new AuthenticationHeaderValue("Bearer", token);
                        var authStr = authHeader.ToString();
                        e.Headers.Add("Authorization", authStr);
                    }
                }
                e.Handled = true;
            };
            // The address is assigned last, after every handler above is attached, so the first
            // request is already customized.
            BrowserView.Address = GetHomePageUrl();
        }

        #region implementations
        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private string ProfileQueryParams()
        {
            // Each entry is a complete key=value fragment or a fragment from ADPInformation, which
            // may be blank.
            string[] params_ = new[]
            {
                "locale=" + ProfileMFEHelper.ConvertLanguageToMFE(App.Language),
                "cancelText=" +  Properties.Resources.String_Profile_Skip,
                ADPInformation.URLQueryParams(),
            };

            // Blank entries are dropped before joining so the string has no stray separators; for
            // example, ["locale=a", "cancelText=b", ""] gives "locale=a&cancelText=b".
            var nonBlankParams = params_.Where(s => !string.IsNullOrWhiteSpace(s));
            string joinedParams = string.Join('&', nonBlankParams);

            return joinedParams;
        }

        public static void ShowDlg()
        {
            // A second ShowDlg call brings the existing window forward rather than opening
            // another.
            if (m_instance != null)
            {
                m_instance.Activate();
            }
            else
            {
                m_instance = new ProfileMFEDlg();
                m_instance.Show();
            }
        }
        public void SaveDialog()
        {
            try
            {
                // Task.Run keeps the awaited call off the calling thread's synchronization
                // context, so blocking on the result here does not wait on that same context.
                var result = System.Threading.Tasks.Task.Run(async () =>
                {
                    var res = await App.GetLastModifiedDateStrFromServerAsync();
                    return res;
                }).GetAwaiter().GetResult();
                if (result.IsSuccess)
                {
                    App.ConvertLastModifiedDateTimeFromStr(result.IndustryLastModifiedStr, result.RoleLastModifiedStr,
                    out DateTime industryLastModifiedDate, out DateTime roleLastModifiedDate);
                    ProfileMFEHelper.Instance.Profile.IndustryLastModifiedDate = industryLastModifiedDate;
                    ProfileMFEHelper.Instance.Profile.RoleLastModifiedDate = roleLastModifiedDate;
                    // A profile that is on the 60-day duration moves to 365 days when saved.
                    if (ProfileMFEHelper.Instance.Profile.DismissDuration ==
                            TimeSpan.FromDays(ProfileMFEHelper.dismissDuration60Days))
                    {
                        ProfileMFEHelper.Instance.Profile.DismissDuration = TimeSpan.FromDays(ProfileMFEHelper.dismissDuration365Days);
                    }
                    // Set only on a successful server reply; on failure or an exception the flag
                    // stays false and closing counts as a dismissal.
                    isProfileModified = true;
                }
            }
            catch (Exception ex)
            {
                // Failures are journaled and swallowed, so callers of SaveDialog never see an
                // exception.
                App.UIControlApp.ControlledApplication.WriteJournalComment($"Exception in GetLastModifiedDateStrFromServerAsync: {ex.Message}", false);
            }
        }

        public void CloseDialog()
        {
            m_instance?.Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            // A dismissal stamps the current UTC time and toggles the duration: 60 days becomes
            // 365, and any other value becomes 60.
            if (!isProfileModified)
            {
                ProfileMFEHelper.Instance.Profile.LastDismissedDate = DateTime.UtcNow;
                if (ProfileMFEHelper.Instance.Profile.DismissDuration ==
                        TimeSpan.FromDays(ProfileMFEHelper.dismissDuration60Days))
                {
                    ProfileMFEHelper.Instance.Profile.DismissDuration = TimeSpan.FromDays(ProfileMFEHelper.dismissDuration365Days);
                }
                else
                {
                    ProfileMFEHelper.Instance.Profile.DismissDuration = TimeSpan.FromDays(ProfileMFEHelper.dismissDuration60Days);
                }
            }
            // The profile is saved on every close, whether or not the user saved.
            ProfileMFEHelper.Instance.SaveProfile();
            base.OnClosed(e);
            isProfileModified = false;
            // Clearing the static reference lets ShowDlg create a new window after this one
            // closes.
            m_instance = null;
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Escape goes through the normal Close path, so OnClosed still records the dismissal.
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        #region private function
        private string GetHomePageUrl() 
        {
            var instance = AdWebServicesBase.GetInstance();

            // Staging is chosen only when a web-services instance exists and reports staging;
            // otherwise production is used.
            string url = instance != null && instance.IsUsingStagingServer() ? stgUrl : prdUrl;
            return url;
        }
        #endregion

        #region public function
        public void ExecuteJavaScriptOnBrowser(string script)
        {
            try
            {
                // Invoke marshals the script call onto the browser's own UI thread and blocks
                // until it runs; any error is written to the journal instead of being thrown.
                this.BrowserView.Dispatcher.Invoke(() =>
                {
                    BrowserView.ExecuteJavascript(script);
                });
            }
            catch (Exception ex)
            {
                App.UIControlApp.ControlledApplication.WriteJournalComment($"Error in ExecuteJavaScriptOnBrowser: {ex.Message}", false);
            }
        }
        #endregion
        #endregion
    }
}
