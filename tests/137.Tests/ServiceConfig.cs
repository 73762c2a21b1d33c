/*
 * Helpers that point the service-configuration endpoint at a local test server and build the JSON
 * that server returns. PointAt rewrites the executable's appSettings on disk, then refreshes the
 * cached section so later reads see the new port. Json gives the matching body, so both calls need
 * the same port.
 */
using System.Configuration;

namespace CloudConfiguration.Tests
{
    /// <summary>Points the app setting ServiceConfigEndpoint at a config.json served on 127.0.0.1.</summary>
    static class ServiceConfig
    {
        public static void PointAt(int port)
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // Removing before adding leaves a single value for the key, even when a test calls
            // this again with another port.
            config.AppSettings.Settings.Remove("ServiceConfigEndpoint");
            config.AppSettings.Settings.Add("ServiceConfigEndpoint", $"http://127.0.0.1:{port}/155b01e6d2/config.json");
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
        }

        /// <summary>A config.json whose regions US and EMEA name the services at 127.0.0.1:port.</summary>
        public static string Json(int port) =>
            "{\"Regions\":{" +
            $"\"US\":{{\"versioning\":{{\"Scheme\":\"http\",\"Host\":\"127.0.0.1\",\"Port\":{port},\"Path\":\"/versioning/v1\"}}," +
            $"\"modelPermissions\":{{\"Scheme\":\"http\",\"Host\":\"127.0.0.1\",\"Port\":{port},\"Path\":\"/permissions\"}}}}," +
            $"\"EMEA\":{{\"versioning\":{{\"Scheme\":\"http\",\"Host\":\"127.0.0.1\",\"Port\":{port},\"Path\":\"/emea/versioning/v1\"}}}}}}," +
            "\"Revit\":{\"ProfileOrigin\":\"https://profile.example\",\"ModelHistoryPageSize\":25}}";
    }
}
