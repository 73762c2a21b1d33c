// Stand-in for the cloud configuration client library: InsightConfiguration, the insight service's endpoints in config.json.
using System.Collections.Generic;

namespace Autodesk.Revit.Config.Client.Configuration
{
    public class InsightConfiguration
    {
        public EndpointElement Server { get; set; }

        public EndpointElement Health { get; set; }

        public List<EndpointElement> SupportURLs { get; set; } = new List<EndpointElement>();
    }
}
