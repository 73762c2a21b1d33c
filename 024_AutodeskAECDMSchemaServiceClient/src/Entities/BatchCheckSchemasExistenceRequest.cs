using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Autodesk.AECDM.SchemaServiceClient.Entities
{
    /// <summary>
    /// Request model for batch schema existence check.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    internal class BatchCheckSchemasExistenceRequest
    {
        /// <summary>
        /// Gets or sets the list of requested schema IDs.
        /// </summary>
        public IEnumerable<string> TypeIds { get; set; }
    }
}
