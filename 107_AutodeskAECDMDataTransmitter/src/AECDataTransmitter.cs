/*
 * Sends data to and reads data from a remote data service through generated clients for groups,
 * elements, batch jobs and revisions, resolved once from the service provider. Each public call
 * sends the hub, group and the user, service and region of the request identifier, and turns the
 * outcome into a response object carrying IsSuccess, a RequestId taken from the response headers
 * and, on failure, an Error built from the caught AecDataServiceException. Batch writes go through
 * a job id returned by BatchAPICreateJobAsync, which the add-chunk, close, cancel and get-job
 * calls all take. WaitJobDoneOrTimeoutAsync then polls BatchAPIGetJobAsync until the job reaches a
 * terminal state or the timeout expires. Binary uploads are handed to a BinaryUploader built from
 * the same provider.
 */
namespace Autodesk.AECDM.DataTransmitter
{
    using Autodesk.AecDataService.Generated.Entities;
    using Autodesk.AECDM.DataTransmitter.Abstractions;
    using Microsoft.Extensions.DependencyInjection;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Net.Http.Json;
    using System.Net.Mime;
    using System.Threading;
    using System.Threading.Tasks;
    using PollJobResponse = Abstractions.PollJobResponse;
    using GetRevisionsResponse = Abstractions.GetRevisionsResponse;
    using CreateJobResponse = Abstractions.CreateJobResponse;
    using Pagination = Abstractions.Pagination;

    /// <summary>
    /// This class is used to send data to AECDS Cloud API service.
    /// It wraps the AECDS clients and provides methods to create group, get group, write data, get revisions, 
    /// create job, get job, add chunk, close job, get elements and search elements.
    /// </summary>
    internal class AECDataTransmitter : IDataTransmitter
    {
        /// <summary>
        /// Client for the older group endpoints; only CreateGroupV2Async and GetGroupV2Async read
        /// it.
        /// </summary>
        [Obsolete("Do NOT use. Only remains to support de-dup rollout.")]
        private readonly IV2GroupsClient _aecdsV2GroupsClient;
        /// <summary>
        /// The four V3 clients below are resolved once in the constructor and reused by every call
        /// on this instance.
        /// </summary>
        private readonly IGroupsClient _aecdsGroupsClient;
        private readonly IElementsClient _aecdsElementsClient;
        private readonly IBatchJobsClient _aecdsBatchJobsClient;
        private readonly IRevisionsClient _aecdsRevisionsClient;
        /// <summary>
        /// Pause between status checks in WaitJobDoneOrTimeoutAsync. A job that finishes after 12
        /// seconds is seen at roughly the check near 15 seconds, plus the time each request takes.
        /// </summary>
        private readonly TimeSpan WaitJobCompleteInterval = TimeSpan.FromSeconds(5);

        public int ElementPageSize { get; set; } = 100;
        /// <summary>
        /// Header name compared case-insensitively by GetRequestIdFromHeaders, so "X-Request-ID"
        /// and "x-request-id" both match.
        /// </summary>
        private readonly string RequestIdKey = "x-request-id";

        /// <summary>
        /// Owns the binary upload path used by UploadBinaryDataAsync and receives the same provider
        /// as the clients.
        /// </summary>
        private readonly BinaryUploader _binaryUploader;

        /// <summary>
        /// GetRequiredService throws when a client is not registered, so a missing registration
        /// fails here at construction rather than at the first remote call.
        /// </summary>
        public AECDataTransmitter(IServiceProvider provider)
        {
            _aecdsV2GroupsClient = provider.GetRequiredService<IV2GroupsClient>();
            _aecdsGroupsClient = provider.GetRequiredService<IGroupsClient>();
            _aecdsElementsClient = provider.GetRequiredService<IElementsClient>();
            _aecdsBatchJobsClient = provider.GetRequiredService<IBatchJobsClient>();
            _aecdsRevisionsClient = provider.GetRequiredService<IRevisionsClient>();
            _binaryUploader = new BinaryUploader(provider);
        }

        /// <summary>
        /// Extract request-id from headers
        /// </summary>
        /// <param name="headers">rsponse headers</param>
        /// <returns>request-id</returns>
        private string? GetRequestIdFromHeaders(IReadOnlyDictionary<string, IEnumerable<string>>? headers)
        {
            // A null header map is possible on both successful responses and exceptions; it falls
            // through to return null.
            if (headers != null)
            {
                foreach (var h in headers)
                {
                    // The first header whose name matches wins. For a header "X-Request-Id: abc,
                    // def" split into two values, the result is "abc".
                    if (string.Equals(h.Key, RequestIdKey, StringComparison.OrdinalIgnoreCase))
                    {
                        // FirstOrDefault yields null when the matching header has no values, and
                        // ?. covers a null value list.
                        return h.Value?.FirstOrDefault();
                    }
                }
            }

            // Reached for null headers or when no header name matches; callers store this null in
            // RequestId.
            return null;
        }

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
        public async Task<CreateGroupResponse> CreateGroupAsync(
            string hubId,
            string projectId,
            string groupId,
            string lineageUrn,
            AECDSRequestIdentifier identifier,
            CancellationToken cancellationToken)
        {
            // Validation runs outside the try, so a null identifier, or one with neither UserId
            // nor ServiceId, throws to the caller instead of becoming an Error on the result.
            this.ValidateAECDSRequestIdentifier(identifier);

            // IsSuccess starts false and becomes true only after the remote call returns, so any
            // caught failure leaves it false.
            var result = new CreateGroupResponse { IsSuccess = false };

            try
            {
                // The body is built by interpolating the ids into a JSON template and parsing it
                // into the typed request. projectId and lineageUrn each appear twice: in the
                // repositoryLineage component and in the acc file permission. The ids are inserted
                // without escaping, so one containing a double quote or backslash yields text
                // Json.NET cannot parse. That parse exception is not an AecDataServiceException,
                // so it propagates out of this method.
                var createGroupRequestBody = JsonConvert.DeserializeObject<CreateGroupRequestBodyV3>($@"
{{
  ""groups"": [
    {{
      ""data"": {{
        ""elementGroupId"": ""{groupId}"",
        ""typeId"": ""autodesk.aec:elementGroup-1.0.0"",
        ""components"": {{
          ""apsJson"": {{
            ""$APS.JSON"": ""1.0.0"",
            ""$typeid"": ""map<>"",
            ""$value"": {{
              ""repositoryLineage"": {{
                ""$typeid"": ""autodesk.aec:component.repositoryLineage-1.0.0"",
                ""$value"": {{
                  ""project"": {{
                    ""id"": ""{projectId}""
                  }},
                  ""lineage"": {{
                    ""id"": ""{lineageUrn}""
                  }}
                }}
              }}
            }}
          }}
        }}
      }},
      ""permissions"": {{
        ""acc"": {{
          ""type"": ""file"",
          ""projectId"": ""{projectId}"",
          ""urn"": ""{lineageUrn}""
        }}
      }}
    }}
  ]
}}
");
                // The request is sent with the user, service and region taken from the identifier.
                // If this call throws, none of the success fields below are set.
                var response = await _aecdsGroupsClient.CreateGroupV3Async(hubId, identifier.UserId, identifier.ServiceId, identifier.Region, default, createGroupRequestBody, cancellationToken);
                // Reaching this line means the client returned without throwing, which this class
                // treats as success regardless of the response body.
                result.IsSuccess = true;
                result.RequestId = GetRequestIdFromHeaders(response.Headers);
                // Only the first returned group is read, matching the single group placed in the
                // request body. Its element group id is converted to a string.
                result.GroupId = response?.Result?.Result?.Groups?.First()?.Data?.ElementGroupId.ToString();
                // The revision created by the group creation is returned, so callers can chain
                // later writes to it.
                result.RevisionId = response?.Result?.Result?.Revision?.Id;
            }
            catch (AecDataServiceException ex)
            {
                // Status code, raw body and message come straight from the exception, so callers
                // can tell service failures apart by StatusCode.
                result.IsSuccess = false;
                result.Error = new APIResponseError
                {
                    StatusCode = ex.StatusCode,
                    RawResponse = ex.Response,
                    Message = ex.Message
                };
                // The request id is still recovered on failure from the exception's headers, so a
                // failed call can be traced on the service side.
                result.RequestId = GetRequestIdFromHeaders(ex.Headers);
            }

            // Failures caught above still return normally; callers must check IsSuccess rather
            // than rely on exceptions.
            return result;
        }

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
        [Obsolete("Do NOT use. Only remains to support de-dup rollout.")]
        public async Task<CreateGroupV2Response> CreateGroupV2Async(
            string hubId,
            string projectId,
            string groupId,
            string lineageUrn,
            AECDSRequestIdentifier identifier,
            CancellationToken cancellationToken)
        {
            // Same validation as CreateGroupAsync, thrown before any request is built.
            this.ValidateAECDSRequestIdentifier(identifier);

            var result = new CreateGroupV2Response { IsSuccess = false };

            try
            {
                // The template matches CreateGroupAsync except for an empty attributes object and
                // createLocalParamDefs set to true. That flag is what makes the response carry the
                // local parameter location read below.
                var createGroupRequestBody = JsonConvert.DeserializeObject<CreateGroupRequestBodyV2>($@"
{{
  ""groups"": [
    {{
      ""data"": {{
        ""elementGroupId"": ""{groupId}"",
        ""typeId"": ""autodesk.aec:elementGroup-1.0.0"",
        ""components"": {{
          ""apsJson"": {{
            ""$APS.JSON"": ""1.0.0"",
            ""$typeid"": ""map<>"",
            ""$value"": {{
              ""repositoryLineage"": {{
                ""$typeid"": ""autodesk.aec:component.repositoryLineage-1.0.0"",
                ""$value"": {{
                  ""project"": {{
                    ""id"": ""{projectId}""
                  }},
                  ""lineage"": {{
                    ""id"": ""{lineageUrn}""
                  }}
                }}
              }}
            }}
          }}
        }},
        ""attributes"": {{}}
      }},
      ""permissions"": {{
        ""acc"": {{
          ""type"": ""file"",
          ""projectId"": ""{projectId}"",
          ""urn"": ""{lineageUrn}""
        }}
      }}
    }}
  ],
  ""createLocalParamDefs"": true
}}
");
                // Goes through the older V2 groups client, with no extra positional argument
                // before the body, unlike the V3 call.
                var response = await _aecdsV2GroupsClient.CreateGroupV2Async(hubId, identifier.UserId, identifier.ServiceId, identifier.Region, createGroupRequestBody, cancellationToken);
                result.IsSuccess = true;
                result.RequestId = GetRequestIdFromHeaders(response.Headers);
                result.GroupId = response?.Result?.Result?.Groups?.First()?.Data?.ElementGroupId.ToString();
                result.RevisionId = response?.Result?.Result?.Revision?.Id;
                // The collection and group ids of the local parameters come from the first
                // returned group's LocalParametersLoc. They stay null when the service returns no
                // location.
                result.APSCollectionId = response?.Result?.Result?.Groups?.First()?.LocalParametersLoc?.CollectionId;
                // Null-conditional access here leaves APSGroupId null rather than throwing when
                // the location is absent.
                result.APSGroupId = response?.Result?.Result?.Groups?.First()?.LocalParametersLoc?.GroupId;
            }
            catch (AecDataServiceException ex)
            {
                result.IsSuccess = false;
                result.Error = new APIResponseError
                {
                    StatusCode = ex.StatusCode,
                    RawResponse = ex.Response,
                    Message = ex.Message
                };
                // Failure handling mirrors CreateGroupAsync: Error filled from the exception and
                // the request id from its headers.
                result.RequestId = GetRequestIdFromHeaders(ex.Headers);
            }

            return result;
        }

        /// <summary>
        /// Get Group
        /// </summary>
        /// <param name="hubId">account Id</param>
        /// <param name="groupId">group Id</param>
        /// <param name="identifier">Additional aecds service identifiers</param>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <returns>The APIResponse that contains the group id</returns>
        public async Task<GetGroupResponse> GetGroupAsync(string hubId, string groupId, AECDSRequestIdentifier identifier, CancellationToken cancellationToken)
        {
            // Throws before the try on an invalid identifier, like every group method.
            this.ValidateAECDSRequestIdentifier(identifier);

            var result = new GetGroupResponse { IsSuccess = false };

            try
            {
                // Only the group id is read back; the returned group's other data is not copied
                // into the result.
                var response = await _aecdsGroupsClient.GetGroupByIdV3Async(hubId, groupId, identifier.UserId, identifier.ServiceId, identifier.Region, cancellationToken: cancellationToken);
                result.IsSuccess = true;
                result.RequestId = GetRequestIdFromHeaders(response.Headers);
                // GroupId is null when the response has no result or data, even though IsSuccess
                // is already true.
                result.GroupId = response.Result?.Result?.Data?.ElementGroupId.ToString();
            }
            catch (AecDataServiceException ex)
            {
                // IsSuccess is not touched here and keeps the false set by the initializer.
                result.Error = new APIResponseError
                {
                    Message = ex.Message,
                    RawResponse = ex.Response,
                    StatusCode = ex.StatusCode
                };
                result.RequestId = GetRequestIdFromHeaders(ex.Headers);
            }

            return result;
        }

        /// <summary>
        /// Get Group
        /// </summary>
        /// <param name="hubId">account Id</param>
        /// <param name="groupId">group Id</param>
        /// <param name="identifier">Additional aecds service identifiers</param>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <returns>The APIResponse that contains the group id</returns>
        [Obsolete("Do NOT use. Only remains to support de-dup rollout.")]
        public async Task<GetGroupV2Response> GetGroupV2Async(string hubId, string groupId, AECDSRequestIdentifier identifier, CancellationToken cancellationToken)
        {
            this.ValidateAECDSRequestIdentifier(identifier);

            var result = new GetGroupV2Response { IsSuccess = false };

            try
            {
                // Older V2 endpoint; it differs from GetGroupAsync in also returning where the
                // group's local parameters live.
                var response = await _aecdsV2GroupsClient.GetGroupByIdV2Async(hubId, groupId, identifier.UserId, identifier.ServiceId, identifier.Region, cancellationToken);
                result.IsSuccess = true;
                result.RequestId = GetRequestIdFromHeaders(response.Headers);
                result.GroupId = response.Result?.Result?.Data?.ElementGroupId.ToString();
                // Both APS ids stay null if the service returns no LocalParametersLoc.
                result.APSGroupId = response.Result?.Result?.LocalParametersLoc?.GroupId;
                result.APSCollectionId = response.Result?.Result?.LocalParametersLoc?.CollectionId;
            }
            catch (AecDataServiceException ex)
            {
                result.Error = new APIResponseError
                {
                    Message = ex.Message,
                    RawResponse = ex.Response,
                    StatusCode = ex.StatusCode
                };
                result.RequestId = GetRequestIdFromHeaders(ex.Headers);
            }

            return result;
        }

        /// <summary>
        /// Write data
        /// </summary>
        /// <param name="hubId">account Id</param>
        /// <param name="groupId">group Id</param>
        /// <param name="jsonPayload">the data payload with json format</param>
        /// <param name="identifier">Additional aecds service identifiers</param>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <returns>The write status along with the revision id if success.</returns>
        public async Task<WriteDataResponse> WriteDataAsync(string hubId, string groupId, string jsonPayload, AECDSRequestIdentifier identifier, CancellationToken cancellationToken)
        {
            // Validated before parsing the payload, so a bad identifier is reported first even
            // when the payload is also malformed.
            this.ValidateAECDSRequestIdentifier(identifier);

            var result = new WriteDataResponse { IsSuccess = false };

            try
            {
                // The caller's JSON is parsed into the typed V3 write body before sending.
                // Malformed JSON throws a Json.NET exception, which the catch below does not
                // handle.
                var writeDataRequestBody = JsonConvert.DeserializeObject<WriteDataRequestBodyV3>(jsonPayload);
                // A synchronous write: the call returns only after the service has applied the
                // data, unlike the batch job path.
                var response = await _aecdsElementsClient.WriteDataSyncV3Async(hubId, groupId, writeDataRequestBody, identifier.UserId, identifier.ServiceId, identifier.Region, cancellationToken: cancellationToken);

                result.IsSuccess = true;
                result.RequestId = GetRequestIdFromHeaders(response.Headers);
                // The new revision id comes back as a string; it is null when the response has no
                // result.
                result.RevisionId = response.Result.Result?.Revision.Id.ToString();
            }
            catch (AecDataServiceException ex)
            {
                result.Error = new APIResponseError
                {
                    Message = ex.Message,
                    RawResponse = ex.Response,
                    StatusCode = ex.StatusCode
                };
                result.RequestId = GetRequestIdFromHeaders(ex.Headers);
            }

            return result;
        }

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
        public async Task<GetRevisionsResponse> GetRevisionsAsync(string hubId, string groupId, string cursor, int limit, AECDSRequestIdentifier identifier, CancellationToken cancellationToken)
        {
            // Throws on an invalid identifier before any request is sent.
            this.ValidateAECDSRequestIdentifier(identifier);

            var result = new GetRevisionsResponse { IsSuccess = false };

            try
            {
                // The cursor and limit are passed through unchanged. The cursor from a previous
                // call fetches the next page.
                var response = await _aecdsRevisionsClient.GetRevisionsV3Async(hubId, groupId, identifier.UserId, identifier.ServiceId, identifier.Region, cursor: cursor, limit: limit, cancellationToken: cancellationToken);
                result.IsSuccess = true;
                result.RequestId = GetRequestIdFromHeaders(response.Headers);
                // The cursor for the next page. It is null when the response has no result.
                result.Cursor = response.Result?.Pagination.Cursor;
                // Each revision is flattened into a RevisionResponse. The creator fields are null
                // when a revision has no Created block.
                result.RevisionsResponse = response.Result
                    ?.Result.Select(rev => new RevisionResponse
                    {
                        RevisionId = rev.Id.ToString(),
                        TypeId = rev.TypeId,
                        ComponentsApsJsonTypeId = rev.Components.ApsJson.Typeid,
                        ComponentsApsJsonValue = rev.Components.ApsJson.Value,
                        UserId = rev.Created?.UserId,
                        ServiceId = rev.Created?.ServiceId,
                        TimeStamp = rev.Created?.TimeStamp,
                    })
                    .ToList();
            }
            catch (AecDataServiceException ex)
            {
                // IsSuccess stays false, and the revision list and cursor stay unset on failure.
                result.Error = new APIResponseError
                {
                    Message = ex.Message,
                    RawResponse = ex.Response,
                    StatusCode = ex.StatusCode
                };
                result.RequestId = GetRequestIdFromHeaders(ex.Headers);
            }

            return result;
        }

        /// <summary>
        /// BatchAPI Create Job
        /// </summary>
        /// <param name="hubId">account Id</param>
        /// <param name="groupId">group Id</param>
        /// <param name="revisionPayload">Optional payload to create a new revision given historical revision.It will only be used when creating a RevisionRestore job.</param>
        /// <param name="identifier">Additional aecds service identifiers</param>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <returns>The job information</returns>
        public async Task<CreateJobResponse> BatchAPICreateJobAsync(string hubId, string groupId, string revisionPayload, AECDSRequestIdentifier identifier, CancellationToken cancellationToken)
        {
            // Throws on an invalid identifier before the request body is built.
            this.ValidateAECDSRequestIdentifier(identifier);

            var result = new CreateJobResponse { IsSuccess = false };

            try
            {
                // Jobs are always created in async mode; the payload only decides whether a
                // revision is attached.
                var requestBody = new CreateRestAsyncJobRequestBody
                {
                    JobMode = JobMode.Async
                };

                // A null or empty payload sends no revision. Otherwise it must be valid JSON for
                // RevisionCreateJson, or Json.NET throws outside the service-exception catch.
                if (!string.IsNullOrEmpty(revisionPayload))
                {
                    requestBody.Revision = JsonConvert.DeserializeObject<RevisionCreateJson>(revisionPayload);
                }

                var response = await _aecdsBatchJobsClient.CreateJobV3Async(hubId, groupId, identifier.UserId, identifier.ServiceId, identifier.Region, body: requestBody, cancellationToken: cancellationToken);
                result.IsSuccess = true;
                result.RequestId = GetRequestIdFromHeaders(response.Headers);
                // JobId is the id the add-chunk, close, cancel and get-job calls take, and which
                // they parse back with Guid.Parse.
                result.JobId = response.Result?.Result?.JobId.ToString();
                result.JobStatus = response?.Result?.Result?.State.ToString();
                result.JobMode = response?.Result?.Result?.Mode.ToString();
                // MaxChunkSize falls back to 0 when the response has no result, so 0 means the
                // service gave no size.
                result.MaxChunkSize = response?.Result?.Result?.MaxChunkSize ?? 0;
            }
            catch (AecDataServiceException ex)
            {
                result.Error = new APIResponseError
                {
                    StatusCode = ex.StatusCode,
                    RawResponse = ex.Response,
                    Message = ex.Message
                };
                result.RequestId = GetRequestIdFromHeaders(ex.Headers);
            }

            return result;
        }

        /// <summary>
        /// BatchAPI Get Job
        /// </summary>
        /// <param name="hubId">account Id</param>
        /// <param name="groupId">group Id</param>
        /// <param name="jobId">job Id</param>
        /// <param name="identifier">Additional aecds service identifiers</param>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <returns>The job information</returns>
        public async Task<GetJobResponse> BatchAPIGetJobAsync(string hubId, string groupId, string jobId, AECDSRequestIdentifier identifier, CancellationToken cancellationToken)
        {
            // Throws on an invalid identifier before the client flag is touched, so the flag is
            // never left changed by a validation failure.
            this.ValidateAECDSRequestIdentifier(identifier);

            var result = new GetJobResponse { IsSuccess = false };
            // The cast succeeds only when the injected client is the generated concrete type. With
            // any other implementation it is null and the raw-response flag is skipped.
            var concreteClient = _aecdsBatchJobsClient as AecDataService.Generated.Client.Internal.BatchJobsClient;

            try
            {
                if (concreteClient != null)
                {
                    // The flag lives on the shared client instance, so it affects every call made
                    // through that client until the finally block resets it.
                    concreteClient.ReadResponseAsString = true;  // enable raw response
                }

                // Guid.Parse throws FormatException for a jobId that is not a GUID; that exception
                // is not caught here.
                var response = await _aecdsBatchJobsClient.GetJobV3Async(hubId, groupId, Guid.Parse(jobId), identifier.UserId, identifier.ServiceId, identifier.Region, cancellationToken: cancellationToken);
                result.IsSuccess = true;
                result.RequestId = GetRequestIdFromHeaders(response.Headers);
                result.JobId = response.Result?.Result?.JobId.ToString();
                // The job state is returned as its enum name string. WaitJobDoneOrTimeoutAsync
                // parses this string back into JobState.
                result.JobStatus = response?.Result?.Result?.State.ToString();
                result.RevisionId = response.Result?.Result?.RevisionId;
                // Error is filled even on success: RawResponse holds the whole serialized response
                // and Message holds the job's serialized error list. A non-null Error therefore
                // does not mean the call failed; IsSuccess decides that.
                result.Error = new APIResponseError
                {
                    RawResponse = JsonConvert.SerializeObject(response),
                    Message = JsonConvert.SerializeObject(response?.Result?.Result?.Errors)

                };
            }
            catch (AecDataServiceException ex)
            {
                result.Error = new APIResponseError
                {
                    StatusCode = ex.StatusCode,
                    RawResponse = ex.Response,
                    Message = ex.Message
                };
                result.RequestId = GetRequestIdFromHeaders(ex.Headers);
            }
            finally
            {
                if (concreteClient != null)
                {
                    // Runs on success, failure and cancellation alike, so the shared client always
                    // returns to non-raw reading.
                    concreteClient.ReadResponseAsString = false;  // disable raw response
                }
            }

            return result;
        }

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
        public async Task<AddChunkResponse> BatchAPIAddChunkAsync(string hubId, string groupId, string jobId, string body, AECDSRequestIdentifier identifier, CancellationToken cancellationToken)
        {
            // Throws on an invalid identifier before the chunk body is parsed.
            this.ValidateAECDSRequestIdentifier(identifier);

            var result = new AddChunkResponse { IsSuccess = false };

            try
            {
                // The chunk body is parsed from the caller's JSON. Malformed JSON throws outside
                // the service-exception catch.
                var requestBody = JsonConvert.DeserializeObject<AddChunkRequestBodyV3>(body);
                // The response is not read, so on success RequestId stays unset and only IsSuccess
                // reports the outcome.
                await _aecdsBatchJobsClient.AddChunkV3Async(hubId, groupId, Guid.Parse(jobId), identifier.UserId, identifier.ServiceId, identifier.Region, body: requestBody, cancellationToken: cancellationToken);
                result.IsSuccess = true;
            }
            catch (AecDataServiceException ex)
            {
                result.Error = new APIResponseError
                {
                    StatusCode = ex.StatusCode,
                    RawResponse = ex.Response,
                    Message = ex.Message
                };
                // RequestId is filled only on this failure path for chunk uploads.
                result.RequestId = GetRequestIdFromHeaders(ex.Headers);
            }

            return result;
        }

        /// <summary>
        /// BatchAPI Close Job
        /// </summary>
        /// <param name="hubId">account Id</param>
        /// <param name="groupId">group Id</param>
        /// <param name="jobId">job Id</param>
        /// <param name="identifier">Additional aecds service identifiers</param>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <returns>The terminating status</returns>
        public async Task<CloseJobResponse> BatchAPICloseJobAsync(string hubId, string groupId, string jobId, AECDSRequestIdentifier identifier, CancellationToken cancellationToken)
        {
            // Throws on an invalid identifier before the close request is sent.
            this.ValidateAECDSRequestIdentifier(identifier);

            var result = new CloseJobResponse();

            try
            {
                // Sent with no body; the job id alone identifies what to close.
                var response = await _aecdsBatchJobsClient.CloseJobV3Async(hubId, groupId, Guid.Parse(jobId), identifier.UserId, identifier.ServiceId, identifier.Region, body: null, cancellationToken: cancellationToken);
                result.IsSuccess = true;
                result.RequestId = GetRequestIdFromHeaders(response.Headers);
                // The chunk count reported after closing falls back to 0 when the response has no
                // result.
                result.ChunksCountAfterClose = response.Result?.Result?.ChunksCountAfterClose ?? 0;
            }
            catch (AecDataServiceException ex)
            {
                result.Error = new APIResponseError
                {
                    StatusCode = ex.StatusCode,
                    RawResponse = ex.Response,
                    Message = ex.Message
                };
                result.RequestId = GetRequestIdFromHeaders(ex.Headers);
            }

            return result;
        }

        /// <summary>
        /// BatchAPI cancel Job
        /// </summary>
        /// <param name="hubId">account Id</param>
        /// <param name="groupId">group Id</param>
        /// <param name="jobId">job Id</param>
        /// <param name="identifier">Additional aecds service identifiers</param>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <returns>The terminating status</returns>
        public async Task<CancelJobResponse> BatchAPICancelJobAsync(string hubId, string groupId, string jobId, AECDSRequestIdentifier identifier, CancellationToken cancellationToken)
        {
            // Throws on an invalid identifier before the cancel request is sent.
            this.ValidateAECDSRequestIdentifier(identifier);

            var result = new CancelJobResponse();

            try
            {
                // Cancelling returns the job's state at that moment, which callers read from
                // JobStatus.
                var response = await _aecdsBatchJobsClient.CancelJobV3Async(hubId, groupId, Guid.Parse(jobId), identifier.UserId, identifier.ServiceId, identifier.Region, cancellationToken: cancellationToken);
                result.IsSuccess = true;
                result.RequestId = GetRequestIdFromHeaders(response.Headers);
                result.JobId = response.Result?.Result?.JobId.ToString();
                result.JobStatus = response.Result?.Result?.State.ToString();
            }
            catch (AecDataServiceException ex)
            {
                result.Error = new APIResponseError
                {
                    StatusCode = ex.StatusCode,
                    RawResponse = ex.Response,
                    Message = ex.Message
                };
                result.RequestId = GetRequestIdFromHeaders(ex.Headers);
            }

            return result;
        }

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
        public async Task<GetPagedElementsResponse> GetElementsAsync(string hubId, string groupId, int? limit, string? cursor, AECDSRequestIdentifier identifier, CancellationToken cancellationToken)
        {
            // Throws on an invalid identifier before the page is requested.
            this.ValidateAECDSRequestIdentifier(identifier);

            var result = new GetPagedElementsResponse { IsSuccess = false };

            try
            {
                // A null limit or cursor is forwarded as is, leaving page size and start position
                // to the service's own defaults.
                var response = await _aecdsElementsClient.GetElementsV3Async(hubId, groupId, limit: limit, cursor: cursor, identifier.UserId, identifier.ServiceId, identifier.Region, cancellationToken: cancellationToken);
                result.IsSuccess = true;
                result.Elements = new List<ElementResponse>();
                // Each element is copied into an ElementResponse. The loop reads
                // response.Result.Result without a null guard.
                foreach (ElementJson element in response.Result.Result)
                {
                    result.Elements.Add(new ElementResponse()
                    {
                        ElementId = element.ElementId.ToString(),
                        TypeId = element.TypeId,
                        ComponentsApsJsonTypeId = element.Components.ApsJson?.Typeid,
                        ComponentsApsJsonValueObject = element.Components.ApsJson?.Value
                    });
                }

                // Pagination gives the cursor and limit the service applied, so the caller can
                // request the following page.
                result.Pagination = new Pagination()
                {
                    Cursor = response.Result?.Pagination?.Cursor,
                    Limit = response.Result.Pagination.Limit
                };
            }
            catch (AecDataServiceException ex)
            {
                result.Error = new APIResponseError
                {
                    Message = ex.Message,
                    RawResponse = ex.Response,
                    StatusCode = ex.StatusCode
                };
                result.RequestId = GetRequestIdFromHeaders(ex.Headers);
            }

            return result;
        }

        /// <summary>
        /// SearchElements
        /// </summary>
        /// <param name="hubId">hubId for AECDS</param>
        /// <param name="groupId">group Id for AECDS</param>
        /// <param name="elementIds">List of elementIds to Search</param>
        /// <param name="identifier">Additional aecds service identifiers</param>
        /// <param name="cancellationToken"></param>
        /// <returns><see cref="SearchElementsReponse"/></returns>
        public async Task<SearchElementsReponse> SearchElementsAsync(string hubId, string groupId, ICollection<string> elementIds, AECDSRequestIdentifier identifier, CancellationToken cancellationToken)
        {
            var result = new SearchElementsReponse { IsSuccess = false };

            try
            {
                // The limit is fixed at 50, so the ids are sent in batches of 50 and the results
                // of all batches are combined.
                var idList = elementIds.ToList();
                // Collects the elements from all batches; it is published to the result only after
                // the last batch succeeds.
                var elements = new List<ElementResponse>();
                // Overwritten by each batch, so the returned RequestId is the one from the final
                // request.
                string? requestId = null;
                int offset = 0;
                // The body runs at least once, so an empty id collection still sends one request
                // with an empty id list.
                do
                {
                    // Skip and Take pick the current window of 50 ids. For 120 ids the offsets are
                    // 0, 50 and 100, giving requests of 50, 50 and 20 ids.
                    var response = await _aecdsElementsClient.SearchElementsV3Async(new SearchElementsRequestBody() { Limit = 50, ElementIds = idList.Skip(offset).Take(50).ToList() }, hubId, groupId, identifier.UserId, identifier.ServiceId, identifier.Region, cancellationToken: cancellationToken);
                    requestId = GetRequestIdFromHeaders(response.Headers);
                    elements.AddRange(response.Result.Result.Select(element => new ElementResponse()
                    {
                        ElementId = element.ElementId.ToString(),
                        TypeId = element.TypeId,
                        ComponentsApsJsonTypeId = element.Components.ApsJson?.Typeid,
                        ComponentsApsJsonValueObject = element.Components.ApsJson?.Value
                    }));
                    // The loop stops once offset reaches the id count. For exactly 100 ids it
                    // makes two requests and ends at offset 100.
                    offset += 50;
                }
                while (offset < idList.Count);

                // Reached only when every batch returned. A service failure in any batch leaves
                // ElementsResponse unset, dropping results already gathered.
                result.IsSuccess = true;
                result.RequestId = requestId;
                result.ElementsResponse = elements;
            }
            catch (AecDataServiceException ex)
            {
                // On a failed batch the error and request id describe that batch only.
                result.Error = new APIResponseError
                {
                    Message = ex.Message,
                    RawResponse = ex.Response,
                    StatusCode = ex.StatusCode
                };
                result.RequestId = GetRequestIdFromHeaders(ex.Headers);
            }

            return result;
        }

        /// <summary>
        /// Wait BatchApi Job Done or Timeout
        /// </summary>
        /// <param name="hubId">hubId for AECDS</param>
        /// <param name="groupId">groupId for AECDS</param>
        /// <param name="jobId">jobId to query</param>
        /// <param name="timeout">timeout duration</param>
        /// <param name="identifier">Additional aecds service identifiers</param>
        /// <returns><see cref="PollJobResponse"/></returns>
        public async Task<PollJobResponse> WaitJobDoneOrTimeoutAsync(string hubId, string groupId, string jobId, TimeSpan timeout, AECDSRequestIdentifier identifier)
        {
            // Throws on an invalid identifier before the timeout starts running.
            this.ValidateAECDSRequestIdentifier(identifier);

            // IsTimeout starts false and is set only by the cancellation branch below. JobId is
            // echoed back so callers can match results to jobs.
            var result = new PollJobResponse { JobId = jobId, IsTimeout = false };

            // The source cancels itself once the timeout elapses, and is disposed when polling
            // ends.
            using (var cts = new CancellationTokenSource(timeout))
            {
                while (true)
                {
                    try
                    {
                        // Checked at the top of each round, so an expired timeout ends the loop
                        // before another request is sent.
                        cts.Token.ThrowIfCancellationRequested();
                        // The same token also cancels a request in flight, which surfaces as
                        // OperationCanceledException below.
                        var res = await BatchAPIGetJobAsync(hubId, groupId, jobId, identifier, cts.Token);
                        // BatchAPIGetJobAsync reports service failures through IsSuccess, so a
                        // failed status request ends polling with its error and request id.
                        if (!res.IsSuccess)
                        {
                            result.Error = res.Error;
                            result.IsSuccess = false;
                            result.RequestId = res.RequestId;
                            break;
                        }

                        // JobStatus is the state's name string from BatchAPIGetJobAsync. A string
                        // that names no JobState member makes Enum.Parse throw ArgumentException,
                        // which this loop does not catch.
                        var jobState = (JobState)Enum.Parse(typeof(JobState), res.JobStatus);

                        //Check Job Status
                        if (jobState == JobState.FAILED ||
                            jobState == JobState.SUCCESS ||
                            jobState == JobState.CANCELED)
                        {
                            // IsSuccess true here means polling reached a terminal state, not that
                            // the job succeeded. FAILED and CANCELED also land here, so callers
                            // must read JobStatus.
                            result.JobStatus = jobState.ToString();
                            result.RequestId = res.RequestId;
                            result.RevisionId = res.RevisionId;
                            result.IsSuccess = true;
                            // This copies the Error that BatchAPIGetJobAsync fills on success,
                            // carrying the raw response and the job's error list for a FAILED job.
                            result.Error = res.Error;
                            break;
                        }
                    }
                    catch (AecDataServiceException ex)
                    {
                        // Any service exception raised inside the loop ends polling with IsSuccess
                        // false.
                        result.Error = new APIResponseError
                        {
                            StatusCode = ex.StatusCode,
                            Message = ex.Message,
                            RawResponse = ex.Response
                        };

                        result.IsSuccess = false;
                        result.RequestId = GetRequestIdFromHeaders(ex.Headers);
                        break;
                    }
                    catch (OperationCanceledException ex)
                    {
                        // The cancellation counts as a timeout only when it came from this
                        // method's own token source. Any other cancellation is rethrown to the
                        // caller.
                        if (cts.IsCancellationRequested || ex.CancellationToken == cts.Token)
                        {
                            result.IsTimeout = true;
                            break;
                        }

                        throw;
                    }

                    // The sleep ignores the timeout token, so the total wait can overrun the
                    // timeout by up to one interval. With a 12-second timeout, polls run near 0, 5
                    // and 10 seconds, and the check near 15 seconds reports the timeout.
                    Thread.Sleep(WaitJobCompleteInterval);
                }
            }

            return result;
        }

        /// <summary>
        /// Most public methods call this before anything else, so identifier problems throw to the
        /// caller instead of becoming an Error on the result.
        /// </summary>
        private void ValidateAECDSRequestIdentifier(AECDSRequestIdentifier identifier)
        {
            if (identifier == null)
            {
                throw new ArgumentNullException(nameof(identifier), "AECDSRequestIdentifier cannot be null.");
            }

            // Either id alone is enough. Only null is rejected, so empty strings pass this check.
            if (identifier.UserId == null && identifier.ServiceId == null)
            {
                throw new ArgumentException("Both UserId and ServiceId cannot be null. At least one must be provided.", nameof(identifier));
            }
        }

        /// <summary>
        /// Uploads binary data to the specified AEC group.
        /// </summary>
        /// <param name="hubId">The unique identifier of the AEC hub.</param>
        /// <param name="groupId">The unique identifier of the AEC group where the resource will be stored.</param>
        /// <param name="binaryDataStore">Source of the binary content.</param>
        /// <param name="identifier">The request identifier containing user, service, and region information.</param>
        /// <param name="cancellationToken">A cancellation token to cancel the operation.</param>
        /// <returns>
        /// A <see cref="BinaryUploadResult" /> containing the upload result.
        /// </returns>
        public async Task<BinaryUploadResult> UploadBinaryDataAsync(
            string hubId,
            string groupId,
            IBlobSource binaryDataStore,
            AECDSRequestIdentifier identifier,
            CancellationToken cancellationToken)
        {
            // The arguments are forwarded unchanged to the uploader created in the constructor,
            // and its result is returned as is.
            return await _binaryUploader
                .UploadBinaryDataAsync(hubId, groupId, binaryDataStore, identifier, cancellationToken);
        }
    }
}
