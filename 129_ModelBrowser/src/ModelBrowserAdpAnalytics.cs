/*
 * Turns add-in events into usage records for the analytics base class. Each public method reduces
 * its input to string name-value pairs and passes them to an inherited collectData overload. The
 * publish and home-page methods send one fixed pair. Page data is flattened from a JSON object.
 * Browser start results become a small fixed set of keys.
 */
using System.Collections.Generic;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UserInterfaceUtility.Framework.ADP;

namespace ModelBrowser
{
    /// <summary>
    /// The add-in's usage data: publishes, home-page toggles, what the pages report and the browser's start.
    /// </summary>
    public class ModelBrowserAdpAnalytics : DataAnalytics<ModelBrowserAdpAnalytics>
    {
        protected override string ComponentName => "ModelBrowser";

        protected override string ComponentType => "ModelBrowser";

        public void collectPulbishCloudModelData()
        {
            // Sends the single pair Action = PublishCloudModel through the inherited two-string
            // overload.
            collectData("Action", "PublishCloudModel");
        }

        public void collectToggleHomeData(string homePage)
        {
            // The page name passed in becomes the value under the key ToggleHomePage.
            collectData("ToggleHomePage", homePage);
        }

        /// <summary>
        /// The page's data is a JSON object; each property becomes one entry (nested values as
        /// their JSON text). Malformed JSON sends nothing.
        /// </summary>
        public void collectData(string jsonString, long duration = 0)
        {
            JObject data;
            try
            {
                // A null string is parsed as empty, which fails and sends nothing. JObject.Parse
                // also rejects a JSON array or scalar, so only an object gets through.
                data = JObject.Parse(jsonString ?? string.Empty);
            }
            catch (JsonException)
            {
                return;
            }
            var dataset = new Dictionary<string, string>();
            foreach (var property in data.Properties())
                dataset[property.Name] = property.Value.Type == JTokenType.String ? (string)property.Value : property.Value.ToString(Formatting.None);
            collectData(dataset, duration);
        }

        public void collectBrowserInitializationResult(BrowserInitializationFailedArgs e)
        {
            // A failure record always says false. A null argument still sends a record, with an
            // empty version and an empty error.
            collectData(new Dictionary<string, string>
            {
                { "BrowserInitialized", "false" },
                { "BrowserVersion", e?.BrowserVersion ?? string.Empty },
                { "Error", e?.InitializationException?.Message ?? string.Empty }
            });
        }

        public void collectBrowserInitializationResult(IsBrowerInitializedChangedEventArgs e)
        {
            // A null argument is recorded as not initialized with an empty version.
            collectData(new Dictionary<string, string>
            {
                { "BrowserInitialized", e != null && e.IsBrowserInitialized ? "true" : "false" },
                { "BrowserVersion", e?.BrowserVersion ?? string.Empty }
            });
        }
    }
}
