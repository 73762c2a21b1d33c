// Stand-in for the cloud gateway's notification client: INotificationClient (named as a type argument only).
namespace Autodesk.Gateway.Client.Notification
{
    public interface INotificationClient
    {
    }
}
