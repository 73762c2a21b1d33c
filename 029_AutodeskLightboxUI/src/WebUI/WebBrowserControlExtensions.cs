/*
 * Adds an extension method that, on every size change of a web browser control, updates its window
 * position and marks the event handled.
 */
using Autodesk.UI.Windows.WebOnDesktop.Controls;

namespace Autodesk.LightboxUI.WebUI
{
    public static class WebBrowserControlExtensions
    {
        public static void ApplyDockablePaneResizeWorkaround(this WebBrowserControl browser)
        {
            browser.SizeChanged += (s, e) =>
            {
                browser.UpdateWindowPos();
                e.Handled = true;
            };
        }
    }
}
