/*
 * Creates the WPF CefSharp browser for a WebBrowserControl and starts the CEF runtime on first
 * use. InitializeCef turns the control's argument string into CefSettings, once per process.
 * CreateControl then builds the browser, reroutes text input and can block Ctrl+wheel zoom. It
 * hands over to the base class for handler setup and finally adds the browser to the parent's
 * panel.
 */
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using CefSharp;
using System;
using System.Text.RegularExpressions;
using System.Windows.Input;
using CefSettings = CefSharp.Wpf.CefSettings;
using ChromiumWebBrowser = CefSharp.Wpf.ChromiumWebBrowser;
using BrowserSettings = CefSharp.BrowserSettings;

namespace Autodesk.UI.Windows.WebOnDesktop.Implementation.CefSharp
{
    class CefSharpBrowserImplementation : CefSharpBrowserImplementationBase
    {
        /// <summary>
        /// Windows character message code, passed as the key event type so CEF treats each
        /// forwarded value as typed text.
        /// </summary>
        private const int WM_CHAR = 0x0102;

        void InitializeCef(string additionalBrowserArguments)
        {
            // Settings apply only on the first call in the process; arguments seen after CEF is
            // running are ignored.
            if (Cef.IsInitialized)
                return;

            CefSettings settings = new CefSettings();
            // Splits on the literal "--", so "--disk-cache-dir=C:\cache--disable-gpu" yields an
            // empty first piece, "disk-cache-dir=C:\cache" and "disable-gpu".
            string[] Commands = Regex.Split(additionalBrowserArguments, "--");
            foreach (var item in Commands)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    // Splits at the first '=' only, so a value may itself contain '='. Without '='
                    // the whole piece is the command and the value is empty.
                    var pos = item.IndexOf("=", StringComparison.Ordinal);
                    string command = pos == -1 ? item : item.Substring(0, pos);
                    string value = pos == -1 ? string.Empty : item.Substring(pos + 1);

                    switch (command)
                    {
                        case "remote-debugging-port":
                            // int.Parse throws on a non-numeric value, which aborts
                            // initialization.
                            settings.RemoteDebuggingPort = int.Parse(value);
                            break;
                        case "browser-subprocess-path":
                            settings.BrowserSubprocessPath = value;
                            break;
                        case "disable-gpu":
                            settings.DisableGpuAcceleration();
                            break;
                        case "disk-cache-dir":
                            settings.CachePath = value;
                            break;
                        default:
                            // Any other switch goes straight to CEF as a command-line argument,
                            // with an empty value for plain flags.
                            settings.CefCommandLineArgs.Add(command, value);
                            break;
                    }
                }
            }

            Cef.Initialize(settings);
        }

        public override void CreateControl(WebBrowserControl parent)
        {
            InitializeCef(WebBrowserControl.AdditionalBrowserArguments);

            m_cefBrowser = new ChromiumWebBrowser();
            var chromiumWebBrowser = m_cefBrowser as ChromiumWebBrowser;
            chromiumWebBrowser.BrowserSettings = new BrowserSettings(false) { TextAreaResize = CefState.Enabled };

            // Text is sent to the browser host one character at a time as WM_CHAR events, so
            // typing "ab" sends two events. The input is marked handled so WPF does not deliver it
            // a second time.
            chromiumWebBrowser.PreviewTextInput += (s, e) =>
            {
                if (s is ChromiumWebBrowser browserControl)
                {
                    var inputText = e.Text;
                    foreach (var c in inputText)
                    {
                        browserControl.GetBrowser().GetHost().SendKeyEvent(WM_CHAR, c, 0);
                    }
                    e.Handled = true;
                }
            };
            // Registered only when the control's settings ask for it; otherwise zoom keeps
            // working.
            if (parent.Settings.DisableMouseWheelZoom)
            {
                chromiumWebBrowser.PreviewMouseWheel += (s, e) =>
                {
                    // disable zoom with ctrl + mouse wheel
                    if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                    {
                        e.Handled = true;
                    }
                };
            }

            // The base CreateControl dereferences m_cefBrowser and sets m_parent. It must
            // therefore run after the browser is created and before m_parent is used on the next
            // line.
            base.CreateControl(parent);
            m_parent.m_mainPanel.Children.Add(chromiumWebBrowser);
        }
    }
}
