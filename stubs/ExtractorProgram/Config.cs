// Stand-in for the model extractor program's libraries: Config, the extractor's settings.
using RevitExtractor.Interop;

namespace Autodesk.ExtractorUtility
{
    public static class Config
    {
        public static int Export2DViewTimeout { get; set; } = 600;
        public static bool AimDataToLocalJson { get; set; }
        public static string AimLogLevel { get; set; } = "Info";

        public static string ForgeOAuthBaseUrl(EnvironmentCode environment) =>
            environment == EnvironmentCode.Prd ? "https://127.0.0.1/authentication/v2" : "https://127.0.0.1/" + environment.ToString().ToLowerInvariant() + "/authentication/v2";
    }
}
