using Autodesk.UI.Windows.WebOnDesktop.Controls;
using System.Windows;


namespace Autodesk.FCC.Abstractions
{
    public sealed class FormaMicroAppInitializeHelper
    {
        /// <summary>
        /// Wires handlers before setting Address so the first navigation already gets link, crash
        /// and cancel handling. A null microApp or browserView returns with nothing wired and no
        /// navigation.
        /// </summary>
        public static void InitializeMicroApp(IFormaMicroApp microApp, WebBrowserControl browserView, string url)
        {
            if (microApp == null || browserView == null)
            {
                return;
            }

            // Hosts are set up before any handler or navigation, so the page never loads before
            // its hosts exist.
            microApp.SetupMicroAppHosts();

            //Open links from micro app in default web browser, and prevent internal new window opening
            browserView.NewWindowRequested += (s, e) =>
            {
                // Every new-window request is routed out of the control; no popup window is
                // created inside it.
                Utilities.OpenInDefaultBrowser(e);
            };

            //Handle micro app crashes
            browserView.ProcessFailed += (sender, e) =>
            {
                // Only a crashed process is marked handled; other failure kinds keep the control's
                // default handling.
                if (e.ProcessFailedKind == BrowserProcessFailedKind.RenderProcessExited)
                {
                    // Prevent the default crashed page from being displayed
                    e.Handled = true;
                }
            };

            //Handle micro app URI cancelled loads. These usually occur when we open a new window for an external resource
            //or microapp redirects to a new URL, and no params are required for resolution
            browserView.LoadError += (sender, e) =>
            {
                // Cancelled loads are marked handled so they do not show an error; other
                // categories still reach the default handling.
                if (e.ErrorStatus.Category == WebErrorCategory.OperationCanceled)
                {
                    e.Handled = true;
                }
            };

            browserView.SizeChanged += (sender, e) =>
            {
                // Keeps the embedded browser window aligned with the WPF element after each
                // resize.
                browserView.UpdateWindowPos();
                e.Handled = true;
            };

            // Setting Address starts navigation, so this must stay the last step.
            browserView.Address = url;
        }
    }
}
