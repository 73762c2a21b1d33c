// Stand-in for the cloud gateway's analytics client: IAnalyticsClient (named as a type argument only).
namespace Autodesk.Gateway.Client.Analytics
{
    public interface IAnalyticsClient
    {
    }
}
