using Autodesk.UI.Windows.WebOnDesktop.Controls;

namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Turns browser load failures into the ConnectionErrorType strings the error page expects.
    /// </summary>
    public static class WebErrorStatusMapper
    {
        // WebView2 connection error status codes
        private const int WebView2_Disconnected = 11;      // WEBVIEW2_WEB_ERROR_STATUS_DISCONNECTED
        /// <summary>
        /// Disconnected maps to UserOffline; cannot-connect and timeout both map to ServiceDown.
        /// </summary>
        private const int WebView2_CannotConnect = 12;     // WEBVIEW2_WEB_ERROR_STATUS_CANNOT_CONNECT
        private const int WebView2_Timeout = 7;            // WEBVIEW2_WEB_ERROR_STATUS_TIMEOUT

        /// <summary>
        /// Maps WebErrorStatus to our connection error types
        /// </summary>
        public static string ToConnectionErrorType(WebErrorStatus errorStatus)
        {
            // Example: ConnectionUnavailable with code 11 gives UserOffline, code 7 gives ServiceDown,
            // and any unlisted code also gives ServiceDown. Categories other than
            // ConnectionUnavailable and HostResolutionError give UnknownError.
            return errorStatus.Category switch
            {
                WebErrorCategory.ConnectionUnavailable => errorStatus.OriginalErrorCode switch
                {
                    WebView2_Disconnected => ConnectionErrorType.UserOffline,
                    WebView2_CannotConnect => ConnectionErrorType.ServiceDown,
                    WebView2_Timeout => ConnectionErrorType.ServiceDown,
                    _ => ConnectionErrorType.ServiceDown
                },
                WebErrorCategory.HostResolutionError => ConnectionErrorType.ServiceDown,
                _ => ConnectionErrorType.UnknownError
            };
        }

        /// <summary>
        /// Determines if we should show our custom error page or let the default handling occur
        /// </summary>
        public static bool ShouldShowErrorPage(WebErrorStatus errorStatus)
        {
            // Don't show our error page for user-initiated cancellations
            return errorStatus.Category != WebErrorCategory.OperationCanceled;
        }
    }
}
