using System;
using System.IO;
using Newtonsoft.Json;

namespace EnergyAnalysis.Properties
{
    /// <summary>
    /// The user's settings of the systems-analysis dialog (the last workflow and report name), kept
    /// in a JSON file in the user's local application data.
    /// </summary>
    public sealed class Settings
    {
        private static readonly string s_path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EnergyAnalysis", "user.settings.json");

        private static Settings s_default;

        public static Settings Default => s_default ??= Load();

        public string OSWLastName { get; set; } = "";

        public string SAReportName { get; set; } = "";

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(s_path));
            File.WriteAllText(s_path, JsonConvert.SerializeObject(this, Formatting.Indented));
        }

        private static Settings Load()
        {
            try
            {
                return File.Exists(s_path) ? JsonConvert.DeserializeObject<Settings>(File.ReadAllText(s_path)) ?? new Settings() : new Settings();
            }
            catch (JsonException)
            {
                return new Settings();
            }
        }
    }
}
