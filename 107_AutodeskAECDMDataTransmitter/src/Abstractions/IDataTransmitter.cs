namespace Autodesk.AECDM.DataTransmitter.Abstractions
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Interface to call AECDS Cloud API service
    /// </summary>
    public interface IDataTransmitter
    {
        /// <summary>
        /// Create Group
        /// </summary>
        /// <param name="hubId">Account's ID</param>
        /// <param name="projectId">Project's ID</param>
        /// <param name="groupId">Group's ID</param>
        /// <param name="lineageUrn">Lineage's url</param>
        /// <param name="identifier">Additional aecds service identifiers</param>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <returns>The APIResponse that contains the group id</returns>
        Task<CreateGroupResponse> CreateGroupAsync(
            string hubId,
            string projectId,
            string groupId,
            string lineageUrn,
            AECDSRequestIdentifier identifier,
            CancellationToken cancellationToken);

        /// <summary>
        /// Create Group with local parameter definitions
        /// </summary>
        /// <param name="hubId">Account's ID</param>
        /// <param name="projectId">Project's ID</param>
        /// <param name="groupId">Group's ID</param>
        /// <param name="lineageUrn">Lineage's url</param>
        /// <param name="identifier">Additional aecds service identifiers</param>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <returns>The APIResponse that contains the group id</returns>
        [Obsolete("Do NOT use. Only remains to support de-dup rollout. TO BE REMOVED upon rollout")]
        Task<CreateGroupV2Response> CreateGroupV2Async(
            string hubId,
            string projectId,
            string groupId,
            string lineageUrn,
            AECDSRequestIdentifier identifier,
            CancellationToken cancellationToken);

        /// <summary>
        /// Get Group
        /// </summary>
        /// <param name="hubId">account Id</param>
        /// <param name="groupId">group Id</param>
        /// <param name="identifier">Additional aecds service identifiers</param>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <returns>The APIResponse that contains the group id</returns>
        Task<GetGroupResponse> GetGroupAsync(string hubId, string groupId, AECDSRequestIdentifier identifier, CancellationToken cancellationToken);

        /// <summary>
        /// Get Group with local parameter location
        /// </summary>
        /// <param name="hubId">account Id</param>
        /// <param name="groupId">group Id</param>
        /// <param name="identifier">Additional aecds service identifiers</param>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <returns>The APIResponse that contains the group id</returns>
        [Obsolete("Do NOT use. Only remains to support de-dup rollout. TO BE REMOVED upon rollout")]
        Task<GetGroupV2Response> GetGroupV2Async(string hubId, string groupId, AECDSRequestIdentifier identifier, CancellationToken cancellationToken);

        /// <summary>
        /// Write data
        /// </summary>
        /// <param name="hubId">account Id</param>
        /// <param name="groupId">group Id</param>
        /// <param name="jsonPayload">the data payload with json format</param>
        /// <param name="identifier">Additional aecds service identifiers</param>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <returns>The write status along with the revision id if success.</returns>
        Task<WriteDataResponse> WriteDataAsync(string hubId, string groupId, string jsonPayload, AECDSRequestIdentifier identifier, CancellationToken cancellationToken);

        /// <summary>
        /// Get objects
        /// </summary>
        /// <param name="hubId">account Id</param>
        /// <param name="groupId">group Id</param>
        /// <param name="cursor">Identifier for paginated access to next page of results</param>
        /// <param name="limit">Number of objects to get</param>
        /// <param name="identifier">Additional aecds service identifiers</param>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <returns>The revisions</returns>
        Task<GetRevisionsResponse> GetRevisionsAsync(string hubId, string groupId, string cursor, int limit, AECDSRequestIdentifier identifier, CancellationToken cancellationToken);

        /// <summary>
        /// BatchAPI Create Job
        /// </summary>
        /// <param name="hubId">account Id</param>
        /// <param name="groupId">group Id</param>
        /// <param name="revisionPayload">Optional payload to create a new revision given historical revision or for new revision instruction job type.</param>
        /// <param name="identifier">Additional aecds service identifiers</param>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <returns>The job information</returns>
        Task<CreateJobResponse> BatchAPICreateJobAsync(string hubId, string groupId, string revisionPayload, AECDSRequestIdentifier identifier, CancellationToken cancellationToken);

        /// <summary>
        /// BatchAPI Get Job
        /// </summary>
        /// <param name="hubId">account Id</param>
        /// <param name="groupId">group Id</param>
        /// <param name="jobId">job Id</param>
        /// <param name="identifier">Additional aecds service identifiers</param>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <returns>The job information</returns>
        Task<GetJobResponse> BatchAPIGetJobAsync(string hubId, string groupId, string jobId, AECDSRequestIdentifier identifier, CancellationToken cancellationToken);

        /// <summary>
        /// BatchAPI Add Chunk
        /// </summary>
        /// <remarks>The small chunk can be merged by the server.</remarks>
        /// <param name="hubId">account Id</param>
        /// <param name="groupId">group Id</param>
        /// <param name="jobId">job Id</param>
        /// <param name="body">request body</param>
        /// <param name="identifier">Additional aecds service identifiers</param>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <returns>The add chunk result status</returns>
        Task<AddChunkResponse> BatchAPIAddChunkAsync(string hubId, string groupId, string jobId, string body, AECDSRequestIdentifier identifier, CancellationToken cancellationToken);

        /// <summary>
        /// BatchAPI Close Job
        /// </summary>
        /// <param name="hubId">account Id</param>
        /// <param name="groupId">group Id</param>
        /// <param name="jobId">job Id</param>
        /// <param name="identifier">Additional aecds service identifiers</param>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <returns>The terminating status</returns>
        Task<CloseJobResponse> BatchAPICloseJobAsync(string hubId, string groupId, string jobId, AECDSRequestIdentifier identifier, CancellationToken cancellationToken);

        /// <summary>
        /// BatchAPI cancel Job
        /// </summary>
        /// <param name="hubId">account Id</param>
        /// <param name="groupId">group Id</param>
        /// <param name="jobId">job Id</param>
        /// <param name="identifier">Additional aecds service identifiers</param>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <returns>The terminating status</returns>
        Task<CancelJobResponse> BatchAPICancelJobAsync(string hubId, string groupId, string jobId, AECDSRequestIdentifier identifier, CancellationToken cancellationToken);

        /// <summary>
        /// GetElements
        /// </summary>
        /// <param name="hubId">hubId for AECDS</param>
        /// <param name="groupId">group Id for AECDS</param>
        /// <param name="limit">Query Param, default=100</param>
        /// <param name="cursor">Query Param</param>
        /// <param name="identifier">Additional aecds service identifiers</param>
        /// <param name="cancellationToken"></param>
        /// <returns><see cref="GetPagedElementsResponse"/></returns>
        Task<GetPagedElementsResponse> GetElementsAsync(string hubId, string groupId, int? limit, string? cursor, AECDSRequestIdentifier identifier, CancellationToken cancellationToken);

        /// <summary>
        /// SearchElements
        /// </summary>
        /// <param name="hubId">hubId for AECDS</param>
        /// <param name="groupId">group Id for AECDS</param>
        /// <param name="elementIds">List of elementIds to Search</param>
        /// <param name="identifier">Additional aecds service identifiers</param>
        /// <param name="cancellationToken"></param>
        /// <returns><see cref="SearchElementsReponse"/></returns>
        Task<SearchElementsReponse> SearchElementsAsync(string hubId, string groupId, ICollection<string> elementIds, AECDSRequestIdentifier identifier, CancellationToken cancellationToken);

        /// <summary>
        /// Wait BatchApi Job Done or Timeout.
        /// </summary>
        /// <param name="hubId">hubId for AECDS</param>
        /// <param name="groupId">groupId for AECDS</param>
        /// <param name="jobId">jobId to query</param>
        /// <param name="timeout">timeout duration</param>
        /// <param name="identifier">Additional aecds service identifiers</param>
        /// <returns><see cref="PollJobResponse"/></returns>
        Task<PollJobResponse> WaitJobDoneOrTimeoutAsync(string hubId, string groupId, string jobId, TimeSpan timeout, AECDSRequestIdentifier identifier);

        /// <summary>
        /// Upload binary data to the specified AEC group.
        /// </summary>
        Task<BinaryUploadResult> UploadBinaryDataAsync(
            string hubId,
            string groupId,
            IBlobSource binaryDataStore,
            AECDSRequestIdentifier identifier,
            CancellationToken cancellationToken);
    }
}
