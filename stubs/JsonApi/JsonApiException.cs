// Stand-in for the vendor's JSON:API library: JsonApiException, a service's JSON:API failure answer.
using System;
using System.Net.Http;

namespace Autodesk.Http.JsonApi
{
    public class JsonApiException : Exception
    {
        public JsonApiException(HttpResponseMessage response, string message) : base(message)
        {
            Response = response;
        }

        public HttpResponseMessage Response { get; }
    }
}
