// Stands in for the vendor HTTP framework's fluent-client failure exception (Autodesk.Http.Fluent.Implementation.FluentRestException).
using System;
using System.Net;
using System.Linq;
using System.Net.Http;

namespace Autodesk.Http.Fluent.Implementation
{
    /// <summary>
    /// Thrown by the fluent client when a response does not succeed; carries the response.
    /// </summary>
    [Serializable]
    public class FluentRestException : Exception
    {
        public HttpResponseMessage Response { get; }

        public FluentRestException(HttpResponseMessage response)
            : this(response, null, null)
        {
        }

        public FluentRestException(HttpResponseMessage response, string title, string detail)
            : base(MessageOf(response, title, detail))
        {
            Response = response;
        }

        public FluentRestException(HttpStatusCode statusCode)
            : this(statusCode, statusCode.ToString())
        {
        }

        public FluentRestException(HttpStatusCode statusCode, string message, Exception innerException = null)
            : base(message, innerException)
        {
            Response = new HttpResponseMessage(statusCode) { ReasonPhrase = message };
        }

        private static string MessageOf(HttpResponseMessage response, string title, string detail)
        {
            string text = string.Join(": ", new[] { title, detail }.Where(s => !string.IsNullOrWhiteSpace(s)));
            return text.Length > 0 ? text : $"{(int)response.StatusCode} {response.ReasonPhrase}";
        }
    }
}
