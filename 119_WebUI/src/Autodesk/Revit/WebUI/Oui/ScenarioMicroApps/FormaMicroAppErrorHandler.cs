/*
 * Sends the browser to the local error page when a page fails to load, and links the retry and
 * close actions to a shared error host. The constructor subscribes to LoadError and creates the
 * error host at once, so handling starts as soon as the object is built.
 */
using Autodesk.Revit.UI;
using Autodesk.FCC.RevitAdapter;
using Autodesk.FCC.Abstractions;
using Autodesk.UI.Windows.WebOnDesktop.Controls;

namespace Autodesk.Revit.WebUI.Oui.ScenarioMicroApps
{
    public sealed class FormaMicroAppErrorHandler
    {
        private readonly UIApplication _uiApp;
        private readonly WebBrowserControl _browserControl;
        private readonly System.Action _retryAction;
        private readonly System.Action _closeAction;
        private IWebUIErrorHost? _errorHost;

        public FormaMicroAppErrorHandler(
            UIApplication uiApp,
            WebBrowserControl browserControl,
            System.Action retryAction,
            System.Action? closeAction = null)
        {
            _uiApp = uiApp ?? throw new System.ArgumentNullException(nameof(uiApp));
            _browserControl = browserControl ?? throw new System.ArgumentNullException(nameof(browserControl));
            _retryAction = retryAction;
            _closeAction = closeAction;

            _browserControl.LoadError += OnBrowserLoadError;
            SetupErrorHost();
        }

        private void OnBrowserLoadError(object sender, Autodesk.UI.Windows.WebOnDesktop.Controls.LoadErrorEventArgs e)
        {
            // Failures in the Request category are marked handled and no error page is shown for
            // them.
            if (e.ErrorStatus.Category == WebErrorCategory.Request)
            {
                e.Handled = true;
                return;
            }

            // Statuses that the mapper says need no page are left unhandled, so the browser's
            // default behaviour applies.
            if (!WebErrorStatusMapper.ShouldShowErrorPage(e.ErrorStatus))
                return;

            e.Handled = true;
            var connectionErrorType = WebErrorStatusMapper.ToConnectionErrorType(e.ErrorStatus);
            var errorPageUrl = ErrorHandlerAddressHelper.GetErrorHandlerPageUrlWithErrorType(connectionErrorType);

            // The address change is queued on the control's dispatcher instead of being set
            // directly inside the event handler.
            _browserControl.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                _browserControl.Address = errorPageUrl;
            }));
        }

        private void SetupErrorHost()
        {
            // Each callback wraps its action in ?.Invoke, so a null retry or close action does
            // nothing.
            _errorHost = WebUIErrorHost.SetupErrorHost(
                new UIApplicationAdapter(_uiApp),
                _browserControl,
                onRetryCallback: () => _retryAction?.Invoke(),
                onCloseCallback: () => _closeAction?.Invoke());
        }
    }
}
