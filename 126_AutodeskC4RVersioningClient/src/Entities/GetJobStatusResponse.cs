namespace Autodesk.C4R.Versioning.Client.Entities
{
    /// <summary>
    /// Response for <see cref="IVersioningClient.GetJobStatus"/>.
    /// </summary>
    public class GetJobStatusResponse
    {
        /// <summary>
        /// Current publish status of the job.
        /// </summary>
        public ModelVersionPublishStatus Status { get; set; }
    }
}
