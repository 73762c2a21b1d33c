// Stand-in for the cloud configuration client library: CloudClientSettings, the whole of config.json.
using System.Collections.Generic;

namespace Autodesk.Revit.Config.Client.Configuration
{
    /// <summary>
    /// config.json: <c>{"Regions": {"US": {"versioning": {"Scheme": "https", "Host": "…", "Port": 443, "Path": "/v1"}, …}, …},
    /// "Insight": {"Server": {…}, "Health": {…}, "SupportURLs": [{…}]}, "Revit": {"PubNubOrigin": "…", …}}</c>.
    /// </summary>
    public class CloudClientSettings
    {
        /// <summary>Endpoints by region, then by service name.</summary>
        public Dictionary<string, Dictionary<string, EndpointElement>> Regions { get; set; } = new Dictionary<string, Dictionary<string, EndpointElement>>();

        public InsightConfiguration Insight { get; set; } = new InsightConfiguration();

        public RevitConfiguration Revit { get; set; } = new RevitConfiguration();

        /// <summary>Model-data storage by region: <c>"S3Buckets": {"US": {"Region": "us-east-1", "Name": "…"}}</c>.</summary>
        public Dictionary<string, S3BucketElement> S3Buckets { get; set; } = new Dictionary<string, S3BucketElement>();
    }
}
