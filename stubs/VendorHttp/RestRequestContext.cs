// Stand-in for the vendor HTTP framework: RestRequestContext, the request of a client context.
using System.Net.Http;

namespace Autodesk.Http
{
    public class RestRequestContext
    {
        /// <summary>The request; its URI may be relative to the client's host.</summary>
        public HttpRequestMessage HttpRequest { get; set; }

        /// <summary>The name the caller gave the request (for logs).</summary>
        public string RequestName { get; set; }
    }
}
