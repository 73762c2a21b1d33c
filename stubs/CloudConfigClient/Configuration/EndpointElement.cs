// Stand-in for the cloud configuration client library: EndpointElement, one service's address in config.json.
namespace Autodesk.Revit.Config.Client.Configuration
{
    public class EndpointElement
    {
        public string Scheme { get; set; } = "https";

        public string Host { get; set; }

        /// <summary>No port: the scheme's default.</summary>
        public int? Port { get; set; }

        public string Path { get; set; }
    }
}
