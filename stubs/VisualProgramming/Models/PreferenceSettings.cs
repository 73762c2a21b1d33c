// Stand-in for the visual-programming host's preferences: PreferenceSettings.
using System.IO;

namespace Dynamo.Configuration
{
    public class PreferenceSettings
    {
        public static PreferenceSettings Instance { get; } = new PreferenceSettings();

        public bool EnableDynamoPlayerRenamedWatchAsOutput { get; set; }

        public void Save(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            // Writes only this one setting, whereas Dynamo's Save serializes all its preferences.
            File.WriteAllText(path, "<PreferenceSettings EnableDynamoPlayerRenamedWatchAsOutput=\"" + EnableDynamoPlayerRenamedWatchAsOutput + "\" />");
        }
    }
}
