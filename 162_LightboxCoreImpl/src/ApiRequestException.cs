using System;

namespace LightboxCoreImpl
{
    /// <summary>
    /// A data-management request that could not be made or was answered with an error status
    /// (0 when no answer came).
    /// </summary>
    public class ApiRequestException : Exception
    {
        public int StatusCode { get; }

        public ApiRequestException(int statusCode, string message, Exception inner = null)
            : base(message, inner)
        {
            StatusCode = statusCode;
        }
    }
}
