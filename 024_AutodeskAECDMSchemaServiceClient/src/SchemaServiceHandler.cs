/*
 * A delegating handler that sets a "region" header on each outgoing request when it was built with
 * a non-empty region.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.AECDM.SchemaServiceClient
{
    internal class SchemaServiceHandler : DelegatingHandler
    {
        private readonly string _region;

        public SchemaServiceHandler(string region)
        {
            _region = region;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (!string.IsNullOrEmpty(_region))
            {
                // Removing first leaves exactly one value even if the request already carried a
                // region header.
                request.Headers.Remove("region");
                request.Headers.Add("region", _region);
            }

            return base.SendAsync(request, cancellationToken);
        }
    }
}
