/*
 * Runs a modal child window around a web browser control that loads the page AddressHelper
 * chooses. The constructor stores the ids and URN list, parents the window to Revit's main window,
 * builds the XAML and then wires up the browser. Every frame load is checked against a static set
 * of allowed address prefixes and cancelled if none match. Dismiss sets the dialog result and
 * closes; the chosen dataset is read afterward from ExtendedPropertiesHostApp.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using Autodesk.UI.Windows.WebOnDesktop.Controls;
using ChildWindow = Autodesk.UI.Windows.ChildWindow;
using System;
using System.Windows.Threading;
using System.Windows;
using Autodesk.Revit.UI;
using Autodesk.ExtendedProperties;

namespace Autodesk.ExtendedPropertiesUI
{
    public sealed partial class ExtendedPropertiesLinkDialog : ChildWindow
    {
        private Autodesk.Revit.UI.UIApplication m_uiApplication;
        private readonly string m_hubGuid;
        private readonly string m_projectGuid;
        /// <summary>
        /// The constructor overwrites this initializer with the list it is given.
        /// </summary>
        private readonly List<Uri> m_dataSets = new();

        public ExtendedPropertiesLinkDialog(Autodesk.Revit.UI.UIApplication uiApplication, string hubGuid,  string projectGuid, List<Uri> dataSets)
        {
            m_uiApplication = uiApplication;
            m_hubGuid = hubGuid;
            m_projectGuid = projectGuid;
            m_dataSets = dataSets;
            // With no UI application the window gets a zero handle and has no owner.
            SetParent(uiApplication != null ? uiApplication.MainWindowHandle : IntPtr.Zero);
            // Must run before InitializeBrowserControl, because the browser field is created from
            // the XAML.
            InitializeComponent();
            InitializeBrowserControl();
        }

        internal void Dismiss(bool bOk)
        {
            // This value is what the caller's ShowDialog reports.
            DialogResult = bOk;
            Close();
        }

        private void InitializeBrowserControl()
        {
            // The allowed prefixes are registered before the address is set, so the first page
            // load passes OnFrameLoadStart.
            RegisterAllowedResourceUris();
            
            // Instantiate host app class and bind it to our browser control.
            ExtendedPropertiesHostApp.SetupExtendedPropertiesHost(this, browser, m_uiApplication, m_hubGuid, m_projectGuid, m_dataSets);

            // Restrict local content navigation to within our add-in folder.
            browser.FrameLoadStart += OnFrameLoadStart;
            
            // Support Revit theming.
            browser.Loaded += (s, e) =>
            {
                // Applies the theme colour only once the control has loaded.
                ResetBrowserBackgroundColor();
            };
            browser.Unloaded += (s, e) =>
            {
                browser.FrameLoadStart -= OnFrameLoadStart;
            };

            // Setting Address starts navigation, so it comes last, after the host object and
            // handlers are in place.
            browser.Address = AddressHelper.GetHomePageUrl();
            
        }

        private void OnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Escape closes the window as a cancel, the same as the page's cancel call.
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                Dismiss(false);
            }
        }

        private void RegisterAllowedResourceUris()
        {
            // Handle case of being in global resource folder.
            string dllFolder =
                Uri.UnescapeDataString(new UriBuilder(Assembly.GetExecutingAssembly().Location).Path);
            // UnescapeDataString restores characters such as spaces that the URI path encodes,
            // before the folder is taken.
            string rscFolder = Path.GetDirectoryName(dllFolder);
            if (!string.IsNullOrEmpty(rscFolder))
            {
                string baseRscUri = new Uri(rscFolder).AbsoluteUri;
                allowedResourceUris.Add(baseRscUri);
            }
            
            // The home page address is also added, exactly as it was given to the browser.
            allowedResourceUris.Add(AddressHelper.GetHomePageUrl());
        }

        private void OnFrameLoadStart(object sender, FrameLoadStartEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            var navigatedUrl = e.Url;
            foreach (string uri in allowedResourceUris)
            {
                if (navigatedUrl.StartsWith(uri, StringComparison.OrdinalIgnoreCase))
                {
                    // Allow navigation within the host app.
                    e.Cancel = false;
                    return;
                }
            }

            // Block any navigation outside the host app.
            e.Cancel = true;
        }

        private void ResetBrowserBackgroundColor()
        {
            try
            {
                var color = Autodesk.Revit.UI.UIThemeManager.GetCurrentFrameBackgroundColor();
                // Alpha is fixed at 255, so the background is always opaque.
                browser.BackgroundColor = System.Drawing.Color.FromArgb(255, (int)color.Red, (int)color.Green, (int)color.Blue);
            }
            catch (Exception)
            {
                // Do nothing in case theme manager was not enabled.
            }
        }

        public CloudDataSetInfo GetCloudDataSetInfo()
        {
            return ExtendedPropertiesHostApp.CloudDataSetInfo;
        }

        /// <summary>
        /// Static, so entries added by earlier dialogs remain; the HashSet ignores repeats when the
        /// same folder is added again.
        /// </summary>
        private static HashSet<string> allowedResourceUris = new HashSet<string>();
    }
}
