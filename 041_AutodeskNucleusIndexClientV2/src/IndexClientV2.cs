namespace Autodesk.Nucleus.Index.Client.V2
{
    using System = global::System;

    public  partial class IndexClientV2 : IIndexClientV2
    {
        /// <returns>Success. The response is provided in the [line-delimited JSON streaming format (LDJSON)](https://en.wikipedia.org/wiki/JSON_streaming) with the properties of one object per line.<para><c>Code: 303</c> See [line-delimited JSON streaming format (LDJSON)](https://en.wikipedia.org/wiki/JSON_streaming)</para></returns>
        /// <exception cref="IndexException">Bad request.<para><c>Code: 400</c> ResourceError</para></exception>
        /// <exception cref="IndexException">Unauthorized.<para><c>Code: 401</c> ResourceError</para></exception>
        /// <exception cref="IndexException">Forbidden.<para><c>Code: 403</c> ResourceError</para></exception>
        /// <exception cref="IndexException">Not found.<para><c>Code: 404</c> ResourceError</para></exception>
        /// <exception cref="IndexException">Rate limit exceeded. Wait some time before retrying. The ``retry-after`` header might provide the amount of the time to wait.<para><c>Code: 429</c> ResourceError</para></exception>
        /// <exception cref="IndexException">A server side error occurred.<para><c>Code: 500</c> ResourceError</para></exception>
        /// <exception cref="IndexException">Gateway timeout.<para><c>Code: 504</c> ResourceError</para></exception>
        /// <returns>Success.</returns>
        ///<exception cref="IndexException">A server side error occurred.</exception>
        public async System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.DiffIndexDef> GetDiffPropertiesAsync(System.Guid projectId, string diffId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken)
        {
            // The null check runs before any URL is built, so a missing diffId fails at once
            // without sending a request. projectId is a Guid and cannot be null, so it needs no
            // check.
            if (diffId == null)
                throw new System.ArgumentNullException("diffId");

            // The path is built as a template and each placeholder is replaced afterwards. Replace
            // swaps every occurrence, so each placeholder name must appear only once in the
            // template.
            var urlBuilder_ = new System.Text.StringBuilder();
            urlBuilder_.Append("v2/projects/{projectId}/diffs/{diffId}/properties");
            // Each segment is escaped with EscapeDataString, so characters such as '/', '+' or '='
            // inside a value stay within one path segment and cannot split the path.
            urlBuilder_.Replace("{projectId}", System.Uri.EscapeDataString(ConvertToString(projectId, System.Globalization.CultureInfo.InvariantCulture)));
            urlBuilder_.Replace("{diffId}", System.Uri.EscapeDataString(ConvertToString(diffId, System.Globalization.CultureInfo.InvariantCulture)));

            // The request goes through the shared client held by this instance. It is not disposed
            // here, so one client serves every call.
            var client_ = _httpClient;
            using (var request_ = new System.Net.Http.HttpRequestMessage())
            {
                // A header is added only when its value is not null, so the service sees no header
                // at all rather than an empty one. TryAddWithoutValidation skips the format checks
                // that Add would apply.
                if (x_ads_region != null)
                    request_.Headers.TryAddWithoutValidation("x-ads-region", ConvertToString(x_ads_region, System.Globalization.CultureInfo.InvariantCulture));
                
                if (x_ads_user_id != null)
                    request_.Headers.TryAddWithoutValidation("x-ads-user-id", ConvertToString(x_ads_user_id, System.Globalization.CultureInfo.InvariantCulture));
                

                request_.Method = new System.Net.Http.HttpMethod("GET");
                // The service is asked for its line-delimited JSON stream media type, yet a 200
                // body is still read as a single DiffIndexDef object.
                request_.Headers.Accept.Add(System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/x-json-stream"));

                var url_ = urlBuilder_.ToString();
                // RelativeOrAbsolute lets the relative path resolve against the BaseAddress of the
                // HTTP client. The path therefore starts without a leading slash, so it appends to
                // any base path.
                request_.RequestUri = new System.Uri(url_, System.UriKind.RelativeOrAbsolute);

                // ReSharper disable once RedundantAssignment
                var response_ = await client_.SendAsync(request_, System.Net.Http.HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
                // The response is read with ResponseHeadersRead, so the body stays unbuffered on
                // the connection until it is read. The finally block disposes the response on
                // every exit path, including a return or any throw from the cases below.
                try
                {
                    // Response headers and content headers are merged into one dictionary for the
                    // exception. A content header with the same key replaces the response header.
                    var headers_ = System.Linq.Enumerable.ToDictionary(response_.Headers, h_ => h_.Key, h_ => h_.Value);
                    if (response_.Content != null && response_.Content.Headers != null)
                    {
                        foreach (var item_ in response_.Content.Headers)
                            headers_[item_.Key] = item_.Value;
                    }

                    var status_ = (int)response_.StatusCode;
                    // The status is matched as a string, so only the exact codes listed get typed
                    // handling. Every other code goes through the checks after the switch.
                    switch (((int)response_.StatusCode).ToString())
                    {
                        case "200":
                            {
                                var result_ = await ReadObjectResponseAsync<Autodesk.Nucleus.Index.Entities.V2.DiffIndexDef>(response_, headers_).ConfigureAwait(false);
                                return result_.Object;
                            }
                        // A 303 is read as a DiffIndexDef but surfaces as a typed exception that
                        // carries the parsed object, not as a return value. Callers must catch it
                        // to get the data.
                        case "303":
                            {
                                var result_ = await ReadObjectResponseAsync<Autodesk.Nucleus.Index.Entities.V2.DiffIndexDef>(response_, headers_).ConfigureAwait(false);
                                throw new IndexException<Autodesk.Nucleus.Index.Entities.V2.DiffIndexDef>("The response is provided in the [line-delimited JSON streaming format (LDJSON)](https://en.wikipedia.org/wiki/JSON_streaming) with the properties of one object per line.\n", (int)response_.StatusCode, result_.Text, headers_, result_.Object, null);
                            }
                        // Each error case reads the body as a ResourceError and throws it with the
                        // raw text and the headers, so callers can inspect retry-after on a 429.
                        case "400":
                            {
                                var result_ = await ReadObjectResponseAsync<Autodesk.Nucleus.Index.Entities.V2.ResourceError>(response_, headers_).ConfigureAwait(false);
                                throw new IndexException<Autodesk.Nucleus.Index.Entities.V2.ResourceError>("Bad request.", (int)response_.StatusCode, result_.Text, headers_, result_.Object, null);
                            }
                        case "401":
                            {
                                var result_ = await ReadObjectResponseAsync<Autodesk.Nucleus.Index.Entities.V2.ResourceError>(response_, headers_).ConfigureAwait(false);
                                throw new IndexException<Autodesk.Nucleus.Index.Entities.V2.ResourceError>("Unauthorized.", (int)response_.StatusCode, result_.Text, headers_, result_.Object, null);
                            }
                        case "403":
                            {
                                var result_ = await ReadObjectResponseAsync<Autodesk.Nucleus.Index.Entities.V2.ResourceError>(response_, headers_).ConfigureAwait(false);
                                throw new IndexException<Autodesk.Nucleus.Index.Entities.V2.ResourceError>("Forbidden.", (int)response_.StatusCode, result_.Text, headers_, result_.Object, null);
                            }
                        case "404":
                            {
                                var result_ = await ReadObjectResponseAsync<Autodesk.Nucleus.Index.Entities.V2.ResourceError>(response_, headers_).ConfigureAwait(false);
                                throw new IndexException<Autodesk.Nucleus.Index.Entities.V2.ResourceError>("Not found.", (int)response_.StatusCode, result_.Text, headers_, result_.Object, null);
                            }
                        case "429":
                            {
                                var result_ = await ReadObjectResponseAsync<Autodesk.Nucleus.Index.Entities.V2.ResourceError>(response_, headers_).ConfigureAwait(false);
                                throw new IndexException<Autodesk.Nucleus.Index.Entities.V2.ResourceError>("Rate limit exceeded. Wait some time before retrying. The ``retry-after`` header might provide the amount of the time to wait.", (int)response_.StatusCode, result_.Text, headers_, result_.Object, null);
                            }
                        // Codes not listed, including 500 and 504 from the documentation, fall
                        // through to the generic check below.
                        default:
                            break;
                    }

                    // A 204, or any other code that reaches this point and is 200 or 204, ends in
                    // a null result. Every other unlisted code throws an untyped IndexException
                    // holding the raw body as a string.
                    if (status_ != 200 && status_ != 204)
                    {
                        // The body is read as plain text, not parsed, because its shape is unknown
                        // for an unexpected status.
                        var responseData_ = response_.Content == null ? null : await response_.Content.ReadAsStringAsync().ConfigureAwait(false);
                        throw new IndexException("The HTTP status code of the response was not expected (" + (int) response_.StatusCode + ").", (int) response_.StatusCode, responseData_, headers_, null);
                    }

                    return null;
                }
                finally
                {
                    // The check guards the dispose in case SendAsync returned without a response
                    // object.
                    if (response_ != null)
                        response_.Dispose();
                }
            }
        }

        /// <param name="lineageUrn">The URN of the lineage. The URN provided by the OSS service is Base64 encoded. Ensure that you provide the Base64 encoded version here.</param>
        /// <returns>Success. The response is provided in the [line-delimited JSON streaming format (LDJSON)](https://en.wikipedia.org/wiki/JSON_streaming) with the definition of one field per line.<para><c>Code: 303</c> See [line-delimited JSON streaming format (LDJSON)](https://en.wikipedia.org/wiki/JSON_streaming)</para></returns>
        /// <exception cref="IndexException">Bad request.<para><c>Code: 400</c> ResourceError</para></exception>
        /// <exception cref="IndexException">Unauthorized.<para><c>Code: 401</c> ResourceError</para></exception>
        /// <exception cref="IndexException">Forbidden.<para><c>Code: 403</c> ResourceError</para></exception>
        /// <exception cref="IndexException">Not found.<para><c>Code: 404</c> ResourceError</para></exception>
        /// <exception cref="IndexException">Rate limit exceeded. Wait some time before retrying. The ``retry-after`` header might provide the amount of the time to wait.<para><c>Code: 429</c> ResourceError</para></exception>
        /// <exception cref="IndexException">A server side error occurred.<para><c>Code: 500</c> ResourceError</para></exception>
        /// <exception cref="IndexException">Gateway timeout.<para><c>Code: 504</c> ResourceError</para></exception>
        /// <returns>Success.</returns>
        ///<exception cref="IndexException">A server side error occurred.</exception>
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.FieldsDef> GetModelCustomPropertiesFieldsAsync(System.Guid projectId, string lineageUrn, string x_ads_region, string x_ads_user_id)
        {
            // This overload forwards to the main one with CancellationToken.None, so the call
            // cannot be cancelled.
            return GetModelCustomPropertiesFieldsAsync(projectId, lineageUrn, x_ads_region, x_ads_user_id, System.Threading.CancellationToken.None);
        }

        /// <param name="lineageUrn">The URN of the lineage. The URN provided by the OSS service is Base64 encoded. Ensure that you provide the Base64 encoded version here.</param>
        /// <returns>Success. The response is provided in the [line-delimited JSON streaming format (LDJSON)](https://en.wikipedia.org/wiki/JSON_streaming) with the definition of one field per line.<para><c>Code: 303</c> See [line-delimited JSON streaming format (LDJSON)](https://en.wikipedia.org/wiki/JSON_streaming)</para></returns>
        /// <exception cref="IndexException">Bad request.<para><c>Code: 400</c> ResourceError</para></exception>
        /// <exception cref="IndexException">Unauthorized.<para><c>Code: 401</c> ResourceError</para></exception>
        /// <exception cref="IndexException">Forbidden.<para><c>Code: 403</c> ResourceError</para></exception>
        /// <exception cref="IndexException">Not found.<para><c>Code: 404</c> ResourceError</para></exception>
        /// <exception cref="IndexException">Rate limit exceeded. Wait some time before retrying. The ``retry-after`` header might provide the amount of the time to wait.<para><c>Code: 429</c> ResourceError</para></exception>
        /// <exception cref="IndexException">A server side error occurred.<para><c>Code: 500</c> ResourceError</para></exception>
        /// <exception cref="IndexException">Gateway timeout.<para><c>Code: 504</c> ResourceError</para></exception>
        /// <returns>Success.</returns>
        ///<exception cref="IndexException">A server side error occurred.</exception>
        public async System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.FieldsDef> GetModelCustomPropertiesFieldsAsync(System.Guid projectId, string lineageUrn, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken)
        {
            // lineageUrn must be the Base64 form and must not be null. Its '/', '+' and '='
            // characters are escaped below, so each one is sent as a percent-escape.
            if (lineageUrn == null)
                throw new System.ArgumentNullException("lineageUrn");

            var urlBuilder_ = new System.Text.StringBuilder();
            // This route sits under the beta prefix, unlike the diff route above.
            urlBuilder_.Append("beta/v2/projects/{projectId}/lineages/{lineageUrn}/custom-properties/fields");
            urlBuilder_.Replace("{projectId}", System.Uri.EscapeDataString(ConvertToString(projectId, System.Globalization.CultureInfo.InvariantCulture)));
            urlBuilder_.Replace("{lineageUrn}", System.Uri.EscapeDataString(ConvertToString(lineageUrn, System.Globalization.CultureInfo.InvariantCulture)));

            var client_ = _httpClient;
            using (var request_ = new System.Net.Http.HttpRequestMessage())
            {
                if (x_ads_region != null)
                    request_.Headers.TryAddWithoutValidation("x-ads-region", ConvertToString(x_ads_region, System.Globalization.CultureInfo.InvariantCulture));
                
                if (x_ads_user_id != null)
                    request_.Headers.TryAddWithoutValidation("x-ads-user-id", ConvertToString(x_ads_user_id, System.Globalization.CultureInfo.InvariantCulture));
                

                request_.Method = new System.Net.Http.HttpMethod("GET");
                request_.Headers.Accept.Add(System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/x-json-stream"));

                var url_ = urlBuilder_.ToString();
                request_.RequestUri = new System.Uri(url_, System.UriKind.RelativeOrAbsolute);

                // ReSharper disable once RedundantAssignment
                var response_ = await client_.SendAsync(request_, System.Net.Http.HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
                try
                {
                    var headers_ = System.Linq.Enumerable.ToDictionary(response_.Headers, h_ => h_.Key, h_ => h_.Value);
                    if (response_.Content != null && response_.Content.Headers != null)
                    {
                        foreach (var item_ in response_.Content.Headers)
                            headers_[item_.Key] = item_.Value;
                    }

                    var status_ = (int)response_.StatusCode;
                    switch (((int)response_.StatusCode).ToString())
                    {
                        // A 200 body is parsed as one FieldsDef object.
                        case "200":
                            {
                                var result_ = await ReadObjectResponseAsync<Autodesk.Nucleus.Index.Entities.V2.FieldsDef>(response_, headers_).ConfigureAwait(false);
                                return result_.Object;
                            }
                        // As with diffs, a 303 is turned into a typed exception that carries the
                        // parsed FieldsDef.
                        case "303":
                            {
                                var result_ = await ReadObjectResponseAsync<Autodesk.Nucleus.Index.Entities.V2.FieldsDef>(response_, headers_).ConfigureAwait(false);
                                throw new IndexException<Autodesk.Nucleus.Index.Entities.V2.FieldsDef>("The response is provided in the [line-delimited JSON streaming format (LDJSON)](https://en.wikipedia.org/wiki/JSON_streaming) with the definition of one field per line.\n", (int)response_.StatusCode, result_.Text, headers_, result_.Object, null);
                            }
                        case "400":
                            {
                                var result_ = await ReadObjectResponseAsync<Autodesk.Nucleus.Index.Entities.V2.ResourceError>(response_, headers_).ConfigureAwait(false);
                                throw new IndexException<Autodesk.Nucleus.Index.Entities.V2.ResourceError>("Bad request.", (int)response_.StatusCode, result_.Text, headers_, result_.Object, null);
                            }
                        case "401":
                            {
                                var result_ = await ReadObjectResponseAsync<Autodesk.Nucleus.Index.Entities.V2.ResourceError>(response_, headers_).ConfigureAwait(false);
                                throw new IndexException<Autodesk.Nucleus.Index.Entities.V2.ResourceError>("Unauthorized.", (int)response_.StatusCode, result_.Text, headers_, result_.Object, null);
                            }
                        case "403":
                            {
                                var result_ = await ReadObjectResponseAsync<Autodesk.Nucleus.Index.Entities.V2.ResourceError>(response_, headers_).ConfigureAwait(false);
                                throw new IndexException<Autodesk.Nucleus.Index.Entities.V2.ResourceError>("Forbidden.", (int)response_.StatusCode, result_.Text, headers_, result_.Object, null);
                            }
                        case "404":
                            {
                                var result_ = await ReadObjectResponseAsync<Autodesk.Nucleus.Index.Entities.V2.ResourceError>(response_, headers_).ConfigureAwait(false);
                                throw new IndexException<Autodesk.Nucleus.Index.Entities.V2.ResourceError>("Not found.", (int)response_.StatusCode, result_.Text, headers_, result_.Object, null);
                            }
                        case "429":
                            {
                                var result_ = await ReadObjectResponseAsync<Autodesk.Nucleus.Index.Entities.V2.ResourceError>(response_, headers_).ConfigureAwait(false);
                                throw new IndexException<Autodesk.Nucleus.Index.Entities.V2.ResourceError>("Rate limit exceeded. Wait some time before retrying. The ``retry-after`` header might provide the amount of the time to wait.", (int)response_.StatusCode, result_.Text, headers_, result_.Object, null);
                            }
                        default:
                            break;
                    }

                    // Unlisted statuses other than 200 or 204 throw a generic IndexException, and
                    // a 204 returns null.
                    if (status_ != 200 && status_ != 204)
                    {
                        var responseData_ = response_.Content == null ? null : await response_.Content.ReadAsStringAsync().ConfigureAwait(false);
                        throw new IndexException("The HTTP status code of the response was not expected (" + (int) response_.StatusCode + ").", (int) response_.StatusCode, responseData_, headers_, null);
                    }

                    return null;
                }
                finally
                {
                    if (response_ != null)
                        response_.Dispose();
                }
            }
        }

        /// <param name="notModifiedSince">Only assign custom property values if the branch hasn't been updated since the specified time. If the branch has been updated, this method will return a 409 status code. When retrying the assignment operation, retrieve the new branch value for properties that were not assigned successfully and verify that the new value is still different to the one you want to assign. (optional)</param>
        /// <returns>Returns the number of assigned custom properties.</returns>
        /// <exception cref="IndexException">Bad request.<para><c>Code: 400</c> Returns the failed assignment operations.</para></exception>
        /// <exception cref="IndexException">Conflict.<para><c>Code: 409</c> Conflict. Retrieve the new branch value for properties that were not assigned successfully. Verify that the new value is still different to the one you want to assign and retry the assignment operation.</para></exception>
        /// <exception cref="IndexException">Unauthorized.<para><c>Code: 401</c> ResourceError</para></exception>
        /// <exception cref="IndexException">Forbidden.<para><c>Code: 403</c> ResourceError</para></exception>
        /// <exception cref="IndexException">Not found.<para><c>Code: 404</c> ResourceError</para></exception>
        /// <exception cref="IndexException">Rate limit exceeded. Wait some time before retrying. The ``retry-after`` header might provide the amount of the time to wait.<para><c>Code: 429</c> ResourceError</para></exception>
        /// <exception cref="IndexException">A server side error occurred.<para><c>Code: 500</c> ResourceError</para></exception>
        /// <exception cref="IndexException">Gateway timeout.<para><c>Code: 504</c> ResourceError</para></exception>
        /// <returns>Success.</returns>
        ///<exception cref="IndexException">A server side error occurred.</exception>
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.AssignCustomPropValuesToTipVersionResponse> AssignCustomPropValuesToTipVersionOldAsync(System.DateTimeOffset? notModifiedSince, Autodesk.Nucleus.Index.Entities.V2.AssignCustomPropValuesToTipVersionRequest body, System.Guid projectId, string versionUrn, string x_ads_region, string x_ads_user_id)
        {
            // This overload forwards with CancellationToken.None.
            return AssignCustomPropValuesToTipVersionOldAsync(notModifiedSince, body, projectId, versionUrn, x_ads_region, x_ads_user_id, System.Threading.CancellationToken.None);
        }

        /// <param name="notModifiedSince">Only assign custom property values if the branch hasn't been updated since the specified time. If the branch has been updated, this method will return a 409 status code. When retrying the assignment operation, retrieve the new branch value for properties that were not assigned successfully and verify that the new value is still different to the one you want to assign. (optional)</param>
        /// <returns>Returns the number of assigned custom properties.</returns>
        /// <exception cref="IndexException">Bad request.<para><c>Code: 400</c> Returns the failed assignment operations.</para></exception>
        /// <exception cref="IndexException">Conflict.<para><c>Code: 409</c> Conflict. Retrieve the new branch value for properties that were not assigned successfully. Verify that the new value is still different to the one you want to assign and retry the assignment operation.</para></exception>
        /// <exception cref="IndexException">Unauthorized.<para><c>Code: 401</c> ResourceError</para></exception>
        /// <exception cref="IndexException">Forbidden.<para><c>Code: 403</c> ResourceError</para></exception>
        /// <exception cref="IndexException">Not found.<para><c>Code: 404</c> ResourceError</para></exception>
        /// <exception cref="IndexException">Rate limit exceeded. Wait some time before retrying. The ``retry-after`` header might provide the amount of the time to wait.<para><c>Code: 429</c> ResourceError</para></exception>
        /// <exception cref="IndexException">A server side error occurred.<para><c>Code: 500</c> ResourceError</para></exception>
        /// <exception cref="IndexException">Gateway timeout.<para><c>Code: 504</c> ResourceError</para></exception>
        /// <returns>Success.</returns>
        ///<exception cref="IndexException">A server side error occurred.</exception>
        public async System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.AssignCustomPropValuesToTipVersionResponse> AssignCustomPropValuesToTipVersionOldAsync(System.DateTimeOffset? notModifiedSince, Autodesk.Nucleus.Index.Entities.V2.AssignCustomPropValuesToTipVersionRequest body, System.Guid projectId, string versionUrn, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken)
        {
            // versionUrn is required. notModifiedSince and body are passed on even when null.
            if (versionUrn == null)
                throw new System.ArgumentNullException("versionUrn");

            var urlBuilder_ = new System.Text.StringBuilder();
            // The template ends in '?' so optional query pairs can be appended in the form
            // "name=value&". The last character is then trimmed.
            urlBuilder_.Append("beta/v2/projects/{projectId}/versions/{versionUrn}/custom-properties?");
            urlBuilder_.Replace("{projectId}", System.Uri.EscapeDataString(ConvertToString(projectId, System.Globalization.CultureInfo.InvariantCulture)));
            urlBuilder_.Replace("{versionUrn}", System.Uri.EscapeDataString(ConvertToString(versionUrn, System.Globalization.CultureInfo.InvariantCulture)));
            // The query pair is written only when a value is given, which leaves the service's
            // unconditional assignment path in effect.
            if (notModifiedSince != null)
            {
                // The "O" round-trip format keeps the full offset and fractional seconds. Its ':'
                // and '+' are escaped so the value survives the query string.
                urlBuilder_.Append(System.Uri.EscapeDataString("notModifiedSince") + "=").Append(System.Uri.EscapeDataString(notModifiedSince.Value.ToString("O", System.Globalization.CultureInfo.InvariantCulture))).Append("&");
            }
            // This drops the one trailing separator. Without notModifiedSince,
            // ".../custom-properties?" becomes ".../custom-properties". With it,
            // "...?notModifiedSince=<value>&" loses its final '&'.
            urlBuilder_.Length--;

            var client_ = _httpClient;
            using (var request_ = new System.Net.Http.HttpRequestMessage())
            {
                if (x_ads_region != null)
                    request_.Headers.TryAddWithoutValidation("x-ads-region", ConvertToString(x_ads_region, System.Globalization.CultureInfo.InvariantCulture));
                
                if (x_ads_user_id != null)
                    request_.Headers.TryAddWithoutValidation("x-ads-user-id", ConvertToString(x_ads_user_id, System.Globalization.CultureInfo.InvariantCulture));
                
                // The body is serialized with the shared serializer settings. A null body is sent
                // as the JSON literal null.
                var content_ = new System.Net.Http.StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(body, _settings.Value));
                // The content type is set explicitly as application/json, with no charset
                // parameter.
                content_.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");
                request_.Content = content_;
                request_.Method = new System.Net.Http.HttpMethod("POST");
                // This call expects plain JSON back, unlike the stream media type the two GET
                // calls request.
                request_.Headers.Accept.Add(System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));

                var url_ = urlBuilder_.ToString();
                request_.RequestUri = new System.Uri(url_, System.UriKind.RelativeOrAbsolute);

                // ReSharper disable once RedundantAssignment
                var response_ = await client_.SendAsync(request_, System.Net.Http.HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
                try
                {
                    var headers_ = System.Linq.Enumerable.ToDictionary(response_.Headers, h_ => h_.Key, h_ => h_.Value);
                    if (response_.Content != null && response_.Content.Headers != null)
                    {
                        foreach (var item_ in response_.Content.Headers)
                            headers_[item_.Key] = item_.Value;
                    }

                    var status_ = (int)response_.StatusCode;
                    switch (((int)response_.StatusCode).ToString())
                    {
                        case "200":
                            {
                                var result_ = await ReadObjectResponseAsync<Autodesk.Nucleus.Index.Entities.V2.AssignCustomPropValuesToTipVersionResponse>(response_, headers_).ConfigureAwait(false);
                                return result_.Object;
                            }
                        // A 207 signals partial success. It returns the response object like a
                        // 200, so the caller must check which assignments failed.
                        case "207":
                            {
                                var result_ = await ReadObjectResponseAsync<Autodesk.Nucleus.Index.Entities.V2.AssignCustomPropValuesToTipVersionResponse>(response_, headers_).ConfigureAwait(false);
                                return result_.Object;
                            }
                        // A 400 carries the failed assignment operations in the response type, not
                        // a ResourceError, so the exception is typed to match.
                        case "400":
                            {
                                var result_ = await ReadObjectResponseAsync<Autodesk.Nucleus.Index.Entities.V2.AssignCustomPropValuesToTipVersionResponse>(response_, headers_).ConfigureAwait(false);
                                throw new IndexException<Autodesk.Nucleus.Index.Entities.V2.AssignCustomPropValuesToTipVersionResponse>("Returns the failed assignment operations.", (int)response_.StatusCode, result_.Text, headers_, result_.Object, null);
                            }
                        // A 409 arises when notModifiedSince was given and the branch changed
                        // after it. The exception carries the same response type so the caller can
                        // find the unassigned properties before retrying.
                        case "409":
                            {
                                var result_ = await ReadObjectResponseAsync<Autodesk.Nucleus.Index.Entities.V2.AssignCustomPropValuesToTipVersionResponse>(response_, headers_).ConfigureAwait(false);
                                throw new IndexException<Autodesk.Nucleus.Index.Entities.V2.AssignCustomPropValuesToTipVersionResponse>("Returns the failed assignment operations.", (int)response_.StatusCode, result_.Text, headers_, result_.Object, null);
                            }
                        case "401":
                            {
                                var result_ = await ReadObjectResponseAsync<Autodesk.Nucleus.Index.Entities.V2.ResourceError>(response_, headers_).ConfigureAwait(false);
                                throw new IndexException<Autodesk.Nucleus.Index.Entities.V2.ResourceError>("Unauthorized.", (int)response_.StatusCode, result_.Text, headers_, result_.Object, null);
                            }
                        case "403":
                            {
                                var result_ = await ReadObjectResponseAsync<Autodesk.Nucleus.Index.Entities.V2.ResourceError>(response_, headers_).ConfigureAwait(false);
                                throw new IndexException<Autodesk.Nucleus.Index.Entities.V2.ResourceError>("Forbidden.", (int)response_.StatusCode, result_.Text, headers_, result_.Object, null);
                            }
                        case "404":
                            {
                                var result_ = await ReadObjectResponseAsync<Autodesk.Nucleus.Index.Entities.V2.ResourceError>(response_, headers_).ConfigureAwait(false);
                                throw new IndexException<Autodesk.Nucleus.Index.Entities.V2.ResourceError>("Not found.", (int)response_.StatusCode, result_.Text, headers_, result_.Object, null);
                            }
                        case "429":
                            {
                                var result_ = await ReadObjectResponseAsync<Autodesk.Nucleus.Index.Entities.V2.ResourceError>(response_, headers_).ConfigureAwait(false);
                                throw new IndexException<Autodesk.Nucleus.Index.Entities.V2.ResourceError>("Rate limit exceeded. Wait some time before retrying. The ``retry-after`` header might provide the amount of the time to wait.", (int)response_.StatusCode, result_.Text, headers_, result_.Object, null);
                            }
                        default:
                            break;
                    }

                    // A 204 or any unlisted success code returns null. Other unlisted codes,
                    // including 500 and 504, throw a generic IndexException.
                    if (status_ != 200 && status_ != 204)
                    {
                        var responseData_ = response_.Content == null ? null : await response_.Content.ReadAsStringAsync().ConfigureAwait(false);
                        throw new IndexException("The HTTP status code of the response was not expected (" + (int) response_.StatusCode + ").", (int) response_.StatusCode, responseData_, headers_, null);
                    }

                    return null;
                }
                finally
                {
                    if (response_ != null)
                        response_.Dispose();
                }
            }
        }

        /// <param name="modifiedSinceVersion">Return custom properties which were updated after the child version, e.g. save, save as or upload. You can use this parameter in combination with the ``modifiedSince`` parameter. (optional)</param>
        /// <param name="modifiedSince">Return custom properties which were updated at or after the specified date and time. (optional)</param>
        /// <param name="limit">The maximum number of custom properties to return. The value is capped at 1,000. (optional)</param>
        /// <param name="cursorState">Pagination token. The response body contains a parameter with the same name. To retrieve the next page, specify the same query options along with the provided pagination token. (optional)</param>
        /// <param name="if_modified_since">The value specified will fetch the values only if there are any changes since the last update time available in header sent by server. (optional)</param>
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.ListCustomPropsResponse> ListCustomPropertiesForVersionAsync(int? modifiedSinceVersion, System.DateTimeOffset? modifiedSince, int? limit, string cursorState, string if_modified_since, System.Guid projectId, string versionUrn, string x_ads_region, string x_ads_user_id)
        {
            // This overload forwards every filter and the paging token unchanged, with
            // CancellationToken.None.
            return ListCustomPropertiesForVersionAsync(modifiedSinceVersion, modifiedSince, limit, cursorState, if_modified_since, projectId, versionUrn, x_ads_region, x_ads_user_id, System.Threading.CancellationToken.None);
        }
    }
}
