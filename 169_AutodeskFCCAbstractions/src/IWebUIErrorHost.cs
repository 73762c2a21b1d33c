using System;
using Autodesk.UI.Windows.WebOnDesktop.Controls;

namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Interface for the error host - Handles retry, close and error details
    /// </summary>
    public interface IWebUIErrorHost
    {
        /// <summary>
        /// Creates the <see cref="IWebUIErrorHost"/> using the given application and browser control.
        /// </summary>
        /// <param name="application">UI for Revit application shim layer.</param>
        /// <param name="browserControl">Browser control used for loading content</param>
        /// <param name="onRetryCallback">Invoked when retry button is clicked by the user - retry should handle navigating back to homepage</param>
        /// <param name="onCloseCallback">Invoked when close button is clicked by the user - should handle closing of the window</param>
        /// <returns>Instance of <see cref="IWebUIErrorHost"/></returns>
        static abstract IWebUIErrorHost SetupErrorHost(IUIApplication application, WebBrowserControl browserControl, Action onRetryCallback, Action onCloseCallback);

        /// <summary>
        /// Object exposed to the error page's JavaScript; the lower-case members below appear to be
        /// called from that page.
        /// </summary>
        void setJavaScriptCallback(object callback);

        /// <summary>
        /// Show the error screen to the user using the errorType
        /// </summary>
        /// <param name="errorType"><see cref="ConnectionErrorType"/> and its properties.</param>
        /// <param name="errorDetails"></param>
        void ShowError(string errorType, string errorDetails = null);

        /// <summary>
        /// Notify the error page that the theme has changed.
        /// </summary>
        void NotifyThemeChanged(int newTheme);

        /// <summary>
        /// Get the current Theme to display error page in the correct theme.
        /// </summary>
        int getCurrentTheme();

        /// <summary>
        /// Language the error page should display in.
        /// </summary>
        string getLanguage();

        /// <summary>
        /// Launch the help URL with the specified context ID.
        /// </summary>
        /// <param name="contextID">The help context ID from error details (e.g., "Autodesk.Revit.Analysis.OSS.GridBlipSize").</param>
        void launchHelp(string contextID);

        /// <summary>
        /// Launch a URL.
        /// </summary>
        /// <param name="url">The URL to launch.</param>
        void launchUrl(string url);

        /// <summary>
        /// Handle retry from the error page - reload and navigate to homepage.
        /// </summary>
        void handleErrorRetry();

        /// <summary>
        /// Handle close from the error page - close the window.
        /// </summary>
        void closeErrorWindow();
    }
}
