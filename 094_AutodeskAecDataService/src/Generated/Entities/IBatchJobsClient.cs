#pragma warning disable // Disable all warnings

namespace Autodesk.AecDataService.Generated.Entities
{
	using System = global::System;

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "14.6.3.0 (NJsonSchema v11.5.2.0 (Newtonsoft.Json v13.0.0.0))")]
    public interface IBatchJobsClient
    {
        /// <summary>
        ///  You can start the asynchronous Export/Import (basically all REST API calls) Job for AEC Data Model with this endpoint.
        ///  When you call this endpoint, you will give a group id parameter attribute, name, type, and format of the job.
        ///  New jobs can be created whenever you want, but be reminded that there can be only one active batch job per Group ID.
        ///  A 409 status code result will be returned if there is another job of the same type that is still active.<br>
        ///  You can use parameter attributes in the request body to define specific options for you to limit the job as you see fit. 
        ///  For example, you can limit the Level extension to transfer data to only those specific extensions.<br>
        ///  The creation of the job returns an unique identification number - the ID of the job.
        /// </summary>
        /// <param name="hubId">The hub ID</param>
        /// <param name="groupId">Group ID</param>
        /// <param name="x_ads_user_id">An Optional header that helps to emulate requester context</param>
        /// <param name="x_ads_service_id">An Optional header that helps to emulate requester application context</param>
        public System.Threading.Tasks.Task<SwaggerResponse<CreateJobResponse>> CreateJobV2Async(string hubId, string groupId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, System.Nullable<System.Guid> x_request_id = default, CreateRestAsyncJobRequestBody body = null, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        ///  With this endpoint, you can add a chunk of raw data to the existing job. 
        ///  All chunks are limited to be processed every 10 seconds per request to ensure the transfer of data is successful.
        ///  A 403 status code result will be returned if the job is already closed. 
        ///  You need to update the job first and change the status to closed to use this request.
        /// </summary>
        /// <param name="hubId">The hub ID</param>
        /// <param name="groupId">The group ID</param>
        /// <param name="x_ads_user_id">An Optional header that helps to emulate requester context</param>
        /// <param name="x_ads_service_id">An Optional header that helps to emulate requester application context</param>
        /// <returns>The list of chunks added and those that generated errors</returns>
        public System.Threading.Tasks.Task<SwaggerResponse<AddChunkMessageResponse>> AddChunkV2Async(string hubId, string groupId, System.Guid jobId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, System.Nullable<System.Guid> x_request_id = default, BatchJobAddChunkRequestBody body = null, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        ///  Once you are ready to send the job for processing, call this endpoint - 
        ///  the job status must be set to close to start processing and the close job request returns HTTP response 200 - OK.
        ///  If any errors occurred, you will know so which chunks could not be processed.<br>
        ///  Note that the processing will take some time before the final result is sent to your specified callback URL for notification.
        ///  For this reason, you need to use HTTP method PATCH with this endpoint call.
        ///  This is also the place where you need to provide the job check-out parameter as true or false.
        ///  If false, there will be no checkout, if true, there will be a checkout.
        /// </summary>
        /// <param name="hubId">The hub ID</param>
        /// <param name="groupId">The group ID</param>
        /// <param name="x_ads_user_id">An Optional header that helps to emulate requester context</param>
        /// <param name="x_ads_service_id">An Optional header that helps to emulate requester application context</param>
        /// <returns>The status of the job closure</returns>
        public System.Threading.Tasks.Task<SwaggerResponse<BatchJobCloseResponse>> CloseJobV2Async(string hubId, string groupId, System.Guid jobId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, System.Nullable<System.Guid> x_request_id = default, CloseJobRequestBody body = null, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        ///  With this endpoint, the batch job status can be checked by the requester. HTTP response 200 - OK if succesful.
        /// </summary>
        /// <param name="hubId">The hub ID</param>
        /// <param name="groupId">The group ID</param>
        /// <param name="x_ads_user_id">An Optional header that helps to emulate requester context</param>
        /// <param name="x_ads_service_id">An Optional header that helps to emulate requester application context</param>
        /// <returns>The status of the Batch Job</returns>
        public System.Threading.Tasks.Task<SwaggerResponse<BatchJobStatusV2Response>> GetJobV2Async(string hubId, string groupId, System.Guid jobId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        ///  /// <summary>
        /// Experimental endpoint for  cancelling the Batch Job. HTTP response 200 - OK if succesful, otherwise 32 - If the jobId sent is not valid or the job has been already closed
        /// </summary>
        /// <param name="hubId">The hub ID</param>
        /// <param name="groupId">The group ID</param>
        /// <param name="x_ads_user_id">An Optional header that helps to emulate requester context</param>
        /// <param name="x_ads_service_id">An Optional header that helps to emulate requester application context</param>
        /// <returns>The status of the batch job cancellation</returns>
        public System.Threading.Tasks.Task<SwaggerResponse<BatchJobCancellationResponse>> CancelJobV2Async(string hubId, string groupId, System.Guid jobId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        ///  /// <summary>
        /// You can start the asynchronous Export/Import (basically all REST API calls) Job for AEC Data Model with this endpoint.
        /// When you call this endpoint, you will give a group id parameter attribute, name, type, and format of the job.
        /// New jobs can be created whenever you want, but be reminded that there can be only one active batch job per Group ID.
        /// A 409 status code result will be returned if there is another job of the same type that is still active.
        /// You can use parameter attributes in the request body to define specific options for you to limit the job as you see fit.
        /// For example, you can limit the Level extension to transfer data to only those specific extensions.
        /// The creation of the job returns an unique identification number - the ID of the job.
        /// </summary>
        /// <param name="hubId">The hub ID</param>
        /// <param name="groupId">The group ID</param>
        /// <param name="x_ads_user_id">An Optional header that helps to emulate requester context</param>
        /// <param name="x_ads_service_id">An Optional header that helps to emulate requester application context</param>
        /// <param name="x_request_id">Telemetry Request Id</param>
        /// <returns>The details of the job that has been created</returns>
        public System.Threading.Tasks.Task<SwaggerResponse<BatchJobResponse>> CreateJobV3Async(string hubId, string groupId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, System.Nullable<System.Guid> x_request_id = default, CreateRestAsyncJobRequestBody body = null, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        ///  /// <summary>
        /// With this endpoint, you can add a chunk of raw data to the existing job. All chunks of more than 2.5MB are asynchronously processed . A 403 status code result will be returned if the job is already closed. You need to update the job first and change the status to closed to use this request.
        /// </summary>
        /// <param name="hubId">The hub ID</param>
        /// <param name="groupId">The group ID</param>
        /// <param name="x_ads_user_id">An Optional header that helps to emulate requester context</param>
        /// <param name="x_ads_service_id">An Optional header that helps to emulate requester application context</param>
        /// <param name="x_request_id">Telemetry Request Id</param>
        /// <returns>The list of chunks added and those that generated errors</returns>
        public System.Threading.Tasks.Task<SwaggerResponse<AddChunkMessageResponse>> AddChunkV3Async(string hubId, string groupId, System.Guid jobId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, System.Nullable<System.Guid> x_request_id = default, AddChunkRequestBodyV3 body = null, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        ///  /// <summary>
        /// Once you are ready to send the job for processing, call this endpoint to close the job. You could specify whether the job should be checked-out for edit after processing.
        /// The processing will take some time before the final result is sent to your specified callback URL for notification.
        /// </summary>
        /// <param name="hubId">The hub ID</param>
        /// <param name="groupId">The group ID</param>
        /// <param name="x_ads_user_id">An Optional header that helps to emulate requester context</param>
        /// <param name="x_ads_service_id">An Optional header that helps to emulate requester application context</param>
        /// <param name="x_request_id">Telemetry Request Id</param>
        /// <returns>The details of the Job closure</returns>
        public System.Threading.Tasks.Task<SwaggerResponse<BatchJobResponse>> CloseJobV3Async(string hubId, string groupId, System.Guid jobId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, System.Nullable<System.Guid> x_request_id = default, CloseJobRequestBody body = null, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        ///  /// <summary>
        /// With this endpoint, the batch job status can be checked by the requester. HTTP response 200 - OK if succesful.
        /// </summary>
        /// <param name="hubId">The hub ID</param>
        /// <param name="groupId">The group ID</param>
        /// <param name="x_ads_user_id">An Optional header that helps to emulate requester context</param>
        /// <param name="x_ads_service_id">An Optional header that helps to emulate requester application context</param>
        /// <param name="x_request_id">Telemetry Request Id</param>
        /// <returns>The details of the Batch Job</returns>
        public System.Threading.Tasks.Task<SwaggerResponse<BatchJobResponse>> GetJobV3Async(string hubId, string groupId, System.Guid jobId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, System.Nullable<System.Guid> x_request_id = default, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        ///  /// <summary>
        /// Cancel the Batch Job. HTTP response 200 - OK if succesful, otherwise 403 - If the job has been already closed or cancelled.
        /// </summary>
        /// <param name="hubId">The hub ID</param>
        /// <param name="groupId">The group ID</param>
        /// <param name="x_ads_user_id">An Optional header that helps to emulate requester context</param>
        /// <param name="x_ads_service_id">An Optional header that helps to emulate requester application context</param>
        /// <param name="x_request_id">Telemetry Request Id</param>
        /// <returns>The details of the batch job cancellation</returns>
        public System.Threading.Tasks.Task<SwaggerResponse<BatchJobResponse>> CancelJobV3Async(string hubId, string groupId, System.Guid jobId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, System.Nullable<System.Guid> x_request_id = default, System.Threading.CancellationToken cancellationToken = default);
    }
}

#pragma warning restore  // Enable all warnings
