namespace Autodesk.C4R.Versioning.Client.Requests
{
    using System;

    /// <summary>
    /// Request for <see cref="IVersioningClient.GetJobStatus(GetJobStatusRequest, CancellationToken)"/>.
    /// </summary>
    public class GetJobStatusRequest : BaseRequest
    {
        /// <summary>
        /// Document management project id.
        /// </summary>
        public Guid ProjectId { get; set; }

        /// <summary>
        /// The C4R model id associated with the job (Q-connect project).
        /// </summary>
        public Guid ModelId { get; set; }

        /// <summary>
        /// Job id of the job in question.
        /// </summary>
        public Guid JobId { get; set; }
    }
}
