using System;

namespace Autodesk.AECDM.ParameterServiceClient.Abstractions
{
    /// <summary>
    /// Carries the HTTP status and raw response body of a failed service call, along with the
    /// message.
    /// </summary>
    public class ParameterServiceClientException : Exception
    {
        /// <summary>
        /// Get and set Response Status Code
        /// </summary>
        public int StatusCode { get; private set; }

        /// <summary>
        /// Get and set the response as a string
        /// </summary>
        public string? Response { get; private set; }

        /// <summary>
        /// Parameterless form leaves StatusCode at 0 and Response null, unlike the other
        /// constructors' -1 default.
        /// </summary>
        public ParameterServiceClientException() : base() { }

        /// <summary>
        /// StatusCode stays -1 when no response status is known, such as failures before a reply
        /// arrives.
        /// </summary>
        public ParameterServiceClientException(string message, int statusCode = -1, string? response = null) : base(message)
        {
            StatusCode = statusCode;
            Response = response;
        }

        /// <summary>
        /// Keeps the underlying exception as InnerException so its stack trace survives the wrap.
        /// </summary>
        public ParameterServiceClientException(string message, Exception inernalException, int statusCode = -1, string? response = null) : base(message, inernalException)
        {
            StatusCode = statusCode;
            Response = response;
        }
    }
}
