/*
 * Builds and sends HTTP requests to the index service for custom properties. Two POST calls query
 * a version's custom properties and their audit records, using a JSON filter body plus optional
 * paging and time query values. A third POST sends property-to-model binding definitions for a
 * lineage. Each async method shown follows the same path: check the URN argument, fill the route
 * template with escaped values, append any query values, add optional region and user headers,
 * serialize the body to JSON, send it through the shared _httpClient, then map the status code to
 * a returned object or a thrown IndexException. The token-free overloads forward to the
 * cancellable ones with CancellationToken.None.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Net.Http;
using System.Net.Http.Headers;
using System;
using Autodesk.Nucleus.Index.Entities.V2;

namespace Autodesk.Nucleus.Index.Client.V2
{
#pragma warning disable 108, 114, 219, 467, 649, 1591

    public partial class IndexClientV2 : Autodesk.Nucleus.Index.Client.V2.IIndexClientV2
    {
        /// <summary>
        /// Returns the custom properties of a version that match the given filter.
        /// </summary>
        /// <param name="modifiedSinceVersion">Return records modified since version.</param>
        /// <param name="modifiedSince">Return records modified since timestamp.</param>
        /// <param name="limit">Limit the number of returned results.</param>
        /// <param name="cursorState">Return records based on a cursor position.</param>
        /// <param name="projectId">Project ID</param>
        /// <param name="versionUrn">Version URN</param>
        /// <param name="x_ads_region">Specify the region of the project, for example ``x-ads-region: US``.</param>
        /// <param name="x_ads_user_id">Identity of the user on whose behalf the call is made.</param>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>Returns a list of matching custom properties.</returns>
        /// <exception cref="Autodesk.Nucleus.Index.Client.V2.IndexException">A server side error occurred.</exception>
        public async System.Threading.Tasks.Task<ListCustomPropsResponse> ListFilteredCustomPropertiesForVersionAsync(int? modifiedSinceVersion, System.DateTimeOffset? modifiedSince, int? limit, string cursorState, FilterCustomPropValuesRequest body, System.Guid projectId, string versionUrn, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken)
        {
            // Only the URN is checked. projectId is a Guid and cannot be null. The optional query
            // values and headers are simply skipped when null. The body is not checked, and
            // Newtonsoft serializes a null body as the JSON literal null.
            if (versionUrn == null)
                throw new System.ArgumentNullException("versionUrn");

            // The URL is kept relative, so it only works if _httpClient has a BaseAddress.
            // HttpClient resolves the relative URI against that address when sending. The trailing
            // '?' is appended up front so each query value can add "name=value&" without checking
            // whether it is the first.
            var urlBuilder_ = new System.Text.StringBuilder();
            // Operation Path: "beta/v2/projects/{projectId}/versions/{versionUrn}/custom-properties:filter"
            urlBuilder_.Append("beta/v2/projects/{projectId}/versions/{versionUrn}/custom-properties:filter?");
            // Each path value is escaped with Uri.EscapeDataString before substitution, so
            // reserved characters cannot break the route. For example, a URN such as "a:b/c"
            // becomes "a%3Ab%2Fc" and stays one path segment.
            urlBuilder_.Replace("{projectId}", System.Uri.EscapeDataString(ConvertToString(projectId, System.Globalization.CultureInfo.InvariantCulture)));
            urlBuilder_.Replace("{versionUrn}", System.Uri.EscapeDataString(ConvertToString(versionUrn, System.Globalization.CultureInfo.InvariantCulture)));
            // Each query value is appended only when it has a value and is always followed by '&'.
            // With limit=50 and cursorState="x", the builder ends
            // "...:filter?limit=50&cursorState=x&" before the trim below.
            if (modifiedSinceVersion != null)
            {
                urlBuilder_.Append(System.Uri.EscapeDataString("modifiedSinceVersion") + "=").Append(System.Uri.EscapeDataString(ConvertToString(modifiedSinceVersion, System.Globalization.CultureInfo.InvariantCulture))).Append("&");
            }
            if (modifiedSince != null)
            {
                // modifiedSince is formatted with the round-trip "O" pattern under the invariant
                // culture. This gives ISO 8601 with fractional seconds and the UTC offset. Its ':'
                // and '+' characters are then percent-escaped so they survive in the query string.
                urlBuilder_.Append(System.Uri.EscapeDataString("modifiedSince") + "=").Append(System.Uri.EscapeDataString(modifiedSince.Value.ToString("O", System.Globalization.CultureInfo.InvariantCulture))).Append("&");
            }
            if (limit != null)
            {
                urlBuilder_.Append(System.Uri.EscapeDataString("limit") + "=").Append(System.Uri.EscapeDataString(ConvertToString(limit, System.Globalization.CultureInfo.InvariantCulture))).Append("&");
            }
            if (cursorState != null)
            {
                urlBuilder_.Append(System.Uri.EscapeDataString("cursorState") + "=").Append(System.Uri.EscapeDataString(ConvertToString(cursorState, System.Globalization.CultureInfo.InvariantCulture))).Append("&");
            }
            // Drops the last character, which is always either the trailing '&' of the last query
            // value or the bare '?' when no value was added. With no optional values the URL ends
            // "...:filter" with no stray '?'. Removing the trim, or adding a value without its
            // '&', would leave a wrong URL.
            urlBuilder_.Length--;

            // The same HttpClient instance is reused for every call. Only the request message is
            // created and disposed per call.
            var client_ = _httpClient;
            // The request message, together with the StringContent attached to it, is disposed
            // when this block ends, after the response has been read or an exception has left the
            // method.
            using (var request_ = new System.Net.Http.HttpRequestMessage())
            {
                // TryAddWithoutValidation adds the header text as given, without format checks. A
                // null header argument means the header is left out entirely, not sent empty.
                if (x_ads_region != null)
                    request_.Headers.TryAddWithoutValidation("x-ads-region", ConvertToString(x_ads_region, System.Globalization.CultureInfo.InvariantCulture));
                if (x_ads_user_id != null)
                    request_.Headers.TryAddWithoutValidation("x-ads-user-id", ConvertToString(x_ads_user_id, System.Globalization.CultureInfo.InvariantCulture));
                // The filter body goes into the POST payload as JSON using the serializer settings
                // held in _settings. The content type is then set explicitly to application/json.
                var content_ = new System.Net.Http.StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(body, _settings.Value));
                content_.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");
                request_.Content = content_;
                // The filter endpoint is called with POST so the filter can travel in the body,
                // while paging and time limits stay in the query string.
                request_.Method = new System.Net.Http.HttpMethod("POST");
                request_.Headers.Accept.Add(System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));

                var url_ = urlBuilder_.ToString();
                request_.RequestUri = new System.Uri(url_, System.UriKind.RelativeOrAbsolute);

                // ResponseHeadersRead makes SendAsync complete as soon as headers arrive, and the
                // body is read later from the stream. For that reason the response is disposed in
                // the finally block below. The cancellation token is given to SendAsync only.
                var response_ = await client_.SendAsync(request_, System.Net.Http.HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
                try
                {
                    // Collects the response headers and then the content headers into one
                    // dictionary keyed by header name. A content header with the same name as a
                    // response header overwrites it. This dictionary is handed to the body reader
                    // and to every exception.
                    var headers_ = System.Linq.Enumerable.ToDictionary(response_.Headers, h_ => h_.Key, h_ => h_.Value);
                    if (response_.Content != null && response_.Content.Headers != null)
                    {
                        foreach (var item_ in response_.Content.Headers)
                            headers_[item_.Key] = item_.Value;
                    }

                    // The status enum is converted to its integer code so each case can be matched
                    // against a plain number.
                    var status_ = System.Convert.ToInt32(response_.StatusCode);
                    if (status_ == 200)
                    {
                        // On 200 the body is deserialized through ReadObjectResponseAsync and only
                        // its Object is returned. The raw Text it also carries is not used on
                        // success.
                        var objectResponse_ = await ReadObjectResponseAsync<ListCustomPropsResponse>(response_, headers_).ConfigureAwait(false);
                        return objectResponse_.Object;
                    }
                    else
                    if (status_ == 400)
                    {
                        // A 400 body is read as ListCustomPropsResponse itself, not as
                        // ResourceError like the other error codes. So a caller catching
                        // IndexException<ResourceError> does not see this case, and needs
                        // IndexException<ListCustomPropsResponse> instead.
                        var objectResponse_ = await ReadObjectResponseAsync<ListCustomPropsResponse>(response_, headers_).ConfigureAwait(false);
                        throw new IndexException<ListCustomPropsResponse>("Returns an error that occurred during the list of custom property operation.", (int)response_.StatusCode, objectResponse_.Text, headers_, objectResponse_.Object, null);
                    }
                    else
                    if (status_ == 401)
                    {
                        // For 401, 403, 404 and 429 the body is parsed as ResourceError. Both the
                        // parsed object and the raw text go into the exception along with the
                        // merged headers. Each code gets its own message.
                        var objectResponse_ = await ReadObjectResponseAsync<ResourceError>(response_, headers_).ConfigureAwait(false);
                        throw new IndexException<ResourceError>("Unauthorized.", (int)response_.StatusCode, objectResponse_.Text, headers_, objectResponse_.Object, null);
                    }
                    else
                    if (status_ == 403)
                    {
                        var objectResponse_ = await ReadObjectResponseAsync<ResourceError>(response_, headers_).ConfigureAwait(false);
                        throw new IndexException<ResourceError>("Forbidden.", (int)response_.StatusCode, objectResponse_.Text, headers_, objectResponse_.Object, null);
                    }
                    else
                    if (status_ == 404)
                    {
                        var objectResponse_ = await ReadObjectResponseAsync<ResourceError>(response_, headers_).ConfigureAwait(false);
                        throw new IndexException<ResourceError>("Not found.", (int)response_.StatusCode, objectResponse_.Text, headers_, objectResponse_.Object, null);
                    }
                    else
                    if (status_ == 429)
                    {
                        var objectResponse_ = await ReadObjectResponseAsync<ResourceError>(response_, headers_).ConfigureAwait(false);
                        // The merged header dictionary passed here is where a caller can look for
                        // the retry-after value that the message mentions.
                        throw new IndexException<ResourceError>("Rate limit exceeded. Wait some time before retrying. The ``retry-after`` header might provide the amount of the time to wait.", (int)response_.StatusCode, objectResponse_.Text, headers_, objectResponse_.Object, null);
                    }
                    else
                    if (status_ != 200 && status_ != 204)
                    {
                        // Any other non-2xx code, such as 500, is not parsed: the body is read as
                        // a raw string and wrapped in a plain IndexException. The code itself goes
                        // into both the message and the status field.
                        var responseData_ = response_.Content == null ? null : await response_.Content.ReadAsStringAsync().ConfigureAwait(false);
                        throw new IndexException("The HTTP status code of the response was not expected (" + (int)response_.StatusCode + ").", (int)response_.StatusCode, responseData_, headers_, null);
                    }

                    // Reached only when the status is 204 (200 returned earlier and every other
                    // code threw above). The caller then receives null instead of a response
                    // object.
                    return default(ListCustomPropsResponse);
                }
                finally
                {
                    // Runs on both the return path and every throw path, so the response stream is
                    // released even when deserialization or an exception leaves the try block.
                    if (response_ != null)
                        response_.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns the change history of the custom properties of a version that match the given filter.
        /// </summary>
        /// <param name="modifiedSinceVersion">Return records modified since version.</param>
        /// <param name="modifiedSince">Return records modified since timestamp.</param>
        /// <param name="limit">Limit the number of returned results.</param>
        /// <param name="cursorState">Return records based on a cursor position.</param>
        /// <param name="projectId">Project ID</param>
        /// <param name="versionUrn">Version URN</param>
        /// <param name="x_ads_region">Specify the region of the project, for example ``x-ads-region: US``.</param>
        /// <param name="x_ads_user_id">Identity of the user on whose behalf the call is made.</param>
        /// <returns>Returns the audit records of the matching custom properties.</returns>
        /// <exception cref="Autodesk.Nucleus.Index.Client.V2.IndexException">A server side error occurred.</exception>
        public System.Threading.Tasks.Task<ListCustomPropsAuditResponse> ListAuditCustomPropertiesForVersionAsync(int? modifiedSinceVersion, System.DateTimeOffset? modifiedSince, int? limit, string cursorState, FilterCustomPropValuesRequest body, System.Guid projectId, string versionUrn, string x_ads_region, string x_ads_user_id)
        {
            // Convenience overload without a token. It passes CancellationToken.None, so the
            // request cannot be cancelled from outside.
            return ListAuditCustomPropertiesForVersionAsync(modifiedSinceVersion, modifiedSince, limit, cursorState, body, projectId, versionUrn, x_ads_region, x_ads_user_id, System.Threading.CancellationToken.None);
        }

        /// <summary>
        /// Returns the change history of the custom properties of a version that match the given filter.
        /// </summary>
        /// <param name="modifiedSinceVersion">Return records modified since version.</param>
        /// <param name="modifiedSince">Return records modified since timestamp.</param>
        /// <param name="limit">Limit the number of returned results.</param>
        /// <param name="cursorState">Return records based on a cursor position.</param>
        /// <param name="projectId">Project ID</param>
        /// <param name="versionUrn">Version URN</param>
        /// <param name="x_ads_region">Specify the region of the project, for example ``x-ads-region: US``.</param>
        /// <param name="x_ads_user_id">Identity of the user on whose behalf the call is made.</param>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>Returns the audit records of the matching custom properties.</returns>
        /// <exception cref="Autodesk.Nucleus.Index.Client.V2.IndexException">A server side error occurred.</exception>
        public async System.Threading.Tasks.Task<ListCustomPropsAuditResponse> ListAuditCustomPropertiesForVersionAsync(int? modifiedSinceVersion, System.DateTimeOffset? modifiedSince, int? limit, string cursorState, FilterCustomPropValuesRequest body, System.Guid projectId, string versionUrn, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken)
        {
            // This mirrors the filter method above. Only the ":audit" route suffix, the result
            // type and the 400 body type differ. The query values, headers and JSON body are built
            // the same way.
            if (versionUrn == null)
                throw new System.ArgumentNullException("versionUrn");

            // Same relative URL scheme as the filter call: the path is followed by '?' so optional
            // query values can be appended before the last character is trimmed.
            var urlBuilder_ = new System.Text.StringBuilder();
            // Operation Path: "beta/v2/projects/{projectId}/versions/{versionUrn}/custom-properties:audit"
            urlBuilder_.Append("beta/v2/projects/{projectId}/versions/{versionUrn}/custom-properties:audit?");
            urlBuilder_.Replace("{projectId}", System.Uri.EscapeDataString(ConvertToString(projectId, System.Globalization.CultureInfo.InvariantCulture)));
            urlBuilder_.Replace("{versionUrn}", System.Uri.EscapeDataString(ConvertToString(versionUrn, System.Globalization.CultureInfo.InvariantCulture)));
            if (modifiedSinceVersion != null)
            {
                urlBuilder_.Append(System.Uri.EscapeDataString("modifiedSinceVersion") + "=").Append(System.Uri.EscapeDataString(ConvertToString(modifiedSinceVersion, System.Globalization.CultureInfo.InvariantCulture))).Append("&");
            }
            if (modifiedSince != null)
            {
                // The timestamp uses the same round-trip "O" format and escaping as the filter
                // call, so both endpoints receive identical query values for the same inputs.
                urlBuilder_.Append(System.Uri.EscapeDataString("modifiedSince") + "=").Append(System.Uri.EscapeDataString(modifiedSince.Value.ToString("O", System.Globalization.CultureInfo.InvariantCulture))).Append("&");
            }
            if (limit != null)
            {
                urlBuilder_.Append(System.Uri.EscapeDataString("limit") + "=").Append(System.Uri.EscapeDataString(ConvertToString(limit, System.Globalization.CultureInfo.InvariantCulture))).Append("&");
            }
            if (cursorState != null)
            {
                urlBuilder_.Append(System.Uri.EscapeDataString("cursorState") + "=").Append(System.Uri.EscapeDataString(ConvertToString(cursorState, System.Globalization.CultureInfo.InvariantCulture))).Append("&");
            }
            // Removes the trailing '&' or, when no query value was given, the lone '?' that the
            // template ended with.
            urlBuilder_.Length--;

            var client_ = _httpClient;
            using (var request_ = new System.Net.Http.HttpRequestMessage())
            {
                if (x_ads_region != null)
                    request_.Headers.TryAddWithoutValidation("x-ads-region", ConvertToString(x_ads_region, System.Globalization.CultureInfo.InvariantCulture));
                if (x_ads_user_id != null)
                    request_.Headers.TryAddWithoutValidation("x-ads-user-id", ConvertToString(x_ads_user_id, System.Globalization.CultureInfo.InvariantCulture));
                // The audit query takes the same FilterCustomPropValuesRequest body as the filter
                // query and serializes it with the same settings.
                var content_ = new System.Net.Http.StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(body, _settings.Value));
                content_.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");
                request_.Content = content_;
                request_.Method = new System.Net.Http.HttpMethod("POST");
                request_.Headers.Accept.Add(System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));

                var url_ = urlBuilder_.ToString();
                request_.RequestUri = new System.Uri(url_, System.UriKind.RelativeOrAbsolute);

                // Headers are read first and the body is read later, so the response must stay
                // alive until the finally block disposes it.
                var response_ = await client_.SendAsync(request_, System.Net.Http.HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
                try
                {
                    // Content headers are copied over response headers of the same name, giving
                    // one dictionary for the reader and the exceptions.
                    var headers_ = System.Linq.Enumerable.ToDictionary(response_.Headers, h_ => h_.Key, h_ => h_.Value);
                    if (response_.Content != null && response_.Content.Headers != null)
                    {
                        foreach (var item_ in response_.Content.Headers)
                            headers_[item_.Key] = item_.Value;
                    }

                    // Status mapping matches the filter call, except that 200 and 400 bodies are
                    // read as ListCustomPropsAuditResponse.
                    var status_ = System.Convert.ToInt32(response_.StatusCode);
                    if (status_ == 200)
                    {
                        var objectResponse_ = await ReadObjectResponseAsync<ListCustomPropsAuditResponse>(response_, headers_).ConfigureAwait(false);
                        return objectResponse_.Object;
                    }
                    else
                    if (status_ == 400)
                    {
                        // A 400 body is read as ListCustomPropsAuditResponse, so callers handling
                        // audit errors need IndexException<ListCustomPropsAuditResponse> for this
                        // case.
                        var objectResponse_ = await ReadObjectResponseAsync<ListCustomPropsAuditResponse>(response_, headers_).ConfigureAwait(false);
                        throw new IndexException<ListCustomPropsAuditResponse>("Returns an error that occurred during the audit trail operation.", (int)response_.StatusCode, objectResponse_.Text, headers_, objectResponse_.Object, null);
                    }
                    else
                    if (status_ == 401)
                    {
                        var objectResponse_ = await ReadObjectResponseAsync<ResourceError>(response_, headers_).ConfigureAwait(false);
                        throw new IndexException<ResourceError>("Unauthorized.", (int)response_.StatusCode, objectResponse_.Text, headers_, objectResponse_.Object, null);
                    }
                    else
                    if (status_ == 403)
                    {
                        var objectResponse_ = await ReadObjectResponseAsync<ResourceError>(response_, headers_).ConfigureAwait(false);
                        throw new IndexException<ResourceError>("Forbidden.", (int)response_.StatusCode, objectResponse_.Text, headers_, objectResponse_.Object, null);
                    }
                    else
                    if (status_ == 404)
                    {
                        var objectResponse_ = await ReadObjectResponseAsync<ResourceError>(response_, headers_).ConfigureAwait(false);
                        throw new IndexException<ResourceError>("Not found.", (int)response_.StatusCode, objectResponse_.Text, headers_, objectResponse_.Object, null);
                    }
                    else
                    if (status_ == 429)
                    {
                        var objectResponse_ = await ReadObjectResponseAsync<ResourceError>(response_, headers_).ConfigureAwait(false);
                        throw new IndexException<ResourceError>("Rate limit exceeded. Wait some time before retrying. The ``retry-after`` header might provide the amount of the time to wait.", (int)response_.StatusCode, objectResponse_.Text, headers_, objectResponse_.Object, null);
                    }
                    else
                    if (status_ != 200 && status_ != 204)
                    {
                        // Unlisted non-2xx codes keep the raw body text, which is null when the
                        // response has no content.
                        var responseData_ = response_.Content == null ? null : await response_.Content.ReadAsStringAsync().ConfigureAwait(false);
                        throw new IndexException("The HTTP status code of the response was not expected (" + (int)response_.StatusCode + ").", (int)response_.StatusCode, responseData_, headers_, null);
                    }

                    // Only a 204 reaches this line, and the result is then null.
                    return default(ListCustomPropsAuditResponse);
                }
                finally
                {
                    // Disposes the response whether the method returned or threw.
                    if (response_ != null)
                        response_.Dispose();
                }
            }
        }

        /// <summary>
        /// Creates or updates the bindings of custom properties to the models of a lineage.
        /// </summary>
        /// <param name="projectId">Project ID</param>
        /// <param name="lineageUrn">Lineage URN</param>
        /// <param name="x_ads_region">Specify the region of the project, for example ``x-ads-region: US``.</param>
        /// <param name="x_ads_user_id">Identity of the user on whose behalf the call is made.</param>
        /// <returns>Returns the resulting bindings.</returns>
        /// <exception cref="Autodesk.Nucleus.Index.Client.V2.IndexException">A server side error occurred.</exception>
        public System.Threading.Tasks.Task<ListCustomPropertyToModelBindingsResponse> UpsertCustomPropertyToModelBindingsAsync(System.Collections.Generic.IEnumerable<AssignPropertyModelBindingDef> body, System.Guid projectId, string lineageUrn, string x_ads_region, string x_ads_user_id)
        {
            // Forwards with CancellationToken.None, so callers of this overload cannot cancel the
            // upsert.
            return UpsertCustomPropertyToModelBindingsAsync(body, projectId, lineageUrn, x_ads_region, x_ads_user_id, System.Threading.CancellationToken.None);
        }

        /// <summary>
        /// Creates or updates the bindings of custom properties to the models of a lineage.
        /// </summary>
        /// <param name="projectId">Project ID</param>
        /// <param name="lineageUrn">Lineage URN</param>
        /// <param name="x_ads_region">Specify the region of the project, for example ``x-ads-region: US``.</param>
        /// <param name="x_ads_user_id">Identity of the user on whose behalf the call is made.</param>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>Returns the resulting bindings.</returns>
        /// <exception cref="Autodesk.Nucleus.Index.Client.V2.IndexException">A server side error occurred.</exception>
        public async System.Threading.Tasks.Task<ListCustomPropertyToModelBindingsResponse> UpsertCustomPropertyToModelBindingsAsync(System.Collections.Generic.IEnumerable<AssignPropertyModelBindingDef> body, System.Guid projectId, string lineageUrn, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken)
        {
            // The lineage URN is required and becomes a path segment. The body sequence is not
            // checked before serialization.
            if (lineageUrn == null)
                throw new System.ArgumentNullException("lineageUrn");

            // This route has no query values, so no '?' is appended and no trailing character is
            // trimmed afterwards.
            var urlBuilder_ = new System.Text.StringBuilder();
            // Operation Path: "beta/v2/projects/{projectId}/lineages/{lineageUrn}/custom-properties/bindings"
            urlBuilder_.Append("beta/v2/projects/{projectId}/lineages/{lineageUrn}/custom-properties/bindings");
            urlBuilder_.Replace("{projectId}", System.Uri.EscapeDataString(ConvertToString(projectId, System.Globalization.CultureInfo.InvariantCulture)));
            // The escaped URN replaces its placeholder. For example "a:b" becomes "a%3Ab", which
            // keeps the lineage reference inside a single path segment.
            urlBuilder_.Replace("{lineageUrn}", System.Uri.EscapeDataString(ConvertToString(lineageUrn, System.Globalization.CultureInfo.InvariantCulture)));

            var client_ = _httpClient;
            using (var request_ = new System.Net.Http.HttpRequestMessage())
            {
                if (x_ads_region != null)
                    request_.Headers.TryAddWithoutValidation("x-ads-region", ConvertToString(x_ads_region, System.Globalization.CultureInfo.InvariantCulture));
                if (x_ads_user_id != null)
                    request_.Headers.TryAddWithoutValidation("x-ads-user-id", ConvertToString(x_ads_user_id, System.Globalization.CultureInfo.InvariantCulture));
                // The enumerable of binding definitions is serialized as a JSON array and sent as
                // the body.
                var content_ = new System.Net.Http.StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(body, _settings.Value));
                content_.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");
                request_.Content = content_;
                // The upsert is sent as POST to the bindings route, with JSON both sent and
                // accepted.
                request_.Method = new System.Net.Http.HttpMethod("POST");
                request_.Headers.Accept.Add(System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));

                var url_ = urlBuilder_.ToString();
                request_.RequestUri = new System.Uri(url_, System.UriKind.RelativeOrAbsolute);

                // SendAsync returns once headers arrive. The body is read only inside the try
                // block so that the finally block can dispose the response on every path.
                var response_ = await client_.SendAsync(request_, System.Net.Http.HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
                try
                {
                    var headers_ = System.Linq.Enumerable.ToDictionary(response_.Headers, h_ => h_.Key, h_ => h_.Value);
                    if (response_.Content != null && response_.Content.Headers != null)
                    {
                        foreach (var item_ in response_.Content.Headers)
                            headers_[item_.Key] = item_.Value;
                    }

                    var status_ = System.Convert.ToInt32(response_.StatusCode);
                    if (status_ == 200)
                    {
                        var objectResponse_ = await ReadObjectResponseAsync<ListCustomPropertyToModelBindingsResponse>(response_, headers_).ConfigureAwait(false);
                        return objectResponse_.Object;
                    }
                    else
                    if (status_ == 400)
                    {
                        // Unlike the two query calls, a 400 from this endpoint is parsed as
                        // ResourceError, the same type as the other listed error codes.
                        var objectResponse_ = await ReadObjectResponseAsync<ResourceError>(response_, headers_).ConfigureAwait(false);
                        throw new IndexException<ResourceError>("Bad request.", (int)response_.StatusCode, objectResponse_.Text, headers_, objectResponse_.Object, null);
                    }
                    else
                    if (status_ == 401)
                    {
                        var objectResponse_ = await ReadObjectResponseAsync<ResourceError>(response_, headers_).ConfigureAwait(false);
                        throw new IndexException<ResourceError>("Unauthorized.", (int)response_.StatusCode, objectResponse_.Text, headers_, objectResponse_.Object, null);
                    }
                    else
                    if (status_ == 403)
                    {
                        var objectResponse_ = await ReadObjectResponseAsync<ResourceError>(response_, headers_).ConfigureAwait(false);
                        throw new IndexException<ResourceError>("Forbidden.", (int)response_.StatusCode, objectResponse_.Text, headers_, objectResponse_.Object, null);
                    }
                    else
                    if (status_ == 404)
                    {
                        var objectResponse_ = await ReadObjectResponseAsync<ResourceError>(response_, headers_).ConfigureAwait(false);
                        throw new IndexException<ResourceError>("Not found.", (int)response_.StatusCode, objectResponse_.Text, headers_, objectResponse_.Object, null);
                    }
                    else
                    if (status_ == 429)
                    {
                        var objectResponse_ = await ReadObjectResponseAsync<ResourceError>(response_, headers_).ConfigureAwait(false);
                        throw new IndexException<ResourceError>("Rate limit exceeded. Wait some time before retrying. The ``retry-after`` header might provide the amount of the time to wait.", (int)response_.StatusCode, objectResponse_.Text, headers_, objectResponse_.Object, null);
                    }
                    else
                    if (status_ != 200 && status_ != 204)
                    {
                        // Codes without their own branch keep the raw body text and the merged
                        // headers in a plain IndexException.
                        var responseData_ = response_.Content == null ? null : await response_.Content.ReadAsStringAsync().ConfigureAwait(false);
                        throw new IndexException("The HTTP status code of the response was not expected (" + (int)response_.StatusCode + ").", (int)response_.StatusCode, responseData_, headers_, null);
                    }

                    // As in the other calls, a 204 response returns null instead of a bindings
                    // list.
                    return default(ListCustomPropertyToModelBindingsResponse);
                }
                finally
                {
                    // Releases the response after the result is returned or an exception is
                    // thrown.
                    if (response_ != null)
                        response_.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns the bindings of custom properties to the models of a lineage.
        /// </summary>
        /// <param name="projectId">Project ID</param>
        /// <param name="lineageUrn">Lineage URN</param>
        /// <param name="x_ads_region">Specify the region of the project, for example ``x-ads-region: US``.</param>
        /// <param name="x_ads_user_id">Identity of the user on whose behalf the call is made.</param>
        /// <returns>Returns the bindings of the lineage.</returns>
        /// <exception cref="Autodesk.Nucleus.Index.Client.V2.IndexException">A server side error occurred.</exception>
        public System.Threading.Tasks.Task<ListCustomPropertyToModelBindingsResponse> ListCustomPropertyToModelBindingsAsync(System.Guid projectId, string lineageUrn, string x_ads_region, string x_ads_user_id)
        {
            // Forwards to the overload that takes a token, passing CancellationToken.None, so this
            // call runs until it completes or fails.
            return ListCustomPropertyToModelBindingsAsync(projectId, lineageUrn, x_ads_region, x_ads_user_id, System.Threading.CancellationToken.None);
        }
    }
}
