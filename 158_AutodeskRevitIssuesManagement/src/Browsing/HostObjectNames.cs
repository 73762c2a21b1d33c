namespace Autodesk.Revit.Issues.Management.Browsing
{
    /// <summary>
    /// Defines the array of names bound to the web browser, can be accessed from JavaScript.
    /// </summary>
    internal static class HostObjectNames
    {
        /// <summary>
        /// The HostObject which provides Active model selected in the Revit.
        /// </summary>
        public static readonly string ActiveModel = "ActiveModel";

        /// <summary>
        /// The HostObject which provides information about the environment the Addin is running in.
        /// </summary>
        public static readonly string AddinInformation = "Info";

        /// <summary>
        /// The HostObject which provides information about all Associated models current Active model.
        /// </summary>
        public static readonly string AssociatedModels = "AssociatedModels";

        /// <summary>
        /// The HostObject responsible for User authorization.
        /// </summary>
        public static readonly string Authorization = "Auth";

        /// <summary>
        /// The <see cref="CreateIssueHostObject"/> binding name.
        /// </summary>
        public static readonly string CreateIssue = "CreateIssue";

        /// <summary>
        /// The HostObject bound to the issue creating mode.
        /// </summary>
        public static readonly string CreatingIssue = "CreatingIssue";

        /// <summary>
        /// The HostObject which provides global settings.
        /// </summary>
        public static readonly string GlobalSettings = "GlobalSettings";

        /// <summary>
        /// The HostObject bound to overview tool to handle issue selection in Issues Pane and trigger Issues Pane behavior.
        /// </summary>
        public static readonly string IssuesPane = "Pane";

        /// <summary>
        /// The HostObject responsible for notifications.
        /// </summary>
        public static readonly string Notification = "Notification";

        /// <summary>
        /// The HostObject which provides navigation to the new browser page from the WebBrowserControl.
        /// </summary>
        public static readonly string NewBrowser = "NewBrowser";

        /// <summary>
        /// The HostObject bound to overview tool to handle issue selection in Overview Pane and trigger Overview Pane behavior.
        /// </summary>
        public static readonly string OverviewPane = "Pane";

        /// <summary>
        /// The HostObject responsible for PushPin synchronization with the Revit.
        /// </summary>
        public static readonly string PushPin = "PushPins";

        /// <summary>
        /// Dialog show backend-function.
        /// </summary>
        public static readonly string ShowDialogs = "Dialogs";

        /// <summary>
        /// The HostObject responsible for tolerance settings.
        /// </summary>
        public static readonly string ToleranceSettings = "ToleranceSettings";

        /// <summary>
        /// The HostObject bound to issue creating mode to handle View selectors.
        /// </summary>
        public static readonly string ViewSettings = "ViewSettings";
    }
}
