namespace Autodesk.AECDM.ParameterServiceClient.Abstractions
{
    /// <summary>
    /// Result of creating a group or collection; Conflict lets callers treat re-running setup
    /// as non-fatal.
    /// </summary>
    public class APSCreationResponse
    {
        /// <summary>
        /// Get and set status
        /// </summary>
        public APSCreationStatus Status { get; set; }
        /// <summary>
        /// Free-text detail from the create call; the shown code puts no rule on it, so it may be
        /// null.
        /// </summary>
        public string Message { get; set; }

        public APSCreationResponse(APSCreationStatus status, string message)
        {
            Status = status;
            Message = message;
        }
    }
}
