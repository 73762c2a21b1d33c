namespace Autodesk.Revit.WebUI.Oui.ScenarioMicroApps
{
    /// <summary>
    /// Connection error types for WebUI error handling
    /// This class provides constants for different connection error scenarios
    /// </summary>
    public static class ConnectionErrorType
    {
        /// <summary>
        /// Indicates that the user's internet connection is offline
        /// </summary>
        public const string UserOffline = "UserOffline";
        
        /// <summary>
        /// Indicates that the application service is down
        /// </summary>
        public const string ServiceDown = "ServiceDown";
        
        /// <summary>
        /// Indicates an unknown error occurred
        /// </summary>
        public const string UnknownError = "UnknownError";
    }
}
