using Newtonsoft.Json.Linq;

namespace Autodesk.AECDM.DataConverter
{
    /// <summary>
    /// The JSON a pipeline produced for one key, and whether it was produced.
    /// </summary>
    public class AECDataConverterResult
    {
        /// <summary>
        /// True when the producer returned an entity to compose.
        /// </summary>
        public bool Status { get; set; }

        /// <summary>
        /// The key the result is stored under, e.g. "revision".
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// The composed JSON.
        /// </summary>
        public JObject Result { get; set; }
    }
}
