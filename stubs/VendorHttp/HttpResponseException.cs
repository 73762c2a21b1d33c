// Stand-in for the vendor HTTP framework: HttpResponseException, a service's failure answer.
using System;
using System.Net;
using System.Net.Http;

namespace Autodesk.Http
{
    public class HttpResponseException : Exception
    {
        public HttpResponseException(HttpResponseMessage response, string content)
            : base($"{(int)response.StatusCode} {response.ReasonPhrase}: {content}")
        {
            Response = response;
            Content = content;
        }

        public HttpResponseMessage Response { get; }

        public HttpStatusCode StatusCode => Response.StatusCode;

        /// <summary>The response body as text.</summary>
        public string Content { get; }
    }
}
