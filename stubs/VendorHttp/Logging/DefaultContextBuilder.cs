// Stand-in for the vendor logging library: DefaultContextBuilder, scope of method, URI and request id.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Http;

namespace Autodesk.Logging
{
    public class DefaultContextBuilder : IContextBuilder
    {
        public Dictionary<string, object> BuildContext(IRestClientContext clientContext)
        {
            var request = clientContext?.RequestContext?.HttpRequest;
            var context = new Dictionary<string, object>
            {
                { "http_method", request?.Method?.Method },
                { "http_url", request?.RequestUri },
            };
            if (request != null && request.Headers.TryGetValues("x-ads-request-id", out var ids))
                context["request_id"] = ids.FirstOrDefault();
            return context;
        }
    }
}
