// Stand-in for the cloud configuration client library: RevitConfiguration, the product's settings in config.json.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.Config.Client.Configuration
{
    public class RevitConfiguration
    {
        public string PubNubOrigin { get; set; }
        public string LafOrigin { get; set; }
        public string UpsOrigin { get; set; }
        public string ProfileOrigin { get; set; }
        public int ModelHistoryPageSize { get; set; }
        public bool InsightEnabled { get; set; }

        /// <summary>Micro-app addresses by service name, then by region.</summary>
        public Dictionary<string, Dictionary<string, string>> MicroAppEndpoints { get; set; } = new Dictionary<string, Dictionary<string, string>>();

        public KillSwitch FCCTechPreviewKillSwitch { get; set; }

        public string GetPubNubOrigin() => PubNubOrigin;
        public string GetLafOrigin() => LafOrigin;
        public string GetUpsOrigin() => UpsOrigin;
        public string GetProfileOrigin() => ProfileOrigin;
        public int GetModelHistoryPageSize() => ModelHistoryPageSize;
        public bool GetInsightEnabled() => InsightEnabled;

        /// <summary>The micro-app's address in the region; null when the configuration has none.</summary>
        public string GetMicroAppEndpoint(string serviceName, string geoRegionName) =>
            serviceName != null && MicroAppEndpoints.TryGetValue(serviceName, out Dictionary<string, string> byRegion)
                && geoRegionName != null && byRegion.TryGetValue(geoRegionName, out string endpoint) ? endpoint : null;
    }
}
