using System;

namespace Autodesk.AECDM.DataTransmitter.Abstractions
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;


    /// <summary>
    /// Interface for transmitting AEC data.
    /// Required parameters will vary from different versions of data.
    /// </summary>
    public interface IDataTransmitter
    {
        /// <summary>
        /// Create a new group with group name and group lineage urn.
        /// </summary>
        /// <param name="hubId">BIM360 hub Id</param>
        /// <param name="projectId">BIM360 project Id</param>
        /// <param name="groupId">Name of group to create</param>
        /// <param name="lineageUrn">Lineage urn of group to create</param>
        /// <param name="identifier">userId, serviceId that sends this request</param>
        /// <param name="cancellationToken"></param>
        /// <returns>Response that contains groupId(urn)</returns>
        Task<CreateGroupResponse> CreateGroupAsync(string hubId, string projectId, string groupId, string lineageUrn, AECDSRequestIdentifier identifier, CancellationToken cancellationToken);

        /// <summary>
        /// Create a new group with group name and group lineage urn.
        /// </summary>
        /// <param name="hubId">BIM360 hub Id</param>
        /// <param name="projectId">BIM360 project Id</param>
        /// <param name="groupId">Name of group to create</param>
        /// <param name="lineageUrn">Lineage urn of group to create</param>
        /// <param name="identifier">userId, serviceId that sends this request</param>
        /// <param name="cancellationToken"></param>
        /// <returns>Response that contains groupId(urn)</returns>
        [Obsolete("Do NOT use. Only remains to support de-dup rollout.")]
        Task<CreateGroupV2Response> CreateGroupV2Async(string hubId, string projectId, string groupId, string lineageUrn, AECDSRequestIdentifier identifier, CancellationToken cancellationToken);

        /// <summary>
        /// Get latest revision in a group.
        /// </summary>
        /// <param name="hubId">BIM360 hub Id</param>
        /// <param name="groupId">Group Id returned from CreateGroupAsync()</param>
        /// <param name="identifier">Sender info</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<GetGroupResponse> GetGroupAsync(string hubId, string groupId, AECDSRequestIdentifier identifier, CancellationToken cancellationToken);

        /// <summary>
        /// Get latest revision in a group.
        /// </summary>
        /// <param name="hubId">BIM360 hub Id</param>
        /// <param name="groupId">Group Id returned from CreateGroupAsync()</param>
        /// <param name="identifier">Sender info</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [Obsolete("Do NOT use. Only remains to support de-dup rollout.")]
        Task<GetGroupV2Response> GetGroupV2Async(string hubId, string groupId, AECDSRequestIdentifier identifier, CancellationToken cancellationToken);


        /// <summary>
        /// Writes a revision of AEC group data to storage.
        /// </summary>
        /// <param name="hubId">BIM360 hub Id. It could be null.</param>
        /// <param name="groupId">AEC group Id, which is returned from CreateGroupAsync()</param>
        /// <param name="jsonPayload">Revision Json Payload, which contains data to write.</param>
        /// <param name="identifier">Sender info</param>
        /// <param name="cancellationToken"></param>
        /// <returns>Response contains RevisionId(Urn) and Success/Failure info</returns>
        Task<WriteDataResponse> WriteDataAsync(string hubId, string groupId, string jsonPayload, AECDSRequestIdentifier identifier, CancellationToken cancellationToken);


        /// <summary>
        /// Lists revisions in a group a page at a time; pass the Cursor from the previous
        /// GetRevisionsResponse to continue, with limit as the page size.
        /// </summary>
        Task<GetRevisionsResponse> GetRevisionsAsync(string hubId, string groupId, string cursor, int limit, AECDSRequestIdentifier identifier, CancellationToken cancellationToken);


        /// <summary>
        /// Create a long-time running job for publishing multiple revisions in one group continuously.
        /// </summary>
        /// <param name="hubId">BIM360 hub Id</param>
        /// <param name="groupId">Group Id returned from CreateGroupAsync()</param>
        /// <param name="revisionPayload">initial revision payload</param>
        /// <param name="identifier">Sender info</param>
        /// <param name="cancellationToken"></param>
        /// <returns>Response that contains jobId</returns>
        Task<CreateJobResponse> BatchAPICreateJobAsync(string hubId, string groupId, string revisionPayload, AECDSRequestIdentifier identifier, CancellationToken cancellationToken);


        /// <summary>
        /// Get job info including status and RevisionId(urn) generated from this job.
        /// </summary>
        /// <param name="hubId">BIM360 hub Id</param>
        /// <param name="groupId">Group Id returned from CreateGroupAsync()</param>
        /// <param name="jobId">Job Id returned from BatchAPICreateJobAsync()</param>
        /// <param name="identifier">Sender info</param>
        /// <param name="cancellationToken"></param>
        /// <returns>Response contains job status info including RevisionId(Urn)</returns>
        Task<GetJobResponse> BatchAPIGetJobAsync(string hubId, string groupId, string jobId, AECDSRequestIdentifier identifier, CancellationToken cancellationToken);


        /// <summary>
        /// Add another chunk of data(revision) to the batch job.
        /// </summary>
        /// <param name="hubId">BIM360 hub Id</param>
        /// <param name="groupId">Group Id returned from CreateGroupAsync()</param>
        /// <param name="jobId">Job Id returned from BatchAPICreateJobAsync()</param>
        /// <param name="body">json Payload of revision to be added</param>
        /// <param name="identifier">Sender info</param>
        /// <param name="cancellationToken"></param>
        /// <returns>Response contains jobId and Success/Failure of adding chunk to the job.</returns>
        Task<AddChunkResponse> BatchAPIAddChunkAsync(string hubId, string groupId, string jobId, string body, AECDSRequestIdentifier identifier, CancellationToken cancellationToken);


        /// <summary>
        /// Close the job to let server start processing the job.
        /// </summary>
        /// <param name="hubId">BIM360 hub Id</param>
        /// <param name="groupId">Group Id returned from CreateGroupAsync()</param>
        /// <param name="jobId">Job Id returned from BatchAPICreateJobAsync()</param>
        /// <param name="identifier">Sender info</param>
        /// <param name="cancellationToken"></param>
        /// <returns>Reponse contains jobId with number of chunks in the job and Success/Failure</returns>
        Task<CloseJobResponse> BatchAPICloseJobAsync(string hubId, string groupId, string jobId, AECDSRequestIdentifier identifier, CancellationToken cancellationToken);


        /// <summary>
        /// Cancel a batch job.
        /// Will return HTTP BadResult(400) if job has finished.
        /// Note: This method doesn't work after job is closed.
        /// </summary>
        /// <param name="hubId">BIM360 hub Id</param>
        /// <param name="groupId">Group Id returned from CreateGroupAsync()</param>
        /// <param name="jobId">Job Id returned from BatchAPICreateJobAsync()</param>
        /// <param name="identifier">Sender info</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<CancelJobResponse> BatchAPICancelJobAsync(string hubId, string groupId, string jobId, AECDSRequestIdentifier identifier, CancellationToken cancellationToken);

        /// <summary>
        /// Get elements on tip of a revision group.
        /// </summary>
        /// <param name="hubId">BIM360 hub Id</param>
        /// <param name="groupId">Group Id returned from CreateGroupAsync()</param>
        /// <param name="limit"></param>
        /// <param name="cursor"></param>
        /// <param name="identifier">Sender info</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<GetPagedElementsResponse> GetElementsAsync(string hubId, string groupId, int? limit, string cursor, AECDSRequestIdentifier identifier, CancellationToken cancellationToken);


        /// <summary>
        /// Gets elements by element IDs on tip of the group.
        /// </summary>
        /// <param name="hubId">BIM360 hub Id</param>
        /// <param name="groupId">Group Id returned from CreateGroupAsync()</param>
        /// <param name="elementIds">Element Ids to extract</param>
        /// <param name="identifier">Sender info</param>
        /// <param name="cancellationToken"></param>
        /// <returns>Response contains serialized data to be deserialized into Element objects.</returns>
        Task<SearchElementsReponse> SearchElementsAsync(string hubId, string groupId, ICollection<string> elementIds, AECDSRequestIdentifier identifier, CancellationToken cancellationToken);


        /// <summary>
        /// Wait until job is complete or reaching timeout
        /// </summary>
        /// <param name="hubId">BIM360 hub Id</param>
        /// <param name="groupId">Group Id returned from CreateGroupAsync()</param>
        /// <param name="jobId">Job Id returned from BatchAPICreateJobAsync()</param>
        /// <param name="timeout">Maximum time to wait for the job to complete</param>
        /// <param name="identifier">Sender info</param>
        /// <returns>Response contains job info, "IsTimeout" is false if job is complete</returns>
        Task<PollJobResponse> WaitJobDoneOrTimeoutAsync(string hubId, string groupId, string jobId, TimeSpan timeout, AECDSRequestIdentifier identifier);

        /// <summary>
        /// Uploads the provided binary data (<see cref="IBlobSource"/>) to the server,
        /// performing all coordination and submission of binary blobs with the server.
        /// </summary>
        /// <param name="hubId">The associated project or hub identifier for the upload.</param>
        /// <param name="groupId">The APS group identifier to which the blobs are associated.</param>
        /// <param name="binaryDataStore">The collection of binary data blobs to be uploaded.</param>
        /// <param name="identifier">Contains request context and user identification information.</param>
        /// <param name="cancellationToken">A token to cancel the upload operation.</param>
        /// <returns>An asynchronous task that returns the result of the binary upload operation.</returns>
        Task<BinaryUploadResult> UploadBinaryDataAsync(
            string hubId,
            string groupId,
            IBlobSource binaryDataStore,
            AECDSRequestIdentifier identifier,
            CancellationToken cancellationToken);
    }
}
