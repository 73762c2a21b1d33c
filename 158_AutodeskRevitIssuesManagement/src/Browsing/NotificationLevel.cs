namespace Autodesk.Revit.Issues.Management.Browsing
{
    /// <summary>
    /// Used by the <see cref="INotificationHostObject.RaiseNotification(string, string)" />
    /// </summary>
    public static class NotificationLevel
    {
        /// <summary>
        /// Warning notification level
        /// </summary>
        public static readonly string Warning = "warning";
    }
}
