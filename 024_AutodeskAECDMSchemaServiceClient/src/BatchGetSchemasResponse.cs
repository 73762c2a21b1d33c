using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Autodesk.AECDM.SchemaServiceClient
{
    /// <summary>
    /// Response item for batch get schemas.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class BatchGetSchemasResponseItem
    {
        /// <summary>
        /// Gets or sets the requested ID.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the schema content in JSON.
        /// </summary>
        public string Schema { get; set; }
    }

    /// <summary>
    /// Result type for batch get schemas.
    /// </summary>
    public class BatchGetSchemasResponse
    {
        /// <summary>
        /// Gets or sets the HTTP status code of the response.
        /// </summary>
        public HttpStatusCode StatusCode { get; set; }

        /// <summary>
        /// Gets or sets the reason phrase which typically is sent by servers together with the status code.
        /// </summary>
        public string ReasonPhrase { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates if the HTTP response was successful.
        /// </summary>
        public bool IsSuccess { get; set; }

        /// <summary>
        /// Gets or sets the list of found schemas.
        /// </summary>
        public IEnumerable<BatchGetSchemasResponseItem> Items { get; set; } = new List<BatchGetSchemasResponseItem>();
    }
}
