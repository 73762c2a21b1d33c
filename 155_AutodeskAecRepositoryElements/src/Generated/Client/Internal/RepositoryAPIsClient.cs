/*
 * Exposes five HTTP endpoints of an elements repository service as typed async methods over an
 * HttpClient supplied by the caller. Each public method checks its required arguments and copies
 * the optional user, service, region and request-id values into request headers. It serializes any
 * body with Newtonsoft.Json, builds a relative URL from escaped path segments and sends the
 * request. The status code then becomes either a deserialized result or a thrown
 * AecRepositoryException carrying the status, raw text and merged headers. Helpers at the end turn
 * parameter values into invariant strings and read response bodies either buffered or streamed, as
 * ReadResponseAsString selects.
 */
namespace Autodesk.AecRepository.Elements.Generated.Client.Internal
{
    using System = global::System;

    [global::System.CodeDom.Compiler.GeneratedCode("NSwag", "14.6.3.0 (NJsonSchema v11.5.2.0 (Newtonsoft.Json v13.0.0.0))")]
    public class RepositoryAPIsClient : global::Autodesk.AecRepository.Elements.Generated.Entities.IRepositoryAPIsClient
    {
        /// <summary>
        /// Lazy with isThreadSafe true runs CreateSerializerSettings at most once, even when
        /// several calls race on first use. Because the field is static, every instance of the
        /// client shares that single default settings object.
        /// </summary>
        private static global::System.Lazy<global::Newtonsoft.Json.JsonSerializerSettings> _settings = new global::System.Lazy<global::Newtonsoft.Json.JsonSerializerSettings>(CreateSerializerSettings, true);
        /// <summary>
        /// Every URL built below is relative, so this client needs a BaseAddress before any call.
        /// The class stores the client but never disposes it, so the caller keeps ownership of its
        /// lifetime.
        /// </summary>
        private global::System.Net.Http.HttpClient _httpClient;
        /// <summary>
        /// Per-instance serializer settings. When this is null, the JsonSerializerSettings property
        /// falls back to the shared static default.
        /// </summary>
        private global::Newtonsoft.Json.JsonSerializerSettings _instanceSettings;

        /// <summary>
        /// The argument is stored without a null check. A null client only surfaces at the first
        /// SendAsync call, as a NullReferenceException.
        /// </summary>
        public RepositoryAPIsClient(global::System.Net.Http.HttpClient httpClient)
        {
            _httpClient = httpClient;
        }
        
        /// <summary>
        /// Returns Newtonsoft defaults with no custom converters or naming rules, so property names
        /// and null handling follow the library's default behaviour for both request and response
        /// JSON.
        /// </summary>
        private static global::Newtonsoft.Json.JsonSerializerSettings CreateSerializerSettings()
        {
            return new global::Newtonsoft.Json.JsonSerializerSettings();
        }

        /// <summary>
        /// Both request-body serialization and response deserialization read this property, so any
        /// change to the settings affects both directions at once.
        /// </summary>
        protected global::Newtonsoft.Json.JsonSerializerSettings JsonSerializerSettings
        {
            get { return _instanceSettings ?? _settings.Value; }
        }

        /// <summary>
        /// Fetches one page of elements with GET. The optional limit and cursorState become query
        /// parameters, and the other optional values become headers. It returns
        /// PagedElementsResponseV4 only on status 200 with a non-null body; every other outcome
        /// ends in an exception.
        /// </summary>
        public virtual async global::System.Threading.Tasks.Task<global::Autodesk.AecRepository.Elements.Generated.Entities.PagedElementsResponseV4> RepositoryGetElementsAsync(string projectId, string documentUrn, double? limit = default, string cursorState = null, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, global::System.Guid? x_request_id = default, global::System.Threading.CancellationToken cancellationToken = default)
        {
            // The two path values are checked before any request object exists, so a null argument
            // never reaches the network. An empty string passes this check and yields an empty
            // segment, for example "v3/projects//documents/…".
            if (projectId == null)
                throw new global::System.ArgumentNullException("projectId");
    
            if (documentUrn == null)
                throw new global::System.ArgumentNullException("documentUrn");
    
            // The injected client is copied to a local, and the dispose flag is set false. The
            // outer finally therefore leaves the caller's client open after every call.
            var client_ = _httpClient;
            var disposeClient_ = false;
            try
            {
                // The using block disposes the request once the response has been handled,
                // including when one of the status branches throws.
                using (var request_ = new global::System.Net.Http.HttpRequestMessage())
                {
                    // Each optional header is added only when its value is non-null.
                    // TryAddWithoutValidation skips format checks, and its bool result is ignored,
                    // so a header it rejects is dropped without error.
                    if (x_ads_user_id != null)
                        request_.Headers.TryAddWithoutValidation("x-ads-user-id", ConvertToString(x_ads_user_id, System.Globalization.CultureInfo.InvariantCulture));

                    if (x_ads_service_id != null)
                        request_.Headers.TryAddWithoutValidation("x-ads-service-id", ConvertToString(x_ads_service_id, System.Globalization.CultureInfo.InvariantCulture));

                    // The region value is sent as a plain request header. It does not alter the
                    // host or the path built below.
                    if (region != null)
                        request_.Headers.TryAddWithoutValidation("region", ConvertToString(region, System.Globalization.CultureInfo.InvariantCulture));

                    // The Guid goes through ConvertToString, which formats it as the standard
                    // 36-character hyphenated form.
                    if (x_request_id != null)
                        request_.Headers.TryAddWithoutValidation("x-request-id", ConvertToString(x_request_id, System.Globalization.CultureInfo.InvariantCulture));

                    // GET carries no content, so no Content-Type is set for this request.
                    request_.Method = new global::System.Net.Http.HttpMethod("GET");
                    // Asks the server for JSON, which is the only format ReadObjectResponseAsync
                    // can parse.
                    request_.Headers.Accept.Add(global::System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));
                    
                    // The path is assembled by hand rather than with a UriBuilder, so escaping
                    // each segment is the only guard on its contents.
                    var urlBuilder_ = new global::System.Text.StringBuilder();
                    urlBuilder_.Append("v3/projects/");
                    // EscapeDataString percent-encodes reserved characters, so an id like "a/b"
                    // becomes "a%2Fb" and cannot add an extra path segment.
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(projectId, System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append("/documents/");
                    // A documentUrn such as "urn:x" is sent as "urn%3Ax", because the colon is
                    // escaped along with every other reserved character.
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(documentUrn, System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append("/elements");
                    // The '?' is appended unconditionally. If no query parameter follows, the trim
                    // step below removes it again.
                    urlBuilder_.Append('?');
                    // limit is a nullable double and is formatted with the invariant culture. 50
                    // becomes "50" and 2.5 becomes "2.5", never "2,5", whatever the thread
                    // culture.
                    if (limit != null)
                    {
                        // Each parameter is written as name=value and followed by '&', leaving
                        // exactly one trailing separator for the trim step to remove.
                        urlBuilder_.Append(global::System.Uri.EscapeDataString("limit")).Append('=').Append(global::System.Uri.EscapeDataString(ConvertToString(limit, System.Globalization.CultureInfo.InvariantCulture))).Append('&');
                    }
                    // cursorState is escaped as a whole, so characters such as '=', '+' or '/'
                    // inside a cursor survive the round trip; "a=b" is sent as "a%3Db".
                    if (cursorState != null)
                    {
                        urlBuilder_.Append(global::System.Uri.EscapeDataString("cursorState")).Append('=').Append(global::System.Uri.EscapeDataString(ConvertToString(cursorState, System.Globalization.CultureInfo.InvariantCulture))).Append('&');
                    }
                    // Drops the last character, which is always either the trailing '&' or the
                    // bare '?'. With limit 50 only, "…/elements?limit=50&" becomes
                    // "…/elements?limit=50". With no parameters, "…/elements?" becomes
                    // "…/elements".
                    urlBuilder_.Length--;

                    var url_ = urlBuilder_.ToString();
                    request_.RequestUri = new global::System.Uri(url_, global::System.UriKind.RelativeOrAbsolute);
                    
                    // ResponseHeadersRead returns as soon as the headers arrive and leaves the
                    // body on the wire. The response therefore must stay undisposed until
                    // ReadObjectResponseAsync has consumed it. Transport failures and cancellation
                    // propagate unwrapped, because nothing here catches them.
                    var response_ = await client_.SendAsync(request_, global::System.Net.Http.HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
                    // The flag is true and nothing clears it, so the finally below disposes the
                    // response after every branch, whether it returns or throws.
                    var disposeResponse_ = true;
                    try
                    {
                        // The headers are gathered before the status is examined, so every
                        // exception thrown below can carry them. Content headers are copied second
                        // and replace any response header with the same key. The dictionary uses
                        // the default case-sensitive comparer.
                        var headers_ = new global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.IEnumerable<string>>();
                        foreach (var item_ in response_.Headers)
                            headers_[item_.Key] = item_.Value;
                        // A response can arrive without content, for example on some error paths,
                        // so the content headers are read only when the content exists.
                        if (response_.Content != null && response_.Content.Headers != null)
                        {
                            foreach (var item_ in response_.Content.Headers)
                                headers_[item_.Key] = item_.Value;
                        }
    
                        // Casting HttpStatusCode to int lets the code compare numeric codes
                        // directly, including codes the enum does not name.
                        var status_ = (int)response_.StatusCode;
                        // 200 is the only success code for this endpoint. Any other 2xx code falls
                        // through to the unexpected-status branch at the end.
                        if (status_ == 200)
                        {
                            // Reads the body as the page type, either streamed or buffered
                            // depending on ReadResponseAsString.
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecRepository.Elements.Generated.Entities.PagedElementsResponseV4>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            // A missing body, missing content, or a JSON literal null all produce
                            // a null Object. Each is treated as a failure, even though the status
                            // was 200.
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            return objectResponse_.Object;
                        }
                        else
                        if (status_ == 401)
                        {
                            // The error body is parsed as ErrorResponseSchema. If it is not valid
                            // JSON for that type, ReadObjectResponseAsync throws its own
                            // deserialization exception, and the status-specific message below is
                            // never raised.
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            // The thrown exception takes ErrorResponseSchema as its generic
                            // argument, so callers can catch that closed generic type to reach the
                            // parsed server error as well as the status and raw text.
                            throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>("The supplied Authorization header was not valid or the supplied token scope was not acceptable. Verify Authentication and try again.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 403)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            // 403 reuses the 401 message word for word. Callers who need to tell
                            // them apart must read the status code carried by the exception.
                            throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>("The supplied Authorization header was not valid or the supplied token scope was not acceptable. Verify Authentication and try again.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 404)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            // The same 404 handling applies whether the project, the document or
                            // some other part of the path was not found. The message does not say
                            // which.
                            throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>("The requested resource was not found.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 500)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            // A 500 still yields a typed ErrorResponseSchema, provided the server
                            // returned a parsable error body.
                            throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>("This error can have different causes but often indicates a syntax error in the json structure of the request body but could have other unforeseen causes.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        {
                            // Every unlisted status lands here, including 400, 429 and any 2xx
                            // other than 200. The body is read as raw text and never deserialized.
                            // Missing content leaves the text null.
                            var responseText_ = response_.Content == null ? null : await ReadAsStringAsync(response_.Content, cancellationToken).ConfigureAwait(false);
                            // The status is concatenated into the message, so a 502 reads "…was
                            // not expected (502).", and the raw body travels with the exception.
                            throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseText_, headers_, null);
                        }
                    }
                    finally
                    {
                        // Disposing the response releases the connection that ResponseHeadersRead
                        // left holding the unread body.
                        if (disposeResponse_)
                            response_.Dispose();
                    }
                }
            }
            finally
            {
                // disposeClient_ is still false here, so the injected HttpClient survives the call
                // and can be reused.
                if (disposeClient_)
                    client_.Dispose();
            }
        }

        /// <summary>
        /// Fetches elements with a POST to the batch-get route. The body is optional; when it is
        /// null, Newtonsoft serializes it as the JSON literal null and sends that. Unlike the GET
        /// above, this endpoint also maps 400 and 429 to typed errors.
        /// </summary>
        public virtual async global::System.Threading.Tasks.Task<global::Autodesk.AecRepository.Elements.Generated.Entities.BatchGetResponse> RepositoryBatchGetElementsAsync(string projectId, string documentUrn, global::Autodesk.AecRepository.Elements.Generated.Entities.BatchGetRequest body = null, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, global::System.Guid? x_request_id = default, global::System.Threading.CancellationToken cancellationToken = default)
        {
            // Only the path values are required here; body escapes the null check that the query
            // and referencing-items methods apply.
            if (projectId == null)
                throw new global::System.ArgumentNullException("projectId");
    
            if (documentUrn == null)
                throw new global::System.ArgumentNullException("documentUrn");
    
            var client_ = _httpClient;
            var disposeClient_ = false;
            try
            {
                using (var request_ = new global::System.Net.Http.HttpRequestMessage())
                {
                    // The header block matches the GET method, so the same null-skipping and
                    // ignored TryAdd results apply.
                    if (x_ads_user_id != null)
                        request_.Headers.TryAddWithoutValidation("x-ads-user-id", ConvertToString(x_ads_user_id, System.Globalization.CultureInfo.InvariantCulture));

                    if (x_ads_service_id != null)
                        request_.Headers.TryAddWithoutValidation("x-ads-service-id", ConvertToString(x_ads_service_id, System.Globalization.CultureInfo.InvariantCulture));

                    if (region != null)
                        request_.Headers.TryAddWithoutValidation("region", ConvertToString(region, System.Globalization.CultureInfo.InvariantCulture));

                    if (x_request_id != null)
                        request_.Headers.TryAddWithoutValidation("x-request-id", ConvertToString(x_request_id, System.Globalization.CultureInfo.InvariantCulture));

                    // Serialization uses the same settings property as response reading, so a
                    // converter added there shapes both the request and the reply.
                    var json_ = global::Newtonsoft.Json.JsonConvert.SerializeObject(body, JsonSerializerSettings);
                    // StringContent encodes the text as UTF-8. The next line replaces its default
                    // content type with a bare "application/json", which carries no charset
                    // parameter.
                    var content_ = new global::System.Net.Http.StringContent(json_);
                    content_.Headers.ContentType = global::System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");
                    // The request takes the content. Disposing the request in the using block also
                    // disposes this content.
                    request_.Content = content_;
                    // POST carries the JSON payload set just above.
                    request_.Method = new global::System.Net.Http.HttpMethod("POST");
                    request_.Headers.Accept.Add(global::System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));
                    
                    var urlBuilder_ = new global::System.Text.StringBuilder();
                    urlBuilder_.Append("v3/projects/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(projectId, System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append("/documents/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(documentUrn, System.Globalization.CultureInfo.InvariantCulture)));
                    // The action suffix attaches to the elements segment with a colon. There is no
                    // query string, so no trailing character needs trimming.
                    urlBuilder_.Append("/elements:batch-get");

                    var url_ = urlBuilder_.ToString();
                    // As in the GET, the relative path depends on the client's BaseAddress,
                    // including whether it ends with a slash.
                    request_.RequestUri = new global::System.Uri(url_, global::System.UriKind.RelativeOrAbsolute);
                    
                    // The send and the header merge below behave as in the GET method. Only the
                    // set of status branches differs.
                    var response_ = await client_.SendAsync(request_, global::System.Net.Http.HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
                    var disposeResponse_ = true;
                    try
                    {
                        // The merged dictionary is shared by every exception thrown after this
                        // point.
                        var headers_ = new global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.IEnumerable<string>>();
                        foreach (var item_ in response_.Headers)
                            headers_[item_.Key] = item_.Value;
                        if (response_.Content != null && response_.Content.Headers != null)
                        {
                            foreach (var item_ in response_.Content.Headers)
                                headers_[item_.Key] = item_.Value;
                        }
    
                        var status_ = (int)response_.StatusCode;
                        // 200 is the success code for batch-get; 201 or 204 would be reported as
                        // unexpected.
                        if (status_ == 200)
                        {
                            // Success is parsed as BatchGetResponse. A null result still throws,
                            // carrying status 200.
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecRepository.Elements.Generated.Entities.BatchGetResponse>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            return objectResponse_.Object;
                        }
                        else
                        if (status_ == 400)
                        {
                            // A 400 on this route is treated as a malformed request body and
                            // parsed as ErrorResponseSchema.
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>("The requested action had invalid request body", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 401)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>("The supplied Authorization header was not valid or the supplied token scope was not acceptable. Verify Authentication and try again.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 403)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>("The supplied Authorization header was not valid or the supplied token scope was not acceptable. Verify Authentication and try again.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 404)
                        {
                            // 404 handling matches the GET method.
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>("The requested resource was not found.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 429)
                        {
                            // 429 is parsed as a typed error. Any retry or backoff is left to the
                            // caller, since this method makes exactly one attempt.
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>("The client has exceeded the rate limit for API requests.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 500)
                        {
                            // The 500 branch mirrors the GET method and its message.
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>("This error can have different causes but often indicates a syntax error in the json structure of the request body but could have other unforeseen causes.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        {
                            // Statuses outside 200, 400, 401, 403, 404, 429 and 500 arrive here
                            // with their raw body text.
                            var responseText_ = response_.Content == null ? null : await ReadAsStringAsync(response_.Content, cancellationToken).ConfigureAwait(false);
                            throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseText_, headers_, null);
                        }
                    }
                    finally
                    {
                        // The response is disposed on every path out of the try.
                        if (disposeResponse_)
                            response_.Dispose();
                    }
                }
            }
            finally
            {
                // The caller's client stays open here too.
                if (disposeClient_)
                    client_.Dispose();
            }
        }

        /// <summary>
        /// Applies a batch of mutations with a POST. Success is 201 only; a 200 is reported as
        /// unexpected. A 409 is not parsed as ErrorResponseSchema: its body is read as
        /// BatchMutateResponse and thrown, so failed-batch details arrive as an exception. 400,
        /// 404, 429 and 500 have no branch here and fall to the raw-text error.
        /// </summary>
        public virtual async global::System.Threading.Tasks.Task<global::Autodesk.AecRepository.Elements.Generated.Entities.BatchMutateResponse> RepositoryBatchMutateAsync(string projectId, string documentUrn, global::Autodesk.AecRepository.Elements.Generated.Entities.BatchMutateRequest body = null, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, global::System.Guid? x_request_id = default, global::System.Threading.CancellationToken cancellationToken = default)
        {
            // Path values are required; body may be null and is then sent as the JSON literal
            // null.
            if (projectId == null)
                throw new global::System.ArgumentNullException("projectId");
    
            if (documentUrn == null)
                throw new global::System.ArgumentNullException("documentUrn");
    
            var client_ = _httpClient;
            var disposeClient_ = false;
            try
            {
                using (var request_ = new global::System.Net.Http.HttpRequestMessage())
                {
                    if (x_ads_user_id != null)
                        request_.Headers.TryAddWithoutValidation("x-ads-user-id", ConvertToString(x_ads_user_id, System.Globalization.CultureInfo.InvariantCulture));

                    if (x_ads_service_id != null)
                        request_.Headers.TryAddWithoutValidation("x-ads-service-id", ConvertToString(x_ads_service_id, System.Globalization.CultureInfo.InvariantCulture));

                    if (region != null)
                        request_.Headers.TryAddWithoutValidation("region", ConvertToString(region, System.Globalization.CultureInfo.InvariantCulture));

                    if (x_request_id != null)
                        request_.Headers.TryAddWithoutValidation("x-request-id", ConvertToString(x_request_id, System.Globalization.CultureInfo.InvariantCulture));

                    // The body goes through the shared settings, exactly as in batch-get.
                    var json_ = global::Newtonsoft.Json.JsonConvert.SerializeObject(body, JsonSerializerSettings);
                    var content_ = new global::System.Net.Http.StringContent(json_);
                    content_.Headers.ContentType = global::System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");
                    request_.Content = content_;
                    request_.Method = new global::System.Net.Http.HttpMethod("POST");
                    request_.Headers.Accept.Add(global::System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));
                    
                    var urlBuilder_ = new global::System.Text.StringBuilder();
                    urlBuilder_.Append("v3/projects/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(projectId, System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append("/documents/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(documentUrn, System.Globalization.CultureInfo.InvariantCulture)));
                    // The mutate action suffix follows the elements segment with a colon, as the
                    // batch-get route does.
                    urlBuilder_.Append("/elements:batch-mutate");

                    var url_ = urlBuilder_.ToString();
                    request_.RequestUri = new global::System.Uri(url_, global::System.UriKind.RelativeOrAbsolute);
                    
                    var response_ = await client_.SendAsync(request_, global::System.Net.Http.HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
                    var disposeResponse_ = true;
                    try
                    {
                        var headers_ = new global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.IEnumerable<string>>();
                        foreach (var item_ in response_.Headers)
                            headers_[item_.Key] = item_.Value;
                        if (response_.Content != null && response_.Content.Headers != null)
                        {
                            foreach (var item_ in response_.Content.Headers)
                                headers_[item_.Key] = item_.Value;
                        }
    
                        var status_ = (int)response_.StatusCode;
                        // This route checks for 201, not 200, so a server answering 200 here makes
                        // the method throw even if the body is a valid BatchMutateResponse.
                        if (status_ == 201)
                        {
                            // Parsed with the same type that the 409 branch uses.
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecRepository.Elements.Generated.Entities.BatchMutateResponse>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            return objectResponse_.Object;
                        }
                        else
                        if (status_ == 401)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>("The supplied Authorization header was not valid or the supplied token scope was not acceptable. Verify Authentication and try again.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 403)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>("The supplied Authorization header was not valid or the supplied token scope was not acceptable. Verify Authentication and try again.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 409)
                        {
                            // A conflict body is read as BatchMutateResponse rather than an error
                            // schema. A body that does not fit that type raises the
                            // deserialization exception instead.
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecRepository.Elements.Generated.Entities.BatchMutateResponse>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            // The exception takes BatchMutateResponse as its generic argument.
                            // Catching that closed type gives access to the per-mutation results
                            // the server returned alongside the conflict.
                            throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException<global::Autodesk.AecRepository.Elements.Generated.Entities.BatchMutateResponse>("Contains a non-successful HTTP state for all mutations that failed, including a body with details of each error. Mutations not included did not fail but were still rolled backed.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        {
                            // For this route this branch also receives 400, 404, 429 and 500,
                            // because none of them has a dedicated branch.
                            var responseText_ = response_.Content == null ? null : await ReadAsStringAsync(response_.Content, cancellationToken).ConfigureAwait(false);
                            throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseText_, headers_, null);
                        }
                    }
                    finally
                    {
                        // The response is disposed, including after the 409 exception is thrown.
                        if (disposeResponse_)
                            response_.Dispose();
                    }
                }
            }
            finally
            {
                if (disposeClient_)
                    client_.Dispose();
            }
        }

        /// <summary>
        /// Runs an element query with a POST. Unlike the batch methods, body is the first
        /// positional parameter and is required. Status handling matches the GET method: 200
        /// succeeds, while 400, 401, 403, 404 and 500 become typed errors.
        /// </summary>
        public virtual async global::System.Threading.Tasks.Task<global::Autodesk.AecRepository.Elements.Generated.Entities.DocumentElementsQueryResponse> RepositoryQueryDocumentElementsAsync(global::Autodesk.AecRepository.Elements.Generated.Entities.DocumentElementsQueryRequest body, string projectId, string documentUrn, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, global::System.Guid? x_request_id = default, global::System.Threading.CancellationToken cancellationToken = default)
        {
            // The arguments are checked in the order projectId, documentUrn, body. When several
            // are null, the first of these is the one reported.
            if (projectId == null)
                throw new global::System.ArgumentNullException("projectId");
    
            if (documentUrn == null)
                throw new global::System.ArgumentNullException("documentUrn");
    
            // A null body is rejected here, before serialization, so this route never sends the
            // JSON literal null.
            if (body == null)
                throw new global::System.ArgumentNullException("body");
    
            var client_ = _httpClient;
            var disposeClient_ = false;
            try
            {
                using (var request_ = new global::System.Net.Http.HttpRequestMessage())
                {
                    if (x_ads_user_id != null)
                        request_.Headers.TryAddWithoutValidation("x-ads-user-id", ConvertToString(x_ads_user_id, System.Globalization.CultureInfo.InvariantCulture));

                    if (x_ads_service_id != null)
                        request_.Headers.TryAddWithoutValidation("x-ads-service-id", ConvertToString(x_ads_service_id, System.Globalization.CultureInfo.InvariantCulture));

                    if (region != null)
                        request_.Headers.TryAddWithoutValidation("region", ConvertToString(region, System.Globalization.CultureInfo.InvariantCulture));

                    if (x_request_id != null)
                        request_.Headers.TryAddWithoutValidation("x-request-id", ConvertToString(x_request_id, System.Globalization.CultureInfo.InvariantCulture));

                    // The query object is serialized with the shared settings, so its JSON shape
                    // depends entirely on those settings and the type's own attributes.
                    var json_ = global::Newtonsoft.Json.JsonConvert.SerializeObject(body, JsonSerializerSettings);
                    var content_ = new global::System.Net.Http.StringContent(json_);
                    content_.Headers.ContentType = global::System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");
                    request_.Content = content_;
                    request_.Method = new global::System.Net.Http.HttpMethod("POST");
                    request_.Headers.Accept.Add(global::System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));
                    
                    var urlBuilder_ = new global::System.Text.StringBuilder();
                    urlBuilder_.Append("v3/projects/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(projectId, System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append("/documents/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(documentUrn, System.Globalization.CultureInfo.InvariantCulture)));
                    // The query action suffix follows the elements segment with a colon.
                    urlBuilder_.Append("/elements:query");

                    var url_ = urlBuilder_.ToString();
                    request_.RequestUri = new global::System.Uri(url_, global::System.UriKind.RelativeOrAbsolute);
                    
                    // The send and the header merge follow the GET method exactly.
                    var response_ = await client_.SendAsync(request_, global::System.Net.Http.HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
                    var disposeResponse_ = true;
                    try
                    {
                        var headers_ = new global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.IEnumerable<string>>();
                        foreach (var item_ in response_.Headers)
                            headers_[item_.Key] = item_.Value;
                        if (response_.Content != null && response_.Content.Headers != null)
                        {
                            foreach (var item_ in response_.Content.Headers)
                                headers_[item_.Key] = item_.Value;
                        }
    
                        var status_ = (int)response_.StatusCode;
                        // 200 is the only accepted success status.
                        if (status_ == 200)
                        {
                            // Success is parsed as DocumentElementsQueryResponse, and a null
                            // result throws.
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecRepository.Elements.Generated.Entities.DocumentElementsQueryResponse>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            return objectResponse_.Object;
                        }
                        else
                        if (status_ == 400)
                        {
                            // A rejected query body comes back as a 400 with a typed error.
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>("The requested action had invalid request body", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 401)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>("The supplied Authorization header was not valid or the supplied token scope was not acceptable. Verify Authentication and try again.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 403)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>("The supplied Authorization header was not valid or the supplied token scope was not acceptable. Verify Authentication and try again.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 404)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>("The requested resource was not found.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 500)
                        {
                            // A 500 here is also parsed as ErrorResponseSchema when possible.
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>("This error can have different causes but often indicates a syntax error in the json structure of the request body but could have other unforeseen causes.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        {
                            // Statuses such as 429 have no branch on this route and arrive here
                            // with only raw text.
                            var responseText_ = response_.Content == null ? null : await ReadAsStringAsync(response_.Content, cancellationToken).ConfigureAwait(false);
                            throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseText_, headers_, null);
                        }
                    }
                    finally
                    {
                        if (disposeResponse_)
                            response_.Dispose();
                    }
                }
            }
            finally
            {
                if (disposeClient_)
                    client_.Dispose();
            }
        }

        /// <summary>
        /// Asks which items reference content in a document, using a POST with a required body.
        /// This is the only route whose action suffix hangs off the document segment rather than an
        /// elements segment. It handles 400, 401, 403, 404, 429 and 500 as typed errors.
        /// </summary>
        public virtual async global::System.Threading.Tasks.Task<global::Autodesk.AecRepository.Elements.Generated.Entities.GetReferencingItemsResponse> GetReferencingItemsAsync(global::Autodesk.AecRepository.Elements.Generated.Entities.GetReferencingItemsRequest body, string projectId, string documentUrn, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, global::System.Guid? x_request_id = default, global::System.Threading.CancellationToken cancellationToken = default)
        {
            if (projectId == null)
                throw new global::System.ArgumentNullException("projectId");
    
            if (documentUrn == null)
                throw new global::System.ArgumentNullException("documentUrn");
    
            // body is required, as in the query method, and is checked after both path values.
            if (body == null)
                throw new global::System.ArgumentNullException("body");
    
            var client_ = _httpClient;
            var disposeClient_ = false;
            try
            {
                using (var request_ = new global::System.Net.Http.HttpRequestMessage())
                {
                    if (x_ads_user_id != null)
                        request_.Headers.TryAddWithoutValidation("x-ads-user-id", ConvertToString(x_ads_user_id, System.Globalization.CultureInfo.InvariantCulture));

                    if (x_ads_service_id != null)
                        request_.Headers.TryAddWithoutValidation("x-ads-service-id", ConvertToString(x_ads_service_id, System.Globalization.CultureInfo.InvariantCulture));

                    if (region != null)
                        request_.Headers.TryAddWithoutValidation("region", ConvertToString(region, System.Globalization.CultureInfo.InvariantCulture));

                    if (x_request_id != null)
                        request_.Headers.TryAddWithoutValidation("x-request-id", ConvertToString(x_request_id, System.Globalization.CultureInfo.InvariantCulture));

                    // The request JSON comes from the shared settings, as on every POST route.
                    var json_ = global::Newtonsoft.Json.JsonConvert.SerializeObject(body, JsonSerializerSettings);
                    var content_ = new global::System.Net.Http.StringContent(json_);
                    content_.Headers.ContentType = global::System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");
                    request_.Content = content_;
                    request_.Method = new global::System.Net.Http.HttpMethod("POST");
                    request_.Headers.Accept.Add(global::System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));
                    
                    var urlBuilder_ = new global::System.Text.StringBuilder();
                    urlBuilder_.Append("v3/projects/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(projectId, System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append("/documents/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(documentUrn, System.Globalization.CultureInfo.InvariantCulture)));
                    // The suffix is appended directly to the escaped urn, giving
                    // "v3/projects/p/documents/d:get-referencing-items". Because any colon inside
                    // the urn is escaped to %3A, the colon before the action name is the only
                    // literal one in that segment.
                    urlBuilder_.Append(":get-referencing-items");

                    var url_ = urlBuilder_.ToString();
                    request_.RequestUri = new global::System.Uri(url_, global::System.UriKind.RelativeOrAbsolute);
                    
                    // Headers-only completion again means the response must stay open until its
                    // body has been read.
                    var response_ = await client_.SendAsync(request_, global::System.Net.Http.HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
                    var disposeResponse_ = true;
                    try
                    {
                        var headers_ = new global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.IEnumerable<string>>();
                        foreach (var item_ in response_.Headers)
                            headers_[item_.Key] = item_.Value;
                        if (response_.Content != null && response_.Content.Headers != null)
                        {
                            foreach (var item_ in response_.Content.Headers)
                                headers_[item_.Key] = item_.Value;
                        }
    
                        var status_ = (int)response_.StatusCode;
                        // 200 is the only success code; its body is parsed as
                        // GetReferencingItemsResponse.
                        if (status_ == 200)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecRepository.Elements.Generated.Entities.GetReferencingItemsResponse>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            return objectResponse_.Object;
                        }
                        else
                        if (status_ == 400)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>("The requested action had invalid request body", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 401)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>("The supplied Authorization header was not valid or the supplied token scope was not acceptable. Verify Authentication and try again.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 403)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>("The supplied Authorization header was not valid or the supplied token scope was not acceptable. Verify Authentication and try again.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 404)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>("The requested resource was not found.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 429)
                        {
                            // 429 is surfaced as a typed error, and no retry is attempted.
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>("The client has exceeded the rate limit for API requests.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 500)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException<global::Autodesk.AecRepository.Elements.Generated.Entities.ErrorResponseSchema>("This error can have different causes but often indicates a syntax error in the json structure of the request body but could have other unforeseen causes.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        {
                            // Any status without its own branch is reported with the raw text and
                            // the merged headers.
                            var responseText_ = response_.Content == null ? null : await ReadAsStringAsync(response_.Content, cancellationToken).ConfigureAwait(false);
                            throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseText_, headers_, null);
                        }
                    }
                    finally
                    {
                        // Disposal happens in every path, matching the other methods.
                        if (disposeResponse_)
                            response_.Dispose();
                    }
                }
            }
            finally
            {
                if (disposeClient_)
                    client_.Dispose();
            }
        }

        #region Utilities

        /// <summary>
        /// Thin wrapper over the HttpContent overload that takes a cancellation token. Cancelling
        /// that token aborts the read of a body still arriving on the wire.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        static global::System.Threading.Tasks.Task<string> ReadAsStringAsync(global::System.Net.Http.HttpContent content, global::System.Threading.CancellationToken cancellationToken)
        {
            return content.ReadAsStringAsync(cancellationToken);
        }
        
        /// <summary>
        /// Returns the live body stream. The streaming branch of ReadObjectResponseAsync wraps and
        /// disposes it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        static global::System.Threading.Tasks.Task<global::System.IO.Stream> ReadAsStreamAsync(global::System.Net.Http.HttpContent content, global::System.Threading.CancellationToken cancellationToken)
        {
            return content.ReadAsStreamAsync(cancellationToken);
        }
        
        /// <summary>
        /// Selects how response bodies are read. When false, the default, JSON is deserialized
        /// straight from the stream and exceptions carry an empty Text. When true, the whole body
        /// is buffered into a string first, which costs memory but keeps the raw text for
        /// diagnostics. Each call reads the current value.
        /// </summary>
        public bool ReadResponseAsString { get; set; }

        /// <summary>
        /// Pairs the parsed body with the raw text it came from. Text is empty whenever the
        /// streaming path was used or no content existed.
        /// </summary>
        protected struct ObjectResponseResult<T>
        {
            public ObjectResponseResult(T responseObject, string responseText)
            {
                Object = responseObject;
                Text = responseText;
            }

            public T Object { get; }

            public string Text { get; }
        }

        /// <summary>
        /// Shared body reader for every status branch that expects JSON. It returns default(T) when
        /// there is nothing to read and wraps JsonException in AecRepositoryException. It is
        /// virtual so a subclass can change how bodies are decoded.
        /// </summary>
        protected virtual async global::System.Threading.Tasks.Task<ObjectResponseResult<T>> ReadObjectResponseAsync<T>(global::System.Net.Http.HttpResponseMessage response, global::System.Collections.Generic.IReadOnlyDictionary<string, global::System.Collections.Generic.IEnumerable<string>> headers, global::System.Threading.CancellationToken cancellationToken)
        {
            // With no response or no content, it returns default(T) and empty text instead of
            // throwing. For the reference types used above, callers then raise "Response was null"
            // with the real status.
            if (response == null || response.Content == null)
            {
                return new ObjectResponseResult<T>(default(T), string.Empty);
            }

            if (ReadResponseAsString)
            {
                // Buffers the whole body into memory before parsing.
                var responseText = await ReadAsStringAsync(response.Content, cancellationToken).ConfigureAwait(false);
                try
                {
                    // Parsing from the buffered text uses the same settings as request
                    // serialization.
                    var typedBody = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(responseText, JsonSerializerSettings);
                    return new ObjectResponseResult<T>(typedBody, responseText);
                }
                catch (Newtonsoft.Json.JsonException exception)
                {
                    var message = "Could not deserialize the response body string as " + typeof(T).FullName + ".";
                    // The wrapped exception keeps the status, the full raw text and the original
                    // parse error as its inner exception, so the caller sees why the body did not
                    // fit T.
                    throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException(message, (int)response.StatusCode, responseText, headers, exception);
                }
            }
            else
            {
                try
                {
                    // The three using statements dispose the JSON reader, the StreamReader and the
                    // stream in reverse order. The body is parsed as it streams, without a full
                    // string copy.
                    using (var responseStream = await ReadAsStreamAsync(response.Content, cancellationToken).ConfigureAwait(false))
                    using (var streamReader = new System.IO.StreamReader(responseStream))
                    using (var jsonTextReader = new Newtonsoft.Json.JsonTextReader(streamReader))
                    {
                        // A serializer is built per call from the current settings, so changes to
                        // those settings apply to the next read.
                        var serializer = Newtonsoft.Json.JsonSerializer.Create(JsonSerializerSettings);
                        var typedBody = serializer.Deserialize<T>(jsonTextReader);
                        // No raw text exists on this path, so Text is empty.
                        return new ObjectResponseResult<T>(typedBody, string.Empty);
                    }
                }
                catch (Newtonsoft.Json.JsonException exception)
                {
                    var message = "Could not deserialize the response body stream as " + typeof(T).FullName + ".";
                    // The raw text is unavailable when streaming, so this exception carries an
                    // empty string in its place.
                    throw new global::Autodesk.AecRepository.Elements.Generated.Entities.AecRepositoryException(message, (int)response.StatusCode, string.Empty, headers, exception);
                }
            }
        }

        /// <summary>
        /// Converts any value used in a header, path segment or query parameter into text. Callers
        /// here always pass InvariantCulture, and null becomes an empty string.
        /// </summary>
        private string ConvertToString(object value, System.Globalization.CultureInfo cultureInfo)
        {
            if (value == null)
            {
                return "";
            }

            // Enums are converted by checking for an EnumMember attribute first and otherwise
            // using the numeric underlying value. They never use the plain member name unless the
            // attribute has a null Value.
            if (value is global::System.Enum)
            {
                // GetName returns null for a value with no declared member, such as a cast of 99
                // into an enum lacking it. That case skips this block and reaches the general
                // conversion at the bottom.
                string name = global::System.Enum.GetName(value.GetType(), value);
                if (name != null)
                {
                    // The declared field is looked up by name so that its attributes can be
                    // inspected through reflection.
                    var field = global::System.Reflection.IntrospectionExtensions.GetTypeInfo(value.GetType()).GetDeclaredField(name);
                    if (field != null)
                    {
                        // EnumMember carries the wire spelling that the service expects for this
                        // member.
                        var attribute = global::System.Reflection.CustomAttributeExtensions.GetCustomAttribute(field, typeof(global::System.Runtime.Serialization.EnumMemberAttribute)) 
                            as global::System.Runtime.Serialization.EnumMemberAttribute;
                        if (attribute != null)
                        {
                            // If the attribute exists but its Value is null, the member name is
                            // used instead.
                            return attribute.Value != null ? attribute.Value : name;
                        }
                    }
    
                    // Without the attribute, the enum's underlying number is written out. A member
                    // with value 2 becomes "2", not its name.
                    var converted = System.Convert.ToString(System.Convert.ChangeType(value, global::System.Enum.GetUnderlyingType(value.GetType()), cultureInfo));
                    return converted == null ? string.Empty : converted;
                }
            }
            else if (value is bool)
            {
                // Convert gives "True" and "False", so the result is lowered to "true" and
                // "false".
                return System.Convert.ToString((bool)value, cultureInfo).ToLowerInvariant();
            }
            else if (value is byte[])
            {
                // Byte arrays become standard Base64 text.
                return System.Convert.ToBase64String((byte[]) value);
            }
            else if (value is string[])
            {
                // Elements are joined with commas and not escaped, so {"a,b","c"} becomes "a,b,c",
                // and the element boundaries cannot be recovered from the result.
                return string.Join(",", (string[])value);
            }
            else if (value.GetType().IsArray)
            {
                // Any other array is converted element by element through this same method, so
                // nested enums and bools keep their own rules.
                var array = (System.Array)value;
                var textArray = new string[array.Length];
                for (int i = 0; i < array.Length; i++)
                {
                    // A null element becomes an empty string, so {1, null, 3} as object[] becomes
                    // "1,,3".
                    textArray[i] = ConvertToString(array.GetValue(i), cultureInfo);
                }
                // For example, an int[] of {1, 2} becomes "1,2".
                return string.Join(",", textArray);
            }
    
            // The fallback hands the value to Convert with the given culture. Formattable types
            // such as double and Guid use that culture, and a string passes through unchanged.
            var result = System.Convert.ToString(value, cultureInfo);
            // A null conversion result is normalized to an empty string, so callers never receive
            // null from this method.
            return result == null ? "" : result;
        }

        #endregion
    }
}
