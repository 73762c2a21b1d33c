using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Autodesk.AECDM.SchemaServiceClient
{
    /// <summary>
    /// Request item for batch get schemas.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class BatchGetRequestItem
    {
        /// <summary>
        /// Gets or sets the qualifier of the schema (SchemaOrg name).
        /// </summary>
        public string Qualifier { get; set; }

        /// <summary>
        /// Gets or sets the type of the schema (propertySets or quantitySets).
        /// </summary>
        public string SchemaType { get; set; } = "propertySets";

        /// <summary>
        /// Gets or sets the name of the schema (EntityType name, i.e. "Space").
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the semantic version of the schema (i.e. "2.3.0").
        /// </summary>
        public string SemanticVersion { get; set; }
    }
}
