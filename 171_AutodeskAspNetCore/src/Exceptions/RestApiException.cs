/*
 * Base exception carrying an HTTP status code and a reason string, which the exception middleware
 * turns into the response status and reason phrase.
 */
using System;
using System.Net;

namespace Autodesk.AspNetCore.Exceptions
{
    public class RestApiException : Exception
    {
        public RestApiException(string reason, int statusCode, string message = null)
            : this(reason, statusCode, null, message)
        {
        }

        public RestApiException(string reason, HttpStatusCode statusCode, string message = null)
            : this(reason, (int)statusCode, null, message)
        {
        }

        /// <summary>
        /// All other constructors route here; when no message is given, the reason also becomes the
        /// exception Message.
        /// </summary>
        public RestApiException(string reason, int statusCode, Exception innerException, string message = null)
            : base(message ?? reason, innerException)
        {
            Reason = reason;
            StatusCode = statusCode;
        }

        public string Reason { get; }
        public int StatusCode { get; }
    }
}
