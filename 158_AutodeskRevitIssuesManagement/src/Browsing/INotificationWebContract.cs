/*
 * Lets the page register the callback used for notifications.
 */
namespace Autodesk.Revit.Issues.Management.Browsing
{
    public interface INotificationWebContract
    {
        void SetNotificationCallback(object callback);
    }
}
