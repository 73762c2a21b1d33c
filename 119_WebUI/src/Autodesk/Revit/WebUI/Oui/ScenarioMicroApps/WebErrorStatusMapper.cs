namespace Autodesk.Revit.WebUI.Oui.ScenarioMicroApps
{
    internal static class WebErrorStatusMapper
    {
        // WebView2 status codes
        private const int WebView2_Disconnected = 11;   // Server not reachable
        private const int WebView2_CannotConnect = 12;  // Cannot connect (DNS, connection refused)
        private const int WebView2_Timeout = 7;         // Timeout

        // Maps WebErrorStatus to one of the supported error types for browser-view errorconnectionscreen
        // Uses Category for semantic meaning and OriginalErrorCode for specific cases
        public static string ToConnectionErrorType(Autodesk.UI.Windows.WebOnDesktop.Controls.WebErrorStatus errorStatus)
        {
            // Only connection resets and unreachable servers get a specific type; every other
            // category maps to UnknownError.
            switch (errorStatus.Category)
            {
                // === Critical connection errors ===
                case Autodesk.UI.Windows.WebOnDesktop.Controls.WebErrorCategory.ConnectionReset:
                    // Check source to determine if it's user/client or server issue
                    if (errorStatus.Source == Autodesk.UI.Windows.WebOnDesktop.Controls.BrowserSource.ServerIssue)
                    {
                        // OriginalErrorCode allows fine-grained branch for Disconnected, CannotConnect, Timeout, etc.
                        string result;
                        // Reached only for a connection reset the status marks as a server issue;
                        // the raw code picks between offline and service-down.
                        switch (errorStatus.OriginalErrorCode)
                        {
                            case WebView2_Disconnected: // 11 - Error when server is not reachable
                                // Code 11 counts as the user being offline even though the reset
                                // came from the server side.
                                result = "UserOffline"; // Show this error code when user's device is not connected to network
                                break;
                            case WebView2_CannotConnect: // 12 - Fail to connect the HTTP connection
                                result = "ServiceDown"; // Show this error code when the site is not available at the moment
                                break;
                            case WebView2_Timeout: // 7 - Timeout error
                            // Timeout (7) and any unlisted code fall back to service-down.
                            default:
                                result = "ServiceDown";
                                break;
                        }
                        return result;
                    }
                    else
                    {
                        // Other sources -> User's network issue
                        return "UserOffline";
                    }

                case Autodesk.UI.Windows.WebOnDesktop.Controls.WebErrorCategory.ServerUnreachable:
                    return "ServiceDown";

                default:
                    return "UnknownError";
            }
        }

        // Determines whether a specific error should trigger the errorconnectionscreen
        // Some errors (non-critical) should be ignored or handled differently
        public static bool ShouldShowErrorPage(Autodesk.UI.Windows.WebOnDesktop.Controls.WebErrorStatus errorStatus)
        {
            // Only cancelled loads skip the error screen, matching the cancel handling in the
            // initializer; every other category shows it, including those mapped to UnknownError.
            switch (errorStatus.Category)
            {
                // No error connection screen for canceled operations.
                case Autodesk.UI.Windows.WebOnDesktop.Controls.WebErrorCategory.OperationCanceled:
                    return false;

                default:
                    return true;
            }
        }
    }
}
