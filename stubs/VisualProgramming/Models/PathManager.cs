// Stand-in for the visual-programming host's paths: PathManager.
using System.IO;

namespace Dynamo.Core
{
    public class PathManager
    {
        public static PathManager Instance { get; } = new PathManager();

        /// <summary>Set by the host from its --userdata argument.</summary>
        public string UserDataDirectory { get; set; } = Path.GetTempPath();

        public string PreferenceFilePath => Path.Combine(UserDataDirectory, "PreferenceSettings.xml");
    }
}
