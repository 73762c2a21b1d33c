/*
 * Holds fixed identifiers for uploading to Insight and running its simulation, plus the run-type
 * codes.
 */
namespace EnergyAnalysis
{
    public class Constants
    {
        // Forge Service Proxy for upload to Insight
        public static readonly string InsightForgeServiceProxyId = "insight-upload";

        public static readonly string InsightApiRunSimUrl = "/api/analysis/run";

        public enum InsightRunType
        {
            /// <summary>
            /// The values don't follow declaration order: Hvac is 1 and Sizing is 2.
            /// </summary>
            Annual = 0,
            Sizing = 2,
            Hvac = 1,
            AllFactors = 3
        }
    }
}
