// Stand-in for the fabrication cloud entities library: NotifyConfigAvailableRequest, tells the service an uploaded configuration is complete.
namespace Autodesk.Fabrication.Common.Entities.Config.Request
{
    public class NotifyConfigAvailableRequest
    {
        public NotifyConfigAvailableRequest(string configId)
        {
            ConfigId = configId;
        }

        public string ConfigId { get; }
    }
}
