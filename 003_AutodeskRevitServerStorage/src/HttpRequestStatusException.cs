/*
 * Wraps a failed HTTP request as an exception that carries its status code, with the code also
 * written at the front of the message text.
 */
using System;
using System.Net;
using System.Runtime.Serialization;

namespace Autodesk.RevitServer.Storage
{
    public class HttpRequestStatusException : Exception
    {
        public HttpRequestStatusException(HttpStatusCode statusCode)
            : base(statusCode.ToString())
        {
            StatusCode = statusCode;
        }

        /// <summary>
        /// The message becomes "status: message", so NotFound with "missing" reads "NotFound:
        /// missing".
        /// </summary>
        public HttpRequestStatusException(HttpStatusCode statusCode, string message)
            : base(String.Format("{0}: {1}", statusCode, message))
        {
            StatusCode = statusCode;
        }

        public HttpRequestStatusException(HttpStatusCode statusCode, string message, Exception innerException) : base(String.Format("{0}: {1}", statusCode, message), innerException)
        {
            StatusCode = statusCode;
        }

        /// <summary>
        /// StatusCode is not read from info here, so it keeps the enum's default value of zero.
        /// </summary>
        protected HttpRequestStatusException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public HttpStatusCode StatusCode { get; set; }
    }
}
