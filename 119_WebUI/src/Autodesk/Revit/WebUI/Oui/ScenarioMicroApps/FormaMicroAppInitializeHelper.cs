/*
 * Hooks a micro app up to a browser control and then starts it loading. If either argument is
 * null, nothing happens. Host setup runs first, then the event handlers are attached, and the
 * address is set last so the handlers already exist for the first load.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using System.Windows;

namespace Autodesk.Revit.WebUI.Oui.ScenarioMicroApps
{
    public sealed class FormaMicroAppInitializeHelper
    {
        //Initialize the micro app for the opened tab
        public static void InitializeMicroApp([AllowNull] IFormaMicroApp microApp, WebBrowserControl browserView, string url)
        {
            if (microApp == null || browserView == null)
            {
                return;
            }
            microApp.SetupMicroAppHosts();

            browserView.NewWindowRequested += (s, e) => Utilities.OpenInDefaultBrowser(e);
            browserView.ProcessFailed += (sender, e) =>
            {
                // Only crashes are marked handled; other failure kinds are left unhandled.
                if (e.ProcessFailedKind == BrowserProcessFailedKind.Crashed)
                    e.Handled = true;
            };
            browserView.LoadError += (sender, e) =>
            {
                // Canceled loads are marked handled, the same category
                // WebErrorStatusMapper.ShouldShowErrorPage excludes from the error screen.
                if (e.ErrorStatus.Category == WebErrorCategory.OperationCanceled)
                {
                    e.Handled = true;
                }
            };
            browserView.SizeChanged += (sender, e) =>
            {
                // Moves the window to match the control's new size.
                browserView.UpdateWindowPos();
                e.Handled = true;
            };

            browserView.Address = url;
        }
    }
}
