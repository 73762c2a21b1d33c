// Stand-in for the vendor HTTP framework: RestClientPipeline, the built chain of stages.
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Http;

namespace Autodesk.Http.Pipeline
{
    public class RestClientPipeline : IRestClientPipeline
    {
        private readonly RestClientPipelineDelegatingHandler _first;
        private readonly HttpSenderHandler _sender;

        public RestClientPipeline(RestClientOptions options, RestClientPipelineDelegatingHandler first, HttpSenderHandler sender)
        {
            Options = options;
            _first = first;
            _sender = sender;
        }

        public RestClientOptions Options { get; }

        public async Task<IRestClientContext> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var context = new RestClientContext(Options, request);
            await _first.InvokeAsync(context, cancellationToken).ConfigureAwait(false);
            return context;
        }

        public void Dispose() => _sender.Dispose();
    }
}
