/*
 * Result types returned by the IDataTransmitter calls. Every class deriving from Response carries
 * the IsSuccess flag and a RequestId, and most of them add an Error holding an APIResponseError
 * for failed calls. Batch job results share BatchJobResponse, and paged element results extend
 * GetElementsResponse with a Pagination.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.AECDM.DataTransmitter.Abstractions
{
    public class Response
    {
        public bool IsSuccess { get; set; }

        public string RequestId { get; set; }
    }

    /// <summary>
    /// Holds fields rather than properties: a message, the raw response text and the numeric status
    /// code of a failed call.
    /// </summary>
    public class APIResponseError
    {
        public string Message;

        public string RawResponse;

        public int StatusCode;
    }

    public class WriteDataResponse : Response
    {
        public string RevisionId { get; set; }

        public APIResponseError Error { get; set; }
    }

    public class ElementResponse
    {
        public string ElementId { get; set; }

        public string TypeId { get; set; }

        /// <summary>
        /// Typed as object, so callers must cast or inspect it; ComponentsApsJsonTypeId is a
        /// separate string beside it.
        /// </summary>
        public object ComponentsApsJsonValueObject { get; set; }

        public string ComponentsApsJsonTypeId { get; set; }
    }

    /// <summary>
    /// Limit and Cursor correspond to the limit and cursor parameters of GetElementsAsync.
    /// </summary>
    public class Pagination
    {
        public int Limit { get; set; }

        public string Cursor { get; set; }
    }

    public class GetElementsResponse : Response
    {
        public string RevisionId { get; set; }

        public APIResponseError Error { get; set; }

        public IList<ElementResponse> Elements { get; set; }
    }

    /// <summary>
    /// Does not derive from Response, so it carries no IsSuccess or RequestId.
    /// </summary>
    public class PagedElementsResponse
    {
        public IList<ElementResponse> Elements { get; set; }
    }

    public class GetPagedElementsResponse : GetElementsResponse
    {
        public Pagination Pagination { get; set; }
    }
    public class GetGroupResponse : Response
    {
        public string GroupId { get; set; }

        public APIResponseError Error { get; set; }
    }

    /// <summary>
    /// Inherits GetGroupResponse, so a V2 result can be used wherever a GetGroupResponse is
    /// expected.
    /// </summary>
    [Obsolete("Do NOT use. Only remains to support de-dup rollout.")]
    public class GetGroupV2Response : GetGroupResponse
    {
        public string APSGroupId { get; set; }

        public string APSCollectionId { get; set; }
    }


    public class CreateGroupResponse : Response
    {
        public string GroupId { get; set; }

        public string RevisionId { get; set; }

        public APIResponseError Error { get; set; }
    }

    [Obsolete("Do NOT use. Only remains to support de-dup rollout.")]
    public class CreateGroupV2Response : CreateGroupResponse
    {
        public string APSGroupId { get; set; }

        public string APSCollectionId { get; set; }

    }

    public class RevisionResponse
    {
        public string RevisionId { get; set; }

        public string TypeId { get; set; }

        public string ComponentsApsJsonTypeId { get; set; }

        public object ComponentsApsJsonValue { get; set; }

        public string UserId { get; set; }

        public string ServiceId { get; set; }

        public DateTimeOffset? TimeStamp { get; set; }

    }
    public class GetRevisionsResponse : Response
    {
        public IList<RevisionResponse> RevisionsResponse { get; set; }

        /// <summary>
        /// Corresponds to the cursor parameter of GetRevisionsAsync.
        /// </summary>
        public string Cursor { get; set; }

        public APIResponseError Error { get; set; }
    }

    public class SearchElementsReponse : Response
    {
        public IList<ElementResponse> ElementsResponse { get; set; }

        public APIResponseError Error { get; set; }
    }

    /// <summary>
    /// Base for the create, get, add-chunk, close and cancel job results, which share the job id,
    /// status, mode, maximum chunk size and error.
    /// </summary>
    public class BatchJobResponse : Response
    {
        public string JobId { get; set; }

        public string JobStatus { get; set; }

        public string JobMode { get; set; }

        public int MaxChunkSize { get; set; }

        public APIResponseError Error { get; set; }
    }

    public class CreateJobResponse : BatchJobResponse
    {
    }

    public class GetJobResponse : BatchJobResponse
    {
        public string RevisionId { get; set; }
    }

    public class PollJobResponse : GetJobResponse
    {
        /// <summary>
        /// Per WaitJobDoneOrTimeoutAsync, false means the job completed before the timeout.
        /// </summary>
        public bool IsTimeout { get; set; }
    }

    public class AddChunkResponse : BatchJobResponse
    {
    }

    public class CloseJobResponse : BatchJobResponse
    {
        public int ChunksCountAfterClose { get; set; }
    }

    public class CancelJobResponse : BatchJobResponse
    {
    }

    /// <summary>
    /// Each id list starts as an empty List, so a new instance has no null list until a setter
    /// replaces it.
    /// </summary>
    public class BinaryUploadResult : Response
    {

        public APIResponseError Error { get; set; }


        public IList<string> UploadedBinaryElementIds { get; set; } = new List<string>();

        public IList<string> ExistingBlobIds { get; set; } = new List<string>();

        public IList<string> FailedBlobIds { get; set; } = new List<string>();

    }


}
