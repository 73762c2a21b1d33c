#pragma warning disable // Disable all warnings

namespace Autodesk.AecDataService.Generated.Entities
{
	using System = global::System;

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "14.6.3.0 (NJsonSchema v11.5.2.0 (Newtonsoft.Json v13.0.0.0))")]
    public interface IBinaryElementsClient
    {
        /// <summary>
        ///  To start a multi-part binary element upload. Response includes the upload URLs and the required headers.
        /// </summary>
        /// <param name="hubId">The hubId or projectId</param>
        /// <param name="groupId">The groupId or contextId</param>
        /// <param name="x_ads_user_id">An Optional header that helps to emulate requester context</param>
        /// <param name="x_ads_service_id">An Optional header that helps to emulate requester application context</param>
        /// <returns>The binary upload was successfully initiated. Complete upload using the upload urls at least 24 hours before the expiration date in order capture the binary.</returns>
        public System.Threading.Tasks.Task<SwaggerResponse<BinaryUploadInitiationResponse>> BinaryElementInitiateV3Async(string hubId, string groupId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, System.Nullable<System.Guid> x_request_id = default, BinaryElementsInitiate body = null, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        ///  To add parts to an existing binary element upload. Response includes the new upload URLs and the required headers.
        /// </summary>
        /// <param name="hubId">The hubId or projectId</param>
        /// <param name="groupId">The groupId or contextId</param>
        /// <param name="x_ads_user_id">An Optional header that helps to emulate requester context</param>
        /// <param name="x_ads_service_id">An Optional header that helps to emulate requester application context</param>
        /// <returns>The upload urls for all parts were successfully generated. Complete upload using the upload urls at least 24 hours before the expiration date in order capture the binary.</returns>
        public System.Threading.Tasks.Task<SwaggerResponse<BinaryUploadPartsResponse>> BinaryElementAddPartsV3Async(string hubId, string groupId, BinaryElementsAddParts body, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, System.Nullable<System.Guid> x_request_id = default, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        ///  To complete the upload of a binary or of one part of a multi-part binary element upload. Response includes the "uploadStatus" property with "COMPLETED" to indicate success.
        /// </summary>
        /// <param name="hubId">The hubId or projectId</param>
        /// <param name="groupId">The groupId or contextId</param>
        /// <param name="x_ads_user_id">An Optional header that helps to emulate requester context</param>
        /// <param name="x_ads_service_id">An Optional header that helps to emulate requester application context</param>
        /// <returns>The binary upload completion status was successfully extracted. Check the property "uploadStatus" to identify if the upload is complete.</returns>
        public System.Threading.Tasks.Task<SwaggerResponse<BinaryUploadCompletionResponse>> BinaryElementCompleteV3Async(string hubId, string groupId, BinaryElementsComplete body, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, System.Nullable<System.Guid> x_request_id = default, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        ///  Gets a Binary Element object
        /// </summary>
        /// <param name="hubId">The hubId or projectId</param>
        /// <param name="groupId">The groupId or contextId</param>
        /// <param name="binaryElementId">The root binary element ID, display ID, or URN</param>
        /// <param name="x_ads_user_id">An Optional header that helps to emulate requester context</param>
        /// <param name="x_ads_service_id">An Optional header that helps to emulate requester application context</param>
        public System.Threading.Tasks.Task<SwaggerResponse<GetBinaryElementResponse>> GetBinaryElementV3Async(string hubId, string groupId, System.Guid binaryElementId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, System.Nullable<System.Guid> x_request_id = default, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        ///  A download link will be returned for a specific binary element, specified by binaryElementId. DOCSTREAM binary element type is not supported for this endpoint.
        /// </summary>
        /// <param name="hubId">The hubId or projectId</param>
        /// <param name="groupId">The groupId or contextId</param>
        /// <param name="binaryElementId">The root binary element ID, display ID, or URN</param>
        /// <param name="x_ads_user_id">An Optional header that helps to emulate requester context</param>
        /// <param name="x_ads_service_id">An Optional header that helps to emulate requester application context</param>
        public System.Threading.Tasks.Task<SwaggerResponse<GetBinaryElementDownloadResponse>> GetBinaryElementDownloadV3Async(string hubId, string groupId, System.Guid binaryElementId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, System.Nullable<System.Guid> x_request_id = default, System.Threading.CancellationToken cancellationToken = default);
    }
}

#pragma warning restore  // Enable all warnings
