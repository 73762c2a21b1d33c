/*
 * Completes IndexClientV2's interface. Each operation comes as a pair: a token-free overload that
 * passes CancellationToken.None to its sibling, and the sibling itself.
 * ListCustomPropertyToModelBindingsAsync is the one operation here that sends anything. It builds
 * a relative route from escaped arguments, adds the optional region and user headers, sends a GET
 * through the class's _httpClient and turns the status code into a result or an IndexException.
 * Every other sibling throws the NotSupportedException that NotInSource builds, so no request
 * leaves the process for them. The sending path uses the class's ConvertToString and
 * ReadObjectResponseAsync helpers, and it relies on the HttpClient's BaseAddress to resolve the
 * relative route.
 */
namespace Autodesk.Nucleus.Index.Client.V2
{
    using System = global::System;

    // The interface's remaining members. The overloads without a token forward like their
    // siblings; GetDiffProperties and the bindings list are written in the style of the generated
    // operations beside them. The index, diff and viewer-data operations have no generated body
    // and no route anywhere in the source and nothing calls them: they refuse with
    // NotSupportedException instead of sending a request to a guessed route.
    public partial class IndexClientV2
    {
        /// <summary>
        /// Forwards to the overload that takes a token, passing CancellationToken.None, so a call
        /// through this one cannot be cancelled. Its result and exceptions are those of that
        /// overload.
        /// </summary>
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.DiffIndexDef> GetDiffPropertiesAsync(System.Guid projectId, string diffId, string x_ads_region, string x_ads_user_id)
            => GetDiffPropertiesAsync(projectId, diffId, x_ads_region, x_ads_user_id, System.Threading.CancellationToken.None);

        /// <summary>
        /// Lists the bindings that UpsertCustomPropertyToModelBindingsAsync writes: a GET on the
        /// same route, with the same error statuses.
        /// </summary>
        public async System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.ListCustomPropertyToModelBindingsResponse> ListCustomPropertyToModelBindingsAsync(System.Guid projectId, string lineageUrn, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken)
        {
            // Only lineageUrn is checked. projectId is a Guid and cannot be null, and the two
            // header arguments are optional, so a null one just leaves its header off.
            if (lineageUrn == null)
                throw new System.ArgumentNullException("lineageUrn");

            // The route is relative, so it resolves against the HttpClient's BaseAddress. Each
            // segment is escaped whole: a lineageUrn such as "urn:a:b" becomes "urn%3Aa%3Ab", so
            // its colons, or any '/' it holds, stay inside one segment instead of changing the
            // path. The Guid formats in its default hyphenated form, which escaping leaves
            // unchanged.
            var url_ = "beta/v2/projects/" + System.Uri.EscapeDataString(ConvertToString(projectId, System.Globalization.CultureInfo.InvariantCulture))
                + "/lineages/" + System.Uri.EscapeDataString(ConvertToString(lineageUrn, System.Globalization.CultureInfo.InvariantCulture)) + "/custom-properties/bindings";
            // The request is disposed when this block ends, which is after the response has been
            // read or the exception built.
            using (var request_ = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, new System.Uri(url_, System.UriKind.RelativeOrAbsolute)))
            {
                // TryAddWithoutValidation adds the value as given, with no header-format checks. A
                // null argument omits the header rather than sending an empty one.
                if (x_ads_region != null)
                    request_.Headers.TryAddWithoutValidation("x-ads-region", x_ads_region);
                if (x_ads_user_id != null)
                    request_.Headers.TryAddWithoutValidation("x-ads-user-id", x_ads_user_id);
                // Asks for JSON, the only body form the status handling below parses.
                request_.Headers.Accept.Add(System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));

                // With ResponseHeadersRead, SendAsync completes as soon as the headers arrive. The
                // body is read later inside this using block, so the response must stay undisposed
                // until ReadObjectResponseAsync or ReadAsStringAsync has finished.
                // ConfigureAwait(false) keeps the continuation off the caller's synchronization
                // context.
                using (var response_ = await _httpClient.SendAsync(request_, System.Net.Http.HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false))
                {
                    // Response and content headers are merged into one map that every exception
                    // below carries. A content header whose key already came from the response
                    // headers replaces that entry.
                    var headers_ = System.Linq.Enumerable.ToDictionary(response_.Headers, h_ => h_.Key, h_ => h_.Value);
                    foreach (var item_ in response_.Content.Headers)
                        headers_[item_.Key] = item_.Value;

                    // The status is compared as a plain int, so a code HttpStatusCode has no name
                    // for still reaches one of the branches below.
                    var status_ = (int)response_.StatusCode;
                    // Only 200 is parsed as the bindings. The parsed Object is returned, and the
                    // raw text read along with it is dropped.
                    if (status_ == 200)
                        return (await ReadObjectResponseAsync<Autodesk.Nucleus.Index.Entities.V2.ListCustomPropertyToModelBindingsResponse>(response_, headers_).ConfigureAwait(false)).Object;
                    // A 204 returns null, so callers must allow a null response as well as a
                    // parsed one.
                    if (status_ == 204)
                        return null;
                    // Each documented error status gets a fixed message. Any other status, say 500
                    // or 302, leaves message_ null and falls through to the generic exception at
                    // the end.
                    var message_ = status_ == 400 ? "Bad request." : status_ == 401 ? "Unauthorized." : status_ == 403 ? "Forbidden." : status_ == 404 ? "Not found."
                        : status_ == 429 ? "Rate limit exceeded. Wait some time before retrying. The ``retry-after`` header might provide the amount of the time to wait." : null;
                    if (message_ != null)
                    {
                        // For the five documented errors, the body is parsed as a ResourceError,
                        // and both its raw text and the parsed object go into the typed exception
                        // with no inner exception. Callers can therefore catch
                        // IndexException<ResourceError> for exactly these statuses.
                        var error_ = await ReadObjectResponseAsync<Autodesk.Nucleus.Index.Entities.V2.ResourceError>(response_, headers_).ConfigureAwait(false);
                        throw new IndexException<Autodesk.Nucleus.Index.Entities.V2.ResourceError>(message_, status_, error_.Text, headers_, error_.Object, null);
                    }
                    // An unexpected status keeps the body only as a string, in the untyped
                    // IndexException, and its message carries the code, e.g. "(500)".
                    var responseData_ = await response_.Content.ReadAsStringAsync().ConfigureAwait(false);
                    throw new IndexException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseData_, headers_, null);
                }
            }
        }

        /// <summary>
        /// Returns rather than throws the exception, so the expression-bodied members below can
        /// write "throw NotInSource(...)". The message starts with the operation name passed in,
        /// which is how a caller tells the refusals apart.
        /// </summary>
        private static System.NotSupportedException NotInSource(string operation)
            => new System.NotSupportedException(operation + ": this operation's generated body and route are not in the source.");

        /// <summary>
        /// PostIndexJobsBatchStatusAsync takes the optional cache flag and the body before the ids,
        /// and the forwarding overload keeps that order.
        /// </summary>
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.IndexJobStatusBatch> PostIndexJobsBatchStatusAsync(bool? x_ads_force_regenerate_cache, Autodesk.Nucleus.Index.Entities.V2.IndexVersionsQueryRequest body, System.Guid projectId, string x_ads_region, string x_ads_user_id)
            => PostIndexJobsBatchStatusAsync(x_ads_force_regenerate_cache, body, projectId, x_ads_region, x_ads_user_id, System.Threading.CancellationToken.None);
        /// <summary>
        /// These members are not async and their expression body is a throw, so the
        /// NotSupportedException is raised at the call itself, before any Task exists. Code that
        /// stores the task and awaits it later never gets a faulted task. The token-free overload
        /// above throws the same way, through this one.
        /// </summary>
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.IndexJobStatusBatch> PostIndexJobsBatchStatusAsync(bool? x_ads_force_regenerate_cache, Autodesk.Nucleus.Index.Entities.V2.IndexVersionsQueryRequest body, System.Guid projectId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("PostIndexJobsBatchStatusAsync");
        /// <summary>
        /// Like every token-free overload in this file, it only adds CancellationToken.None, so it
        /// fails exactly as its sibling does.
        /// </summary>
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.IndexJobStatus> GetIndexStatusAsync(System.Guid projectId, string indexId, string x_ads_region, string x_ads_user_id)
            => GetIndexStatusAsync(projectId, indexId, x_ads_region, x_ads_user_id, System.Threading.CancellationToken.None);
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.IndexJobStatus> GetIndexStatusAsync(System.Guid projectId, string indexId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("GetIndexStatusAsync");
        /// <summary>
        /// Takes both the cache flag and indexId. A null body or null ids are not checked here,
        /// because the sibling throws before looking at any argument.
        /// </summary>
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.IndexJobStatus> PostIndexQueryAsync(bool? x_ads_force_regenerate_cache, Autodesk.Nucleus.Index.Entities.V2.IndexQueryRequest body, System.Guid projectId, string indexId, string x_ads_region, string x_ads_user_id)
            => PostIndexQueryAsync(x_ads_force_regenerate_cache, body, projectId, indexId, x_ads_region, x_ads_user_id, System.Threading.CancellationToken.None);
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.IndexJobStatus> PostIndexQueryAsync(bool? x_ads_force_regenerate_cache, Autodesk.Nucleus.Index.Entities.V2.IndexQueryRequest body, System.Guid projectId, string indexId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("PostIndexQueryAsync");
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.IndexJobStatus> GetIndexQueryJobStatusAsync(System.Guid projectId, string indexId, string queryId, string x_ads_region, string x_ads_user_id)
            => GetIndexQueryJobStatusAsync(projectId, indexId, queryId, x_ads_region, x_ads_user_id, System.Threading.CancellationToken.None);
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.IndexJobStatus> GetIndexQueryJobStatusAsync(System.Guid projectId, string indexId, string queryId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("GetIndexQueryJobStatusAsync");
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.PropertiesIndexDef> GetIndexQueryPropertiesAsync(System.Guid projectId, string indexId, string queryId, string x_ads_region, string x_ads_user_id)
            => GetIndexQueryPropertiesAsync(projectId, indexId, queryId, x_ads_region, x_ads_user_id, System.Threading.CancellationToken.None);
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.PropertiesIndexDef> GetIndexQueryPropertiesAsync(System.Guid projectId, string indexId, string queryId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("GetIndexQueryPropertiesAsync");
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.IndexManifestDef> GetIndexManifestAsync(System.Guid projectId, string indexId, string x_ads_region, string x_ads_user_id)
            => GetIndexManifestAsync(projectId, indexId, x_ads_region, x_ads_user_id, System.Threading.CancellationToken.None);
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.IndexManifestDef> GetIndexManifestAsync(System.Guid projectId, string indexId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("GetIndexManifestAsync");
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.FieldsDef> GetIndexFieldsAsync(System.Guid projectId, string indexId, string x_ads_region, string x_ads_user_id)
            => GetIndexFieldsAsync(projectId, indexId, x_ads_region, x_ads_user_id, System.Threading.CancellationToken.None);
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.FieldsDef> GetIndexFieldsAsync(System.Guid projectId, string indexId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("GetIndexFieldsAsync");
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.PropertiesIndexDef> GetIndexPropertiesAsync(System.Guid projectId, string indexId, string x_ads_region, string x_ads_user_id)
            => GetIndexPropertiesAsync(projectId, indexId, x_ads_region, x_ads_user_id, System.Threading.CancellationToken.None);
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.PropertiesIndexDef> GetIndexPropertiesAsync(System.Guid projectId, string indexId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("GetIndexPropertiesAsync");
        /// <summary>
        /// The diff operations from here take a diffId where the index ones take an indexId, and
        /// their bodies are DiffVersionsQueryRequest and DiffQueryRequest. Each sibling still
        /// throws NotSupportedException when called.
        /// </summary>
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.DiffJobStatusBatch> PostDiffJobsBatchStatusAsync(bool? x_ads_force_regenerate_cache, Autodesk.Nucleus.Index.Entities.V2.DiffVersionsQueryRequest body, System.Guid projectId, string x_ads_region, string x_ads_user_id)
            => PostDiffJobsBatchStatusAsync(x_ads_force_regenerate_cache, body, projectId, x_ads_region, x_ads_user_id, System.Threading.CancellationToken.None);
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.DiffJobStatusBatch> PostDiffJobsBatchStatusAsync(bool? x_ads_force_regenerate_cache, Autodesk.Nucleus.Index.Entities.V2.DiffVersionsQueryRequest body, System.Guid projectId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("PostDiffJobsBatchStatusAsync");
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.DiffJobStatus> GetDiffStatusAsync(System.Guid projectId, string diffId, string x_ads_region, string x_ads_user_id)
            => GetDiffStatusAsync(projectId, diffId, x_ads_region, x_ads_user_id, System.Threading.CancellationToken.None);
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.DiffJobStatus> GetDiffStatusAsync(System.Guid projectId, string diffId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("GetDiffStatusAsync");
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.DiffJobStatus> PostDiffQueryAsync(bool? x_ads_force_regenerate_cache, Autodesk.Nucleus.Index.Entities.V2.DiffQueryRequest body, System.Guid projectId, string diffId, string x_ads_region, string x_ads_user_id)
            => PostDiffQueryAsync(x_ads_force_regenerate_cache, body, projectId, diffId, x_ads_region, x_ads_user_id, System.Threading.CancellationToken.None);
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.DiffJobStatus> PostDiffQueryAsync(bool? x_ads_force_regenerate_cache, Autodesk.Nucleus.Index.Entities.V2.DiffQueryRequest body, System.Guid projectId, string diffId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("PostDiffQueryAsync");
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.DiffJobStatus> GetDiffQueryJobStatusAsync(System.Guid projectId, string diffId, string queryId, string x_ads_region, string x_ads_user_id)
            => GetDiffQueryJobStatusAsync(projectId, diffId, queryId, x_ads_region, x_ads_user_id, System.Threading.CancellationToken.None);
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.DiffJobStatus> GetDiffQueryJobStatusAsync(System.Guid projectId, string diffId, string queryId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("GetDiffQueryJobStatusAsync");
        /// <summary>
        /// Returns DiffIndexDef, the same type as GetDiffPropertiesAsync at the top of the class.
        /// </summary>
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.DiffIndexDef> GetDiffQueryPropertiesAsync(System.Guid projectId, string diffId, string queryId, string x_ads_region, string x_ads_user_id)
            => GetDiffQueryPropertiesAsync(projectId, diffId, queryId, x_ads_region, x_ads_user_id, System.Threading.CancellationToken.None);
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.DiffIndexDef> GetDiffQueryPropertiesAsync(System.Guid projectId, string diffId, string queryId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("GetDiffQueryPropertiesAsync");
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.DiffManifestDef> GetDiffManifestAsync(System.Guid projectId, string diffId, string x_ads_region, string x_ads_user_id)
            => GetDiffManifestAsync(projectId, diffId, x_ads_region, x_ads_user_id, System.Threading.CancellationToken.None);
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.DiffManifestDef> GetDiffManifestAsync(System.Guid projectId, string diffId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("GetDiffManifestAsync");
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.FieldsDef> GetDiffFieldsAsync(System.Guid projectId, string diffId, string x_ads_region, string x_ads_user_id)
            => GetDiffFieldsAsync(projectId, diffId, x_ads_region, x_ads_user_id, System.Threading.CancellationToken.None);
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.FieldsDef> GetDiffFieldsAsync(System.Guid projectId, string diffId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("GetDiffFieldsAsync");
        /// <summary>
        /// The viewer-data operations take a versionUrn, a nullable Renderable filter and no
        /// user-id argument. A null filter, attrIds or objIds is passed through unchanged, and the
        /// sibling throws without reading any of them.
        /// </summary>
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.VdsSignedRequestDef> VdsGetObjectPropertiesAsync(string viewId, string attrIds, string objIds, Autodesk.Nucleus.Index.Entities.V2.Renderable? filter, System.Guid projectId, string versionUrn, string x_ads_region)
            => VdsGetObjectPropertiesAsync(viewId, attrIds, objIds, filter, projectId, versionUrn, x_ads_region, System.Threading.CancellationToken.None);
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.VdsSignedRequestDef> VdsGetObjectPropertiesAsync(string viewId, string attrIds, string objIds, Autodesk.Nucleus.Index.Entities.V2.Renderable? filter, System.Guid projectId, string versionUrn, string x_ads_region, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("VdsGetObjectPropertiesAsync");
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.VdsSignedRequestDef> VdsGetAttributesAsync(string viewId, string attrIds, Autodesk.Nucleus.Index.Entities.V2.Renderable? filter, System.Guid projectId, string versionUrn, string x_ads_region)
            => VdsGetAttributesAsync(viewId, attrIds, filter, projectId, versionUrn, x_ads_region, System.Threading.CancellationToken.None);
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.VdsSignedRequestDef> VdsGetAttributesAsync(string viewId, string attrIds, Autodesk.Nucleus.Index.Entities.V2.Renderable? filter, System.Guid projectId, string versionUrn, string x_ads_region, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("VdsGetAttributesAsync");
        /// <summary>
        /// attributeId comes after versionUrn here, unlike the other viewer-data operations, and
        /// the forwarding call keeps that order, so positional callers must match it.
        /// </summary>
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.VdsSignedRequestDef> VdsGetAttributeValuesAsync(string viewId, Autodesk.Nucleus.Index.Entities.V2.Renderable? filter, System.Guid projectId, string versionUrn, string attributeId, string x_ads_region)
            => VdsGetAttributeValuesAsync(viewId, filter, projectId, versionUrn, attributeId, x_ads_region, System.Threading.CancellationToken.None);
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.VdsSignedRequestDef> VdsGetAttributeValuesAsync(string viewId, Autodesk.Nucleus.Index.Entities.V2.Renderable? filter, System.Guid projectId, string versionUrn, string attributeId, string x_ads_region, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("VdsGetAttributeValuesAsync");
        /// <summary>
        /// The last pair. As with the rest, calling either overload throws NotSupportedException
        /// synchronously.
        /// </summary>
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.VdsSignedRequestDef> VdsGetInstanceTreeAsync(string viewId, Autodesk.Nucleus.Index.Entities.V2.Renderable? filter, System.Guid projectId, string versionUrn, string x_ads_region)
            => VdsGetInstanceTreeAsync(viewId, filter, projectId, versionUrn, x_ads_region, System.Threading.CancellationToken.None);
        public System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.VdsSignedRequestDef> VdsGetInstanceTreeAsync(string viewId, Autodesk.Nucleus.Index.Entities.V2.Renderable? filter, System.Guid projectId, string versionUrn, string x_ads_region, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("VdsGetInstanceTreeAsync");
    }
}
