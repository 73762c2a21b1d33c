/*
 * Calls two POST endpoints of a schema service through an injected HttpClient, whose base address
 * resolves the relative paths. The existence check adds the "propertySets:" prefix to each ID
 * before sending and strips it from the returned IDs, so callers deal only in bare IDs. The batch
 * get sends its items unchanged. Both methods check the input count before any request is built,
 * read the body as a string, and throw SchemaServiceClientException with that body when the status
 * is not a success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.AECDM.SchemaServiceClient.Entities;
using Newtonsoft.Json;

namespace Autodesk.AECDM.SchemaServiceClient
{
    internal class SchemaServiceClient : ISchemaServiceClient
    {
        /// <summary>
        /// Required prefix for schema ID.
        /// </summary>
        public const string SchemaPrefix = "propertySets:";

        /// <summary>
        /// Maximum count of schema IDs for batch check.
        /// </summary>
        public const int SchemaIdCountLimit = 250;

        private readonly HttpClient _http;

        public SchemaServiceClient(HttpClient http)
        {
            _http = http ?? throw new ArgumentNullException(nameof(http));
        }

        public async Task<BatchCheckSchemasResult> BatchCheckSchemasExistenceAsync(IEnumerable<string> schemaIds, CancellationToken cancellationToken)
        {
            // Null or empty input returns an empty result, whose two lists come from the property
            // initializers, without calling the service.
            if (schemaIds == null || !schemaIds.Any())
            {
                return new BatchCheckSchemasResult();
            }

            // The count is checked before prefixing, so 251 IDs throw here and no request is sent.
            if (schemaIds.Count() > SchemaIdCountLimit)
            {
                throw new ArgumentOutOfRangeException(nameof(schemaIds),
                    $"Exceeds the limit of number of schemas to check: {schemaIds.Count()} > {SchemaIdCountLimit}");
            }

            // "Space" becomes "propertySets:Space". ToArray fixes the prefixed strings, and the
            // camelCase naming makes the body {"typeIds":[...]}.
            var request = new BatchCheckSchemasExistenceRequest
            {
                TypeIds = schemaIds.Select(id => SchemaPrefix + id).ToArray()
            };

            // serialize
            var contentJson = new StringContent(JsonConvert.SerializeObject(request));
            // Replaces the text/plain type that StringContent sets by default.
            contentJson.Headers.ContentType = MediaTypeHeaderValue.Parse("application/json");

            var httpRequestMessage = new HttpRequestMessage();
            httpRequestMessage.Headers.Accept.Add(MediaTypeWithQualityHeaderValue.Parse("application/json"));
            httpRequestMessage.Content = contentJson;
            httpRequestMessage.Method = HttpMethod.Post;
            // A relative URI, so the HttpClient must have a BaseAddress.
            httpRequestMessage.RequestUri = new Uri("v3/schemas:batch-existence", UriKind.Relative);

            var responseMessage = await _http.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);

            // The body is read before the status check so the error message can include it.
            var content = await responseMessage.Content.ReadAsStringAsync().ConfigureAwait(false);

            if (!responseMessage.IsSuccessStatusCode)
            {
                throw new SchemaServiceClientException($"Error calling batch check schemas existence: {content}");
            }

            // deserialize
            var client_response = JsonConvert.DeserializeObject<BatchCheckSchemasExistenceResponse>(content) ?? new BatchCheckSchemasExistenceResponse();

            // Status fields come from the HTTP response and overwrite any values in the body; the
            // ?? above covers a body that deserializes to null.
            client_response.StatusCode = responseMessage.StatusCode;
            client_response.ReasonPhrase = responseMessage.ReasonPhrase;
            client_response.IsSuccess = responseMessage.IsSuccessStatusCode;

            if (client_response.IsSuccess)
            {
                // The prefix is stripped only where present: "propertySets:Door" becomes "Door"
                // and other IDs stay unchanged. A null list from the service becomes an empty
                // sequence.
                return new BatchCheckSchemasResult
                {
                    // Trim the prefix
                    Exists = client_response.Exists?.Select(id => id.StartsWith(SchemaPrefix) ? id.Substring(SchemaPrefix.Length) : id)?.ToArray() ?? Enumerable.Empty<string>(),

                    // Trim the prefix
                    NotFound = client_response.NotFound?.Select(id => id.StartsWith(SchemaPrefix) ? id.Substring(SchemaPrefix.Length) : id)?.ToArray() ?? Enumerable.Empty<string>()
                };
            }

            throw new SchemaServiceClientException($"Error calling batch check schemas existence: {content}");
        }

        public async Task<BatchGetSchemasResponse> BatchGetSchemasAsync(IEnumerable<BatchGetRequestItem> batchItems, CancellationToken cancellationToken)
        {
            // Unlike the existence check, empty input throws here instead of returning an empty
            // result.
            if (batchItems == null || !batchItems.Any())
            {
                throw new ArgumentException("Batch items cannot be null or empty.", nameof(batchItems));
            }

            // At most 50 items per call; 51 throws before serializing.
            if (batchItems.Count() > 50)
            {
                throw new ArgumentOutOfRangeException(nameof(batchItems),
                    $"Exceeds the limit of number of schemas to get: {batchItems.Count()} > 50");
            }

            // serialize
            var contentJson = new StringContent(JsonConvert.SerializeObject(batchItems));
            // The body is a JSON array of camelCase items, and each SchemaType is "propertySets"
            // unless the caller changed it.
            contentJson.Headers.ContentType = MediaTypeHeaderValue.Parse("application/json");

            var httpRequestMessage = new HttpRequestMessage();
            httpRequestMessage.Headers.Accept.Add(MediaTypeWithQualityHeaderValue.Parse("application/json"));
            httpRequestMessage.Content = contentJson;
            httpRequestMessage.Method = HttpMethod.Post;
            httpRequestMessage.RequestUri = new Uri("v3/schemas:batch-get", UriKind.Relative);

            var responseMessage = await _http.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);

            var content = await responseMessage.Content.ReadAsStringAsync().ConfigureAwait(false);

            // Status fields are filled before the check, and Items keeps its empty default until a
            // success replaces it.
            var client_response = new BatchGetSchemasResponse
            {
                StatusCode = responseMessage.StatusCode,
                ReasonPhrase = responseMessage.ReasonPhrase,
                IsSuccess = responseMessage.IsSuccessStatusCode
            };

            if (client_response.IsSuccess)
            {
                // deserialize
                client_response.Items = JsonConvert.DeserializeObject<List<BatchGetSchemasResponseItem>>(content);

                return client_response;
            }

            throw new SchemaServiceClientException($"Error calling batch get schemas: {content}");
        }
    }
}
