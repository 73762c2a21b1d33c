using System.Net;
using Autodesk.AecRepository.Elements.Generated.Entities;
using Autodesk.ExtendedProperties.Model;
using Newtonsoft.Json;
using ExtendedPropertiesJsonFormat = Autodesk.ExtendedProperties.Model.Element;
using Newtonsoft.Json.Linq;

namespace Autodesk.ExtendedProperties.Server
{
    /// <summary>
    /// <para>Represents what AECRO returns in its batch results (each item in the `Results` collection) for a single request.
    /// We get:
    /// - the HTTP `status` that indicates if the request succeded or failed (and how...) 
    /// - the `body` holding the returned element
    /// </para>
    /// </summary>
    internal sealed class BatchItemResponse
    {
        /// <summary>
        /// <para>The HTTP status code indicating the underlying result of the request.</para>
        /// <para>A 2xx value indicates success.</para>
        /// <para>A 429 indicates throttling by AECRO.</para>
        /// <para>A 5xx implies a temporary error.</para>
        /// <para>A 4xx implies an error in the request format, or a semantic error (object doesn't exist, etc.)</para>
        /// </summary>
        [JsonProperty("status")]
        internal int StatusCode { get; init; } = -1;

        /// <summary>
        /// <para>The actual body of the response.</para>
        /// </summary>
        [JsonProperty("body")]
        internal ExtendedPropertiesJsonFormat Element { get; init; } = new();

        /// <summary>
        /// <para>The status code of this response as an HttpStatusCode.</para>
        /// </summary>
        [JsonIgnore]
        internal HttpStatusCode HTTPStatusCode => EnumUtil.FromUnderlying<HttpStatusCode>(StatusCode);

        internal static BatchItemResponse From(BatchGetResult result)
        {
            // The status and body arrive as untyped additional properties, so they are turned back
            // into JSON to bind them to this type.
            JObject additionalProperties = JObject.FromObject(result.AdditionalProperties);
            var responseBody = JSONUtil.SafeParse<BatchItemResponse>(additionalProperties);

            return responseBody;
        }
    }
}
