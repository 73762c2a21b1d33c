namespace Autodesk.AECDM.ParameterServiceClient.Abstractions
{
    /// <summary>
    /// Result of activating the parameter service; callers must check IsActivated, since failure is
    /// reported here.
    /// </summary>
    public class APSActiveServiceResponse
    {
        /// <summary>
        /// Get and set active status
        /// </summary>
        public bool IsActivated { get; set; }

        /// <summary>
        /// Get and set message
        /// </summary>
        public string Message { get; set; }

        public APSActiveServiceResponse(bool isActivated, string message)
        {
            IsActivated = isActivated;
            Message = message;
        }
    }
}
