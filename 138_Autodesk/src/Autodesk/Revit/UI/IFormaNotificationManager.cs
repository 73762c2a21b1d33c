using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.Revit.UI {
    /// <summary>
    /// Same numbering as the toast duration enum, so values can be converted by integer cast only
    /// while both stay in step.
    /// </summary>
    internal enum FormaNotificationDuration
    {
        Short = 0,
        Long = 1,
        AlwaysOn = 2,
        eShort = Short,
        eLong = Long,
        eAlwaysOn = AlwaysOn,
    }

    /// <summary>
    /// Mirrors the toast icon enum value for value; changing one without the other breaks integer
    /// conversion between them.
    /// </summary>
    internal enum FormaNotificationIcon
    {
        Information = 0,
        Success = 1,
        Warning = 2,
        Error = 3,
        eInformation = Information,
        eSuccess = Success,
        eWarning = Warning,
        eError = Error,
    }

    /// <summary>
    /// An interface for implementing the callbacks for the Forma notification.
    /// </summary>
    /// <remarks>
    /// As for now, this internal interface serves as execution callback of a notification link from subscribing to forma notification with Subscribe UI Level API.
    /// </remarks>
    internal interface IFormaNotificationManagerCallback : IExternalServer
    {
        /// <summary>
        /// Called when a notification link is clicked.
        /// </summary>
        /// <param name="authContext">The 'authContext' that was passed into the API that created the notification.</param>
        /// <param name="notificationData">The 'notificationData' that was passed into the API that created the notification.</param>
        void NotificationLinkClicked(string authContext, string notificationData);
    }
}
