using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Autodesk.AECDM.SchemaServiceClient.Entities
{
    /// <summary>
    /// Response model for batch schema existence check.
    /// </summary>

    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    internal class BatchCheckSchemasExistenceResponse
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
        /// Gets or sets the list of existing schema IDs.
        /// </summary>
        public IEnumerable<string> Exists { get; set; }

        /// <summary>
        /// Gets or sets the list of non-existed schema IDs.
        /// </summary>
        public IEnumerable<string> NotFound { get; set; }
    }
}
