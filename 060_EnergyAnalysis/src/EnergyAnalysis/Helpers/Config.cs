using System.IO;
using Newtonsoft.Json;

namespace EnergyAnalysis.Helpers
{
    /// <summary>
    /// The add-in's settings, read once from EnergyAnalysis.settings.json beside the assembly: the
    /// address of the analysis service.
    /// </summary>
    public class Config
    {
        private const string FileName = "EnergyAnalysis.settings.json";

        private static Config s_instance;

        public static Config instance => s_instance ??= Load();

        /// <summary>The analysis service's base address, without a trailing slash.</summary>
        public string Insight360Url { get; set; } = "";

        private static Config Load()
        {
            string path = Path.Combine(Path.GetDirectoryName(typeof(Config).Assembly.Location) ?? "", FileName);
            var config = File.Exists(path) ? JsonConvert.DeserializeObject<Config>(File.ReadAllText(path)) ?? new Config() : new Config();
            config.Insight360Url = config.Insight360Url.TrimEnd('/');
            return config;
        }
    }
}
