namespace Autodesk.AECDM.ParameterServiceClient.Abstractions
{
    /// <summary>
    /// One parameter definition the service refused; failures with the same id count as equal, so a
    /// set keeps each failed parameter once.
    /// </summary>
    public class APSParameterDefFailure
    {
        /// <summary>
        /// Get the id of the parameter that failed
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Get the failure title
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// Get the failure details
        /// </summary>
        public string Details { get; private set; }

        /// <summary>
        /// Get the service error code
        /// </summary>
        public string Code { get; private set; }

        public APSParameterDefFailure(string id, string title, string details, string code)
        {
            Id = id;
            Title = title;
            Details = details;
            Code = code;
        }

        public override bool Equals(object obj) => obj is APSParameterDefFailure other && Id == other.Id;

        public override int GetHashCode() => Id?.GetHashCode() ?? 0;
    }
}
