/*
 * Raises a notification with a level and a message, once CanRaiseNotification allows it.
 */
namespace Autodesk.Revit.Issues.Management.Browsing
{
    public interface INotificationHostObject
    {
        bool CanRaiseNotification { get; }
        void RaiseNotification(string level, string message);
    }
}
