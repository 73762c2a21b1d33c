/*
 * Posts a notification made of a context, title, message, link text and link data, with an icon
 * kind and a display duration chosen from the two enums.
 */
namespace Autodesk.Revit.Addin.FormaAnalysisUI.Core.Abstractions
{
    internal enum NotificationIcon { Information, Success, Warning, Error }

    internal enum NotificationDuration { AlwaysOn, Long, Short }

    internal interface INotificationSink
    {
        void PostNotification(
            string          context,
            string          title,
            string          message,
            string          linkText,
            string          linkData,
            NotificationIcon icon,
            NotificationDuration duration);
    }
}
