// Stands in for the cloud data-management API client: Configuration, where and with which token requests go.
namespace Autodesk.Forge.Client
{
    public class Configuration
    {
        public string BasePath { get; set; }
        public string AccessToken { get; set; }
    }
}
