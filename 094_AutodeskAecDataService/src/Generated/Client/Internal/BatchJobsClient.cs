namespace Autodesk.AecDataService.Generated.Client.Internal
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "14.6.3.0 (NJsonSchema v11.5.2.0 (Newtonsoft.Json v13.0.0.0))")]
    public class BatchJobsClient : global::Autodesk.AecDataService.Generated.Entities.IBatchJobsClient
    {
        private global::System.Net.Http.HttpClient _httpClient;
        private global::Newtonsoft.Json.JsonSerializerSettings _instanceSettings;
        private static global::System.Lazy<global::Newtonsoft.Json.JsonSerializerSettings> _settings = new global::System.Lazy<global::Newtonsoft.Json.JsonSerializerSettings>(CreateSerializerSettings);

        public BatchJobsClient(global::System.Net.Http.HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        private static global::Newtonsoft.Json.JsonSerializerSettings CreateSerializerSettings()
        {
            var settings = new global::Newtonsoft.Json.JsonSerializerSettings();
            return settings;    
        }

        protected global::Newtonsoft.Json.JsonSerializerSettings JsonSerializerSettings => _instanceSettings ?? _settings.Value;

        /// <summary>
        /// Create V2 AEC Batch Job (synchronous)
        /// </summary>
        /// <returns>Returns the created batch job</returns>
        /// <exception cref="AecDataServiceException"> A server side error occurred.</exception>
        public virtual async global::System.Threading.Tasks.Task<global::Autodesk.AecDataService.Generated.Entities.SwaggerResponse<global::Autodesk.AecDataService.Generated.Entities.CreateJobResponse>> CreateJobV2Async(string hubId, string groupId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, global::System.Guid? x_request_id = default, global::Autodesk.AecDataService.Generated.Entities.CreateRestAsyncJobRequestBody body = null, global::System.Threading.CancellationToken cancellationToken = default)
        {
            if (hubId == null)
                throw new global::System.ArgumentNullException("hubId");

            if (groupId == null)
                throw new global::System.ArgumentNullException("groupId");

            var client_ = _httpClient;
            var disposeClient_ = false;
            try
            {
                using (var request_ = new global::System.Net.Http.HttpRequestMessage())
                {
                    if (x_ads_user_id != null)
                        request_.Headers.TryAddWithoutValidation("x-ads-user-id", ConvertToString(x_ads_user_id, global::System.Globalization.CultureInfo.InvariantCulture));

                    if (x_ads_service_id != null)
                        request_.Headers.TryAddWithoutValidation("x-ads-service-id", ConvertToString(x_ads_service_id, global::System.Globalization.CultureInfo.InvariantCulture));

                    if (region != null)
                        request_.Headers.TryAddWithoutValidation("region", ConvertToString(region, global::System.Globalization.CultureInfo.InvariantCulture));

                    if (x_request_id != null)
                        request_.Headers.TryAddWithoutValidation("x-request-id", ConvertToString(x_request_id, global::System.Globalization.CultureInfo.InvariantCulture));

                    var json_ = global::Newtonsoft.Json.JsonConvert.SerializeObject(body, JsonSerializerSettings);
                    var content_ = new global::System.Net.Http.StringContent(json_);
                    content_.Headers.ContentType = global::System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");
                    request_.Content = content_;
                    request_.Method = new global::System.Net.Http.HttpMethod("POST");
                    request_.Headers.Accept.Add(global::System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));

                    var urlBuilder_ = new global::System.Text.StringBuilder();
                    urlBuilder_.Append("alpha/v2/hubs/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(hubId, global::System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append("/groups/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(groupId, global::System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append("/batchJobs");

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
                        if (status_ == 201)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.CreateJobResponse>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            return new global::Autodesk.AecDataService.Generated.Entities.SwaggerResponse<global::Autodesk.AecDataService.Generated.Entities.CreateJobResponse>(status_, headers_, objectResponse_.Object);
                        }
                        else
                        if (status_ == 400)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The requested action had invalid request body", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 401)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The supplied Authorization header was not valid or the supplied token scope was not acceptable. Verify Authentication and try again.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 403)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The supplied Authorization header was not valid or the supplied token scope was not acceptable. Verify Authentication and try again.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 404)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The requested resource was not found.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 500)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("This error can have different causes but often indicates a syntax error in the json structure of the request body but could have other unforeseen causes.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        {
                            var responseText_ = response_.Content == null ? null : await ReadAsStringAsync(response_.Content, cancellationToken).ConfigureAwait(false);
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseText_, headers_, null);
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
        /// Create a V2 AEC Batch Job Chunk Message (synchronous)
        /// </summary>
        /// <returns>The message was accepted for processing.</returns>
        /// <exception cref="AecDataServiceException"> A server side error occurred.</exception>
        public virtual async global::System.Threading.Tasks.Task<global::Autodesk.AecDataService.Generated.Entities.SwaggerResponse<global::Autodesk.AecDataService.Generated.Entities.AddChunkMessageResponse>> AddChunkV2Async(string hubId, string groupId, global::System.Guid jobId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, global::System.Guid? x_request_id = default, global::Autodesk.AecDataService.Generated.Entities.BatchJobAddChunkRequestBody body = null, global::System.Threading.CancellationToken cancellationToken = default)
        {
            if (hubId == null)
                throw new global::System.ArgumentNullException("hubId");

            if (groupId == null)
                throw new global::System.ArgumentNullException("groupId");

            var client_ = _httpClient;
            var disposeClient_ = false;
            try
            {
                using (var request_ = new global::System.Net.Http.HttpRequestMessage())
                {
                    if (x_ads_user_id != null)
                        request_.Headers.TryAddWithoutValidation("x-ads-user-id", ConvertToString(x_ads_user_id, global::System.Globalization.CultureInfo.InvariantCulture));

                    if (x_ads_service_id != null)
                        request_.Headers.TryAddWithoutValidation("x-ads-service-id", ConvertToString(x_ads_service_id, global::System.Globalization.CultureInfo.InvariantCulture));

                    if (region != null)
                        request_.Headers.TryAddWithoutValidation("region", ConvertToString(region, global::System.Globalization.CultureInfo.InvariantCulture));

                    if (x_request_id != null)
                        request_.Headers.TryAddWithoutValidation("x-request-id", ConvertToString(x_request_id, global::System.Globalization.CultureInfo.InvariantCulture));

                    var json_ = global::Newtonsoft.Json.JsonConvert.SerializeObject(body, JsonSerializerSettings);
                    var content_ = new global::System.Net.Http.StringContent(json_);
                    content_.Headers.ContentType = global::System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");
                    request_.Content = content_;
                    request_.Method = new global::System.Net.Http.HttpMethod("POST");
                    request_.Headers.Accept.Add(global::System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));

                    var urlBuilder_ = new global::System.Text.StringBuilder();
                    urlBuilder_.Append("alpha/v2/hubs/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(hubId, global::System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append("/groups/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(groupId, global::System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append("/batchJobs/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(jobId, global::System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append("/chunks");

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
                        if (status_ == 202)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.AddChunkMessageResponse>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            return new global::Autodesk.AecDataService.Generated.Entities.SwaggerResponse<global::Autodesk.AecDataService.Generated.Entities.AddChunkMessageResponse>(status_, headers_, objectResponse_.Object);
                        }
                        else
                        if (status_ == 400)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The requested action had invalid request body", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 401)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The supplied Authorization header was not valid or the supplied token scope was not acceptable. Verify Authentication and try again.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 403)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The supplied Authorization header was not valid or the supplied token scope was not acceptable. Verify Authentication and try again.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 404)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The requested resource was not found.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 500)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("This error can have different causes but often indicates a syntax error in the json structure of the request body but could have other unforeseen causes.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        {
                            var responseText_ = response_.Content == null ? null : await ReadAsStringAsync(response_.Content, cancellationToken).ConfigureAwait(false);
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseText_, headers_, null);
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
        /// Close a V2 AEC Batch Job (synchronous)
        /// </summary>
        /// <returns>The batch job is ok to be closed.</returns>
        /// <exception cref="AecDataServiceException"> A server side error occurred.</exception>
        public virtual async global::System.Threading.Tasks.Task<global::Autodesk.AecDataService.Generated.Entities.SwaggerResponse<global::Autodesk.AecDataService.Generated.Entities.BatchJobCloseResponse>> CloseJobV2Async(string hubId, string groupId, global::System.Guid jobId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, global::System.Guid? x_request_id = default, global::Autodesk.AecDataService.Generated.Entities.CloseJobRequestBody body = null, global::System.Threading.CancellationToken cancellationToken = default)
        {
            if (hubId == null)
                throw new global::System.ArgumentNullException("hubId");

            if (groupId == null)
                throw new global::System.ArgumentNullException("groupId");

            var client_ = _httpClient;
            var disposeClient_ = false;
            try
            {
                using (var request_ = new global::System.Net.Http.HttpRequestMessage())
                {
                    if (x_ads_user_id != null)
                        request_.Headers.TryAddWithoutValidation("x-ads-user-id", ConvertToString(x_ads_user_id, global::System.Globalization.CultureInfo.InvariantCulture));

                    if (x_ads_service_id != null)
                        request_.Headers.TryAddWithoutValidation("x-ads-service-id", ConvertToString(x_ads_service_id, global::System.Globalization.CultureInfo.InvariantCulture));

                    if (region != null)
                        request_.Headers.TryAddWithoutValidation("region", ConvertToString(region, global::System.Globalization.CultureInfo.InvariantCulture));

                    if (x_request_id != null)
                        request_.Headers.TryAddWithoutValidation("x-request-id", ConvertToString(x_request_id, global::System.Globalization.CultureInfo.InvariantCulture));

                    var json_ = global::Newtonsoft.Json.JsonConvert.SerializeObject(body, JsonSerializerSettings);
                    var content_ = new global::System.Net.Http.StringContent(json_);
                    content_.Headers.ContentType = global::System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");
                    request_.Content = content_;
                    request_.Method = new global::System.Net.Http.HttpMethod("POST");
                    request_.Headers.Accept.Add(global::System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));

                    var urlBuilder_ = new global::System.Text.StringBuilder();
                    urlBuilder_.Append("alpha/v2/hubs/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(hubId, global::System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append("/groups/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(groupId, global::System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append("/batchJobs/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(jobId, global::System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append(":close");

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
                        if (status_ == 202)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.BatchJobCloseResponse>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            return new global::Autodesk.AecDataService.Generated.Entities.SwaggerResponse<global::Autodesk.AecDataService.Generated.Entities.BatchJobCloseResponse>(status_, headers_, objectResponse_.Object);
                        }
                        else
                        if (status_ == 400)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The requested action had invalid request body", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 401)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The supplied Authorization header was not valid or the supplied token scope was not acceptable. Verify Authentication and try again.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 403)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The supplied Authorization header was not valid or the supplied token scope was not acceptable. Verify Authentication and try again.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 404)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The requested resource was not found.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 500)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("This error can have different causes but often indicates a syntax error in the json structure of the request body but could have other unforeseen causes.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        {
                            var responseText_ = response_.Content == null ? null : await ReadAsStringAsync(response_.Content, cancellationToken).ConfigureAwait(false);
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseText_, headers_, null);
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
        /// Returns the status of a V2 AEC Batch Job (synchronous)
        /// </summary>
        /// <returns>The requested batch job</returns>
        /// <exception cref="AecDataServiceException"> A server side error occurred.</exception>
        public virtual async global::System.Threading.Tasks.Task<global::Autodesk.AecDataService.Generated.Entities.SwaggerResponse<global::Autodesk.AecDataService.Generated.Entities.BatchJobStatusV2Response>> GetJobV2Async(string hubId, string groupId, global::System.Guid jobId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, global::System.Threading.CancellationToken cancellationToken = default)
        {
            if (hubId == null)
                throw new global::System.ArgumentNullException("hubId");

            if (groupId == null)
                throw new global::System.ArgumentNullException("groupId");

            var client_ = _httpClient;
            var disposeClient_ = false;
            try
            {
                using (var request_ = new global::System.Net.Http.HttpRequestMessage())
                {
                    if (x_ads_user_id != null)
                        request_.Headers.TryAddWithoutValidation("x-ads-user-id", ConvertToString(x_ads_user_id, global::System.Globalization.CultureInfo.InvariantCulture));

                    if (x_ads_service_id != null)
                        request_.Headers.TryAddWithoutValidation("x-ads-service-id", ConvertToString(x_ads_service_id, global::System.Globalization.CultureInfo.InvariantCulture));

                    if (region != null)
                        request_.Headers.TryAddWithoutValidation("region", ConvertToString(region, global::System.Globalization.CultureInfo.InvariantCulture));

                    request_.Method = new global::System.Net.Http.HttpMethod("GET");
                    request_.Headers.Accept.Add(global::System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));

                    var urlBuilder_ = new global::System.Text.StringBuilder();
                    urlBuilder_.Append("alpha/v2/hubs/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(hubId, global::System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append("/groups/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(groupId, global::System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append("/batchJobs/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(jobId, global::System.Globalization.CultureInfo.InvariantCulture)));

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
                        if (status_ == 200)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.BatchJobStatusV2Response>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            return new global::Autodesk.AecDataService.Generated.Entities.SwaggerResponse<global::Autodesk.AecDataService.Generated.Entities.BatchJobStatusV2Response>(status_, headers_, objectResponse_.Object);
                        }
                        else
                        if (status_ == 400)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The requested action had invalid request body", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 401)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The supplied Authorization header was not valid or the supplied token scope was not acceptable. Verify Authentication and try again.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 403)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The supplied Authorization header was not valid or the supplied token scope was not acceptable. Verify Authentication and try again.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 404)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The requested resource was not found.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 500)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("This error can have different causes but often indicates a syntax error in the json structure of the request body but could have other unforeseen causes.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        {
                            var responseText_ = response_.Content == null ? null : await ReadAsStringAsync(response_.Content, cancellationToken).ConfigureAwait(false);
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseText_, headers_, null);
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
        /// Cancel a V2 AEC Batch Job (synchronous)
        /// </summary>
        /// <returns>The batch job can be or has already been cancelled.</returns>
        /// <exception cref="AecDataServiceException"> A server side error occurred.</exception>
        public virtual async global::System.Threading.Tasks.Task<global::Autodesk.AecDataService.Generated.Entities.SwaggerResponse<global::Autodesk.AecDataService.Generated.Entities.BatchJobCancellationResponse>> CancelJobV2Async(string hubId, string groupId, global::System.Guid jobId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, global::System.Threading.CancellationToken cancellationToken = default)
        {
            if (hubId == null)
                throw new global::System.ArgumentNullException("hubId");

            if (groupId == null)
                throw new global::System.ArgumentNullException("groupId");

            var client_ = _httpClient;
            var disposeClient_ = false;
            try
            {
                using (var request_ = new global::System.Net.Http.HttpRequestMessage())
                {
                    if (x_ads_user_id != null)
                        request_.Headers.TryAddWithoutValidation("x-ads-user-id", ConvertToString(x_ads_user_id, global::System.Globalization.CultureInfo.InvariantCulture));

                    if (x_ads_service_id != null)
                        request_.Headers.TryAddWithoutValidation("x-ads-service-id", ConvertToString(x_ads_service_id, global::System.Globalization.CultureInfo.InvariantCulture));

                    if (region != null)
                        request_.Headers.TryAddWithoutValidation("region", ConvertToString(region, global::System.Globalization.CultureInfo.InvariantCulture));

                    var content_ = new global::System.Net.Http.StringContent(string.Empty,global::System.Text.Encoding.UTF8, "application/json");
                    request_.Content = content_;
                    request_.Method = new global::System.Net.Http.HttpMethod("POST");
                    request_.Headers.Accept.Add(global::System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));

                    var urlBuilder_ = new global::System.Text.StringBuilder();
                    urlBuilder_.Append("alpha/v2/hubs/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(hubId, global::System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append("/groups/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(groupId, global::System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append("/batchJobs/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(jobId, global::System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append(":cancel");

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
                        if (status_ == 200)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.BatchJobCancellationResponse>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            return new global::Autodesk.AecDataService.Generated.Entities.SwaggerResponse<global::Autodesk.AecDataService.Generated.Entities.BatchJobCancellationResponse>(status_, headers_, objectResponse_.Object);
                        }
                        else
                        if (status_ == 400)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The requested action had invalid request body", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 401)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The supplied Authorization header was not valid or the supplied token scope was not acceptable. Verify Authentication and try again.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 403)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The supplied Authorization header was not valid or the supplied token scope was not acceptable. Verify Authentication and try again.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 404)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The requested resource was not found.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 500)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("This error can have different causes but often indicates a syntax error in the json structure of the request body but could have other unforeseen causes.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        {
                            var responseText_ = response_.Content == null ? null : await ReadAsStringAsync(response_.Content, cancellationToken).ConfigureAwait(false);
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseText_, headers_, null);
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
        /// Create V3 AEC Batch Job
        /// </summary>
        /// <returns>Returns the created batch job</returns>
        /// <exception cref="AecDataServiceException"> A server side error occurred.</exception>
        public virtual async global::System.Threading.Tasks.Task<global::Autodesk.AecDataService.Generated.Entities.SwaggerResponse<global::Autodesk.AecDataService.Generated.Entities.BatchJobResponse>> CreateJobV3Async(string hubId, string groupId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, global::System.Guid? x_request_id = default, global::Autodesk.AecDataService.Generated.Entities.CreateRestAsyncJobRequestBody body = null, global::System.Threading.CancellationToken cancellationToken = default)
        {
            if (hubId == null)
                throw new global::System.ArgumentNullException("hubId");

            if (groupId == null)
                throw new global::System.ArgumentNullException("groupId");

            var client_ = _httpClient;
            var disposeClient_ = false;
            try
            {
                using (var request_ = new global::System.Net.Http.HttpRequestMessage())
                {
                    if (x_ads_user_id != null)
                        request_.Headers.TryAddWithoutValidation("x-ads-user-id", ConvertToString(x_ads_user_id, global::System.Globalization.CultureInfo.InvariantCulture));

                    if (x_ads_service_id != null)
                        request_.Headers.TryAddWithoutValidation("x-ads-service-id", ConvertToString(x_ads_service_id, global::System.Globalization.CultureInfo.InvariantCulture));

                    if (region != null)
                        request_.Headers.TryAddWithoutValidation("region", ConvertToString(region, global::System.Globalization.CultureInfo.InvariantCulture));

                    if (x_request_id != null)
                        request_.Headers.TryAddWithoutValidation("x-request-id", ConvertToString(x_request_id, global::System.Globalization.CultureInfo.InvariantCulture));

                    var json_ = global::Newtonsoft.Json.JsonConvert.SerializeObject(body, JsonSerializerSettings);
                    var content_ = new global::System.Net.Http.StringContent(json_);
                    content_.Headers.ContentType = global::System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");
                    request_.Content = content_;
                    request_.Method = new global::System.Net.Http.HttpMethod("POST");
                    request_.Headers.Accept.Add(global::System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));

                    var urlBuilder_ = new global::System.Text.StringBuilder();
                    urlBuilder_.Append("beta/v3/hubs/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(hubId, global::System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append("/groups/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(groupId, global::System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append("/batchJobs");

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
                        if (status_ == 201)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.BatchJobResponse>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            return new global::Autodesk.AecDataService.Generated.Entities.SwaggerResponse<global::Autodesk.AecDataService.Generated.Entities.BatchJobResponse>(status_, headers_, objectResponse_.Object);
                        }
                        else
                        if (status_ == 400)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The requested action had invalid request body", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 401)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The supplied Authorization header was not valid or the supplied token scope was not acceptable. Verify Authentication and try again.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 403)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The supplied Authorization header was not valid or the supplied token scope was not acceptable. Verify Authentication and try again.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 404)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The requested resource was not found.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 500)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("This error can have different causes but often indicates a syntax error in the json structure of the request body but could have other unforeseen causes.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        {
                            var responseText_ = response_.Content == null ? null : await ReadAsStringAsync(response_.Content, cancellationToken).ConfigureAwait(false);
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseText_, headers_, null);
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
        /// Create a V3 AEC Batch Job Chunk Message
        /// </summary>
        /// <returns>The message was accepted for processing.</returns>
        /// <exception cref="AecDataServiceException"> A server side error occurred.</exception>
        public virtual async global::System.Threading.Tasks.Task<global::Autodesk.AecDataService.Generated.Entities.SwaggerResponse<global::Autodesk.AecDataService.Generated.Entities.AddChunkMessageResponse>> AddChunkV3Async(string hubId, string groupId, global::System.Guid jobId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, global::System.Guid? x_request_id = default, global::Autodesk.AecDataService.Generated.Entities.AddChunkRequestBodyV3 body = null, global::System.Threading.CancellationToken cancellationToken = default)
        {
            if (hubId == null)
                throw new global::System.ArgumentNullException("hubId");

            if (groupId == null)
                throw new global::System.ArgumentNullException("groupId");

            var client_ = _httpClient;
            var disposeClient_ = false;
            try
            {
                using (var request_ = new global::System.Net.Http.HttpRequestMessage())
                {
                    if (x_ads_user_id != null)
                        request_.Headers.TryAddWithoutValidation("x-ads-user-id", ConvertToString(x_ads_user_id, global::System.Globalization.CultureInfo.InvariantCulture));

                    if (x_ads_service_id != null)
                        request_.Headers.TryAddWithoutValidation("x-ads-service-id", ConvertToString(x_ads_service_id, global::System.Globalization.CultureInfo.InvariantCulture));

                    if (region != null)
                        request_.Headers.TryAddWithoutValidation("region", ConvertToString(region, global::System.Globalization.CultureInfo.InvariantCulture));

                    if (x_request_id != null)
                        request_.Headers.TryAddWithoutValidation("x-request-id", ConvertToString(x_request_id, global::System.Globalization.CultureInfo.InvariantCulture));

                    var json_ = global::Newtonsoft.Json.JsonConvert.SerializeObject(body, JsonSerializerSettings);
                    var content_ = new global::System.Net.Http.StringContent(json_);
                    content_.Headers.ContentType = global::System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");
                    request_.Content = content_;
                    request_.Method = new global::System.Net.Http.HttpMethod("POST");
                    request_.Headers.Accept.Add(global::System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));

                    var urlBuilder_ = new global::System.Text.StringBuilder();
                    urlBuilder_.Append("beta/v3/hubs/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(hubId, global::System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append("/groups/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(groupId, global::System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append("/batchJobs/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(jobId, global::System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append("/chunks");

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
                        if (status_ == 202)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.AddChunkMessageResponse>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            return new global::Autodesk.AecDataService.Generated.Entities.SwaggerResponse<global::Autodesk.AecDataService.Generated.Entities.AddChunkMessageResponse>(status_, headers_, objectResponse_.Object);
                        }
                        else
                        if (status_ == 400)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The requested action had invalid request body", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 401)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The supplied Authorization header was not valid or the supplied token scope was not acceptable. Verify Authentication and try again.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 403)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The supplied Authorization header was not valid or the supplied token scope was not acceptable. Verify Authentication and try again.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 404)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The requested resource was not found.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 500)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("This error can have different causes but often indicates a syntax error in the json structure of the request body but could have other unforeseen causes.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        {
                            var responseText_ = response_.Content == null ? null : await ReadAsStringAsync(response_.Content, cancellationToken).ConfigureAwait(false);
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseText_, headers_, null);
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
        /// Close a V3 AEC Batch Job
        /// </summary>
        /// <returns>The batch job is ok to be closed.</returns>
        /// <exception cref="AecDataServiceException"> A server side error occurred.</exception>
        public virtual async global::System.Threading.Tasks.Task<global::Autodesk.AecDataService.Generated.Entities.SwaggerResponse<global::Autodesk.AecDataService.Generated.Entities.BatchJobResponse>> CloseJobV3Async(string hubId, string groupId, global::System.Guid jobId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, global::System.Guid? x_request_id = default, global::Autodesk.AecDataService.Generated.Entities.CloseJobRequestBody body = null, global::System.Threading.CancellationToken cancellationToken = default)
        {
            if (hubId == null)
                throw new global::System.ArgumentNullException("hubId");

            if (groupId == null)
                throw new global::System.ArgumentNullException("groupId");

            var client_ = _httpClient;
            var disposeClient_ = false;
            try
            {
                using (var request_ = new global::System.Net.Http.HttpRequestMessage())
                {
                    if (x_ads_user_id != null)
                        request_.Headers.TryAddWithoutValidation("x-ads-user-id", ConvertToString(x_ads_user_id, global::System.Globalization.CultureInfo.InvariantCulture));

                    if (x_ads_service_id != null)
                        request_.Headers.TryAddWithoutValidation("x-ads-service-id", ConvertToString(x_ads_service_id, global::System.Globalization.CultureInfo.InvariantCulture));

                    if (region != null)
                        request_.Headers.TryAddWithoutValidation("region", ConvertToString(region, global::System.Globalization.CultureInfo.InvariantCulture));

                    if (x_request_id != null)
                        request_.Headers.TryAddWithoutValidation("x-request-id", ConvertToString(x_request_id, global::System.Globalization.CultureInfo.InvariantCulture));

                    var json_ = global::Newtonsoft.Json.JsonConvert.SerializeObject(body, JsonSerializerSettings);
                    var content_ = new global::System.Net.Http.StringContent(json_);
                    content_.Headers.ContentType = global::System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");
                    request_.Content = content_;
                    request_.Method = new global::System.Net.Http.HttpMethod("POST");
                    request_.Headers.Accept.Add(global::System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));

                    var urlBuilder_ = new global::System.Text.StringBuilder();
                    urlBuilder_.Append("beta/v3/hubs/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(hubId, global::System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append("/groups/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(groupId, global::System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append("/batchJobs/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(jobId, global::System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append(":close");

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
                        if (status_ == 202)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.BatchJobResponse>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            return new global::Autodesk.AecDataService.Generated.Entities.SwaggerResponse<global::Autodesk.AecDataService.Generated.Entities.BatchJobResponse>(status_, headers_, objectResponse_.Object);
                        }
                        else
                        if (status_ == 400)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The requested action had invalid request body", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 401)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The supplied Authorization header was not valid or the supplied token scope was not acceptable. Verify Authentication and try again.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 403)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The supplied Authorization header was not valid or the supplied token scope was not acceptable. Verify Authentication and try again.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 404)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The requested resource was not found.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 500)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("This error can have different causes but often indicates a syntax error in the json structure of the request body but could have other unforeseen causes.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        {
                            var responseText_ = response_.Content == null ? null : await ReadAsStringAsync(response_.Content, cancellationToken).ConfigureAwait(false);
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseText_, headers_, null);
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
        /// Returns the status of a V3 AEC Batch Job
        /// </summary>
        /// <returns>The batch job with its details</returns>
        /// <exception cref="AecDataServiceException"> A server side error occurred.</exception>
        public virtual async global::System.Threading.Tasks.Task<global::Autodesk.AecDataService.Generated.Entities.SwaggerResponse<global::Autodesk.AecDataService.Generated.Entities.BatchJobResponse>> GetJobV3Async(string hubId, string groupId, global::System.Guid jobId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, global::System.Guid? x_request_id = default, global::System.Threading.CancellationToken cancellationToken = default)
        {
            if (hubId == null)
                throw new global::System.ArgumentNullException("hubId");

            if (groupId == null)
                throw new global::System.ArgumentNullException("groupId");

            var client_ = _httpClient;
            var disposeClient_ = false;
            try
            {
                using (var request_ = new global::System.Net.Http.HttpRequestMessage())
                {
                    if (x_ads_user_id != null)
                        request_.Headers.TryAddWithoutValidation("x-ads-user-id", ConvertToString(x_ads_user_id, global::System.Globalization.CultureInfo.InvariantCulture));

                    if (x_ads_service_id != null)
                        request_.Headers.TryAddWithoutValidation("x-ads-service-id", ConvertToString(x_ads_service_id, global::System.Globalization.CultureInfo.InvariantCulture));

                    if (region != null)
                        request_.Headers.TryAddWithoutValidation("region", ConvertToString(region, global::System.Globalization.CultureInfo.InvariantCulture));

                    if (x_request_id != null)
                        request_.Headers.TryAddWithoutValidation("x-request-id", ConvertToString(x_request_id, global::System.Globalization.CultureInfo.InvariantCulture));

                    request_.Method = new global::System.Net.Http.HttpMethod("GET");
                    request_.Headers.Accept.Add(global::System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));

                    var urlBuilder_ = new global::System.Text.StringBuilder();
                    urlBuilder_.Append("beta/v3/hubs/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(hubId, global::System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append("/groups/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(groupId, global::System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append("/batchJobs/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(jobId, global::System.Globalization.CultureInfo.InvariantCulture)));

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
                        if (status_ == 200)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.BatchJobResponse>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            return new global::Autodesk.AecDataService.Generated.Entities.SwaggerResponse<global::Autodesk.AecDataService.Generated.Entities.BatchJobResponse>(status_, headers_, objectResponse_.Object);
                        }
                        else
                        if (status_ == 400)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The requested action had invalid request body", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 401)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The supplied Authorization header was not valid or the supplied token scope was not acceptable. Verify Authentication and try again.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 403)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The supplied Authorization header was not valid or the supplied token scope was not acceptable. Verify Authentication and try again.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 404)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The requested resource was not found.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 500)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("This error can have different causes but often indicates a syntax error in the json structure of the request body but could have other unforeseen causes.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        {
                            var responseText_ = response_.Content == null ? null : await ReadAsStringAsync(response_.Content, cancellationToken).ConfigureAwait(false);
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseText_, headers_, null);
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
        /// Cancel a V3 AEC Batch Job
        /// </summary>
        /// <returns>The batch job can be or has already been cancelled.</returns>
        /// <exception cref="AecDataServiceException"> A server side error occurred.</exception>
        public virtual async global::System.Threading.Tasks.Task<global::Autodesk.AecDataService.Generated.Entities.SwaggerResponse<global::Autodesk.AecDataService.Generated.Entities.BatchJobResponse>> CancelJobV3Async(string hubId, string groupId, global::System.Guid jobId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, global::System.Guid? x_request_id = default, global::System.Threading.CancellationToken cancellationToken = default)
        {
            if (hubId == null)
                throw new global::System.ArgumentNullException("hubId");

            if (groupId == null)
                throw new global::System.ArgumentNullException("groupId");

            var client_ = _httpClient;
            var disposeClient_ = false;
            try
            {
                using (var request_ = new global::System.Net.Http.HttpRequestMessage())
                {
                    if (x_ads_user_id != null)
                        request_.Headers.TryAddWithoutValidation("x-ads-user-id", ConvertToString(x_ads_user_id, global::System.Globalization.CultureInfo.InvariantCulture));

                    if (x_ads_service_id != null)
                        request_.Headers.TryAddWithoutValidation("x-ads-service-id", ConvertToString(x_ads_service_id, global::System.Globalization.CultureInfo.InvariantCulture));

                    if (region != null)
                        request_.Headers.TryAddWithoutValidation("region", ConvertToString(region, global::System.Globalization.CultureInfo.InvariantCulture));

                    if (x_request_id != null)
                        request_.Headers.TryAddWithoutValidation("x-request-id", ConvertToString(x_request_id, global::System.Globalization.CultureInfo.InvariantCulture));

                    var content_ = new global::System.Net.Http.StringContent(string.Empty,global::System.Text.Encoding.UTF8, "application/json");
                    request_.Content = content_;
                    request_.Method = new global::System.Net.Http.HttpMethod("POST");
                    request_.Headers.Accept.Add(global::System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));

                    var urlBuilder_ = new global::System.Text.StringBuilder();
                    urlBuilder_.Append("beta/v3/hubs/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(hubId, global::System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append("/groups/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(groupId, global::System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append("/batchJobs/");
                    urlBuilder_.Append(global::System.Uri.EscapeDataString(ConvertToString(jobId, global::System.Globalization.CultureInfo.InvariantCulture)));
                    urlBuilder_.Append(":cancel");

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
                        if (status_ == 200)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.BatchJobResponse>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            return new global::Autodesk.AecDataService.Generated.Entities.SwaggerResponse<global::Autodesk.AecDataService.Generated.Entities.BatchJobResponse>(status_, headers_, objectResponse_.Object);
                        }
                        else
                        if (status_ == 400)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The requested action had invalid request body", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 401)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The supplied Authorization header was not valid or the supplied token scope was not acceptable. Verify Authentication and try again.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 403)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The supplied Authorization header was not valid or the supplied token scope was not acceptable. Verify Authentication and try again.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 404)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("The requested resource was not found.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 500)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException<global::Autodesk.AecDataService.Generated.Entities.ErrorResponseSchema>("This error can have different causes but often indicates a syntax error in the json structure of the request body but could have other unforeseen causes.", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        {
                            var responseText_ = response_.Content == null ? null : await ReadAsStringAsync(response_.Content, cancellationToken).ConfigureAwait(false);
                            throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseText_, headers_, null);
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

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static global::System.Threading.Tasks.Task<string> ReadAsStringAsync(global::System.Net.Http.HttpContent content, global::System.Threading.CancellationToken cancellationToken)
        {
#if NET5_0_OR_GREATER
            return content.ReadAsStringAsync(cancellationToken);
#else
            return content.ReadAsStringAsync();
#endif
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static global::System.Threading.Tasks.Task<global::System.IO.Stream> ReadAsStreamAsync(global::System.Net.Http.HttpContent content, global::System.Threading.CancellationToken cancellationToken)
        {
#if NET5_0_OR_GREATER
            return content.ReadAsStreamAsync(cancellationToken);
#else
            return content.ReadAsStreamAsync();
#endif
        }

        public bool ReadResponseAsString { get; set; }

        protected struct ObjectResponseResult<T>
        {
            public ObjectResponseResult(T responseObject, string responseText)
            {
                this.Object = responseObject;
                this.Text = responseText;
            }

            public T Object { get; }

            public string Text { get; }
        }

        protected virtual async global::System.Threading.Tasks.Task<ObjectResponseResult<T>> ReadObjectResponseAsync<T>(global::System.Net.Http.HttpResponseMessage response, global::System.Collections.Generic.IReadOnlyDictionary<string, global::System.Collections.Generic.IEnumerable<string>> headers, global::System.Threading.CancellationToken cancellationToken)
        {
            if (response == null || response.Content == null)
            {
                return new ObjectResponseResult<T>(default(T), string.Empty);
            }

            if (ReadResponseAsString)
            {
                var responseText = await ReadAsStringAsync(response.Content, cancellationToken).ConfigureAwait(false);
                try
                {
                    var typedBody = global::Newtonsoft.Json.JsonConvert.DeserializeObject<T>(responseText, JsonSerializerSettings);
                    return new ObjectResponseResult<T>(typedBody, responseText);
                }
                catch (global::Newtonsoft.Json.JsonException exception)
                {
                    var message = "Could not deserialize the response body string as " + typeof(T).FullName + ".";
                    throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException(message, (int)response.StatusCode, responseText, headers, exception);
                }
            }
            else
            {
                try
                {
                    using (var responseStream = await ReadAsStreamAsync(response.Content, cancellationToken).ConfigureAwait(false))
                    using (var streamReader = new global::System.IO.StreamReader(responseStream))
                    using (var jsonTextReader = new global::Newtonsoft.Json.JsonTextReader(streamReader))
                    {
                        var serializer = global::Newtonsoft.Json.JsonSerializer.Create(JsonSerializerSettings);
                        var typedBody = serializer.Deserialize<T>(jsonTextReader);
                        return new ObjectResponseResult<T>(typedBody, string.Empty);
                    }
                }
                catch (global::Newtonsoft.Json.JsonException exception)
                {
                    var message = "Could not deserialize the response body stream as " + typeof(T).FullName + ".";
                    throw new global::Autodesk.AecDataService.Generated.Entities.AecDataServiceException(message, (int)response.StatusCode, string.Empty, headers, exception);
                }
            }
        }

        private string ConvertToString(object value, global::System.Globalization.CultureInfo cultureInfo)
        {
            if (value == null)
            {
                return "";
            }

            if (value is global::System.Enum)
            {
                var name = global::System.Enum.GetName(value.GetType(), value);
                if (name != null)
                {
                    var field = global::System.Reflection.IntrospectionExtensions.GetTypeInfo(value.GetType()).GetDeclaredField(name);
                    if (field != null)
                    {
                        var attribute = global::System.Reflection.CustomAttributeExtensions.GetCustomAttribute(field, typeof(global::System.Runtime.Serialization.EnumMemberAttribute))
                            as global::System.Runtime.Serialization.EnumMemberAttribute;
                        if (attribute != null)
                        {
                            return attribute.Value != null ? attribute.Value : name;
                        }
                    }

                    var converted = global::System.Convert.ToString(global::System.Convert.ChangeType(value, global::System.Enum.GetUnderlyingType(value.GetType()), cultureInfo));
                    return converted == null ? string.Empty : converted;
                }
            }
            else if (value is bool)
            {
                return global::System.Convert.ToString((bool)value, cultureInfo).ToLowerInvariant();
            }
            else if (value is byte[])
            {
                return global::System.Convert.ToBase64String((byte[]) value);
            }
            else if (value is string[])
            {
                return string.Join(",", (string[])value);
            }
            else if (value.GetType().IsArray)
            {
                var valueArray = (global::System.Array) value;
                var valueTextArray = new string[valueArray.Length];
                for (var i = 0; i < valueArray.Length; i++)
                {
                    valueTextArray[i] = ConvertToString(valueArray.GetValue(i), cultureInfo);
                }
                return string.Join(",", valueTextArray);
            }

            var result = global::System.Convert.ToString(value, cultureInfo);
            return result == null ? "" : result;
        }
    }
}
