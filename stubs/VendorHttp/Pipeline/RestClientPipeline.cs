// Stand-in for the vendor HTTP framework: RestClientPipeline, the built chain of stages.
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Http;

namespace Autodesk.Http.Pipeline
{
    public class RestClientPipeline : IRestClientPipeline
    {
        private readonly RestClientPipelineDelegatingHandler[] _stages;
        private readonly HttpSenderHandler _sender;

        /// <summary>Stages outermost first; the sender is appended last.</summary>
        public RestClientPipeline(RestClientOptions options, IEnumerable<RestClientPipelineDelegatingHandler> stages, HttpSenderHandler sender)
        {
            Options = options;
            _stages = stages.Append(sender).ToArray();
            _sender = sender;
        }

        public RestClientOptions Options { get; }

        public async Task<IRestClientContext> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var context = new RestClientContext(Options, request, _stages);
            await _stages[0].InvokeAsync(context, cancellationToken).ConfigureAwait(false);
            return context;
        }

        public void Dispose() => _sender.Dispose();
    }
}
