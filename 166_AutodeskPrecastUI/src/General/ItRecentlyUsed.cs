using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Autodesk.Precast.UI.General
{
    /// <summary>
    /// The values the user chose last in the precast dialogs, kept per dialog key in a file of the user's
    /// application data and read back the next time a dialog opens.
    /// </summary>
    public class ItRecentlyUsed
    {
        private readonly string path;
        private readonly Dictionary<string, Dictionary<string, string>> data;

        private ItRecentlyUsed(string path, Dictionary<string, Dictionary<string, string>> data)
        {
            this.path = path;
            this.data = data;
        }

        /// <summary>
        /// The file the values are kept in.
        /// </summary>
        public static string FilePath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Precast", "RecentlyUsed.json");

        public static ItRecentlyUsed getRecentlyUsedData()
        {
            Dictionary<string, Dictionary<string, string>> data = null;
            try
            {
                if (File.Exists(FilePath))
                    data = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(FilePath));
            }
            catch (JsonException)
            {
                // an unreadable file starts again empty
            }
            return new ItRecentlyUsed(FilePath, data ?? new Dictionary<string, Dictionary<string, string>>());
        }

        /// <summary>
        /// The values of one dialog; changes to the dictionary are kept by saveRecentlyUsedData.
        /// </summary>
        public Dictionary<string, string> getLiveDict(string key)
        {
            if (!data.TryGetValue(key, out var dict))
                data[key] = dict = new Dictionary<string, string>();
            return dict;
        }

        public void saveRecentlyUsedData(bool save)
        {
            if (!save)
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(data));
        }
    }
}
