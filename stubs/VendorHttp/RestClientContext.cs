// Stand-in for the vendor HTTP framework: RestClientContext, the pipeline's IRestClientContext.
using System.Collections.Generic;
using System.Net.Http;

namespace Autodesk.Http
{
    public class RestClientContext : IRestClientContext
    {
        public RestClientContext(RestClientOptions options, HttpRequestMessage request)
        {
            Options = options;
            RequestContext.HttpRequest = request;
        }

        public RestClientOptions Options { get; }

        public RestRequestContext RequestContext { get; } = new RestRequestContext();

        public RestResponseContext ResponseContext { get; } = new RestResponseContext();

        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();
    }
}
