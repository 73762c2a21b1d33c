/*
 * Hosts an embedded web page in a WPF child window for saving a model to the cloud, and links that
 * page to the host through a registered HostApp object, posted JSON messages and a navigation
 * filter. The constructor reads the legacy-mode flag once. In legacy mode the window gets a dark
 * theme and the host save path does nothing; otherwise native Save and Cancel buttons are shown,
 * and Save posts a commit message to the page. The window subscribes to the event dispatcher when
 * built and unsubscribes on close, and it forwards each event it receives to the page.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.UI.Windows;
using Autodesk.Weave.Wpf;
using Autodesk.RevitApplicationHome.Utilities;
using ModelBrowser.Journal;
using ModelBrowser.Properties;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using UserInterfaceUtility.Framework.Processes;
using UIFW = UIFramework;

namespace ModelBrowser
{
    internal static class WindowExtensions
    {
        private const int GWL_STYLE = -16;
        private const int WS_MAXIMIZEBOX = 0x10000;
        private const int WS_MINIMIZEBOX = 0x20000;

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int value);

        /// <summary>
        /// Clears both button bits through Win32 calls. This needs a real window handle, so it runs
        /// from SourceInitialized; before that event the helper's Handle is zero.
        /// </summary>
        internal static void HideMinimizeAndMaximizeButtons(this Window window)
        {
            var hwnd = new WindowInteropHelper(window).Handle;
            int style = GetWindowLong(hwnd, GWL_STYLE);
            // Only these two bits are cleared and every other style bit is written back unchanged,
            // so a style holding 0x30000 among other flags loses just 0x30000.
            SetWindowLong(hwnd, GWL_STYLE, style & ~WS_MAXIMIZEBOX & ~WS_MINIMIZEBOX);
        }
    }

    public partial class SaveAsCloudModelWindow : ChildWindow, IEventObserver
    {
        private const string SaveAsCloudModelHelpContextId = "HID_REVIT_FILE_SAVE_AS_CLOUD_MODEL";

        public Guid Id { get; } = Guid.NewGuid();

        /// <summary>
        /// Holds URL prefixes that are matched case-insensitively in OnFrameLoadStart.
        /// RegisterBrowserHandlers fills it with just the assembly folder's absolute URI.
        /// </summary>
        private List<string> m_allowedResourceUris = new List<string>();
        public SaveAsCloudModelBrowser browser;
        /// <summary>
        /// Read once in the constructor; later methods branch on this value instead of asking
        /// AddressHelper again.
        /// </summary>
        private readonly bool m_isLegacySaveAsCloudModel;

        public SaveAsCloudModelWindow(IntPtr parentHandler, string defaultModelName)
        {
            m_isLegacySaveAsCloudModel = AddressHelper.IsLegacySaveAsCloudModelEnabled();
            Name = "SaveAsCloudModelWindow";
            // Setting Owner ties this WPF window to the native parent handle; the helper itself is
            // not kept.
            var wih = new WindowInteropHelper(this) { Owner = parentHandler };

            browser = new SaveAsCloudModelBrowser
            {
                Name = "browser"
            };

            InitializeComponent();

            if (m_isLegacySaveAsCloudModel)
            {
                Autodesk.Weave.Wpf.Utils.ApplyTheme(this, Autodesk.Weave.Wpf.Utils.ThemeId.Dark);
            }
            else
            {
                m_helpHyperlinkRun.Text = Properties.Resources.String_Revit_WhatIsCloudModel;
                m_saveButton.Content = Properties.Resources.String_Revit_SaveAsCloudModel_HostSaveButton;
                m_cancelButton.Content = Properties.Resources.String_Revit_SaveAsCloudModel_HostCancelButton;
                m_hostActionsContent.Visibility = System.Windows.Visibility.Visible;
            }

            // The background is reapplied only when the browser reports it is initialized; the
            // false case is ignored.
            browser.IsBrowserInitializedChanged += (_, e) =>
            {
                if (e.IsBrowserInitialized) ResetBrowserBackgroundColor();
            };
            SourceInitialized += SaveAsCloudModelWindow_SourceInitialized;
            Title = Properties.Resources.String_Revit_SaveAsCloudModelDialogTitle;
            // The host object and the frame filter are attached before Address is set and before
            // the browser joins the visual tree.
            RegisterJsObjects();
            RegisterBrowserHandlers();
            browser.Address = AddressHelper.GetSaveAsPageUrl(defaultModelName);
            m_browserHost.Children.Add(browser);
            Closed += SaveAsCloudModelWindow_Closed;
            EventDispatcher.Instance.AddObserver(this);
        }

        private void SaveAsCloudModelWindow_Closed(object sender, EventArgs e)
        {
            EventDispatcher.Instance.RemoveObserver(this);
        }

        /// <summary>
        /// A first parameter equal to "ThemeChanged" also refreshes the background. In every case
        /// the whole array is serialized, for example to ["ThemeChanged"], and queued with
        /// BeginInvoke on the browser's dispatcher, so the caller does not wait for the post.
        /// </summary>
        public void HandleEvent(params object[] parameters)
        {
            if (parameters.Length > 0)
            {
                var eventString = parameters[0] as string;
                // Uses an ordinal comparison. A first parameter that is not a string becomes null
                // here and never matches.
                if (string.Equals(eventString, "ThemeChanged")) ResetBrowserBackgroundColor();
            }

            var dataStr = JsonConvert.SerializeObject(parameters);
            browser.Dispatcher.BeginInvoke(new Action(() =>
            {
                browser.PostWebMessage(dataStr);
            }));
        }

        /// <summary>
        /// Has no effect in legacy mode, where the host buttons stay hidden.
        /// </summary>
        internal void SetHostSaveEnabled(bool canSave)
        {
            if (m_isLegacySaveAsCloudModel)
            {
                return;
            }

            m_saveButton.IsEnabled = canSave;
        }

        private void OnHostSaveClick(object sender, RoutedEventArgs e)
        {
            if (m_isLegacySaveAsCloudModel)
            {
                return;
            }

            // Posts the JSON array ["SaveAsCommit"], the same array shape that HandleEvent sends.
            var paramStr = JsonConvert.SerializeObject(new object[] { "SaveAsCommit" });
            browser.PostWebMessage(paramStr);
        }

        private void OnHostCancelClick(object sender, RoutedEventArgs e)
        {
            SaveAsDialogHelper.OnCancel(browser);
        }

        private void OnSaveAsCloudHelpClick(object sender, RoutedEventArgs e)
        {
            var contextualHelp = new ContextualHelp(ContextualHelpType.ContextId, SaveAsCloudModelHelpContextId);
            contextualHelp.Launch();
        }

        private void ResetBrowserBackgroundColor()
        {
            if (m_isLegacySaveAsCloudModel)
            {
                // Legacy mode uses a fixed opaque near-white. The other branch copies the current
                // frame theme color and forces alpha to 255.
                browser.BackgroundColor = global::System.Drawing.Color.FromArgb(255, 250, 250, 250);
            }
            else
            {
                var bgColor = UIThemeManager.GetCurrentFrameBackgroundColor();
                browser.BackgroundColor = System.Drawing.Color.FromArgb(255, bgColor.Red, bgColor.Green, bgColor.Blue);
            }
        }

        private void SaveAsCloudModelWindow_SourceInitialized(object sender, EventArgs e)
        {
            this.HideMinimizeAndMaximizeButtons();
        }

        private void OnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Escape is marked handled and takes the same cancel path as the Cancel button.
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                e.Handled = true;
                SaveAsDialogHelper.OnCancel(browser);
            }
        }

        public string AccountId { get; set; }
        public string ProjectId { get; set; }
        public string ProjectName { get; set; }
        public string FolderId { get; set; }
        public string ModelName { get; set; }
        public string Region { get; set; }

        private void RegisterJsObjects()
        {
            // One HostApp instance is created here and registered under the name "HostApp" each
            // time RegisterHostObjects fires.
            var hostApp = new HostApp(browser, m_isLegacySaveAsCloudModel);

            browser.RegisterHostObjects += (s, e) =>
            {
                e.RegisterHostObject("HostApp", hostApp);
            };
        }

        private void RegisterBrowserHandlers()
        {
            m_allowedResourceUris.Add(new Uri(Utility.GetAssemblyFolder()).AbsoluteUri);
            browser.FrameLoadStart += OnFrameLoadStart;
        }

        private void OnFrameLoadStart(object sender, Autodesk.UI.Windows.WebOnDesktop.Controls.FrameLoadStartEventArgs e)
        {
            // URLs under an allowed prefix load in place. Any URL that is not an absolute http or
            // https link, such as a file URI, also loads in place. Web links are opened outside
            // through ProcessUtils and cancelled here, even when the launch throws, so the
            // embedded page never navigates to them.
            string loadingUrl = e.Url;
            foreach (var allowedResourceUri in m_allowedResourceUris)
            {
                if (loadingUrl.StartsWith(allowedResourceUri, StringComparison.OrdinalIgnoreCase))
                {
                    e.Cancel = false;
                    return;
                }
            }

            if (!IsExternalBrowserLink(loadingUrl))
            {
                e.Cancel = false;
                return;
            }

            try
            {
                ProcessUtils.ProcessStart(loadingUrl, null, true, true);
                e.Cancel = true;
            }
            catch (Exception)
            {
                e.Cancel = true;
            }
        }

        private static bool IsExternalBrowserLink(string url)
        {
            // Returns false for empty, whitespace-only or relative URLs, and for absolute URLs
            // with any scheme other than http or https.
            return !string.IsNullOrWhiteSpace(url)
                && Uri.TryCreate(url, UriKind.Absolute, out Uri result)
                && (result.Scheme == Uri.UriSchemeHttp || result.Scheme == Uri.UriSchemeHttps);
        }
    }
}
