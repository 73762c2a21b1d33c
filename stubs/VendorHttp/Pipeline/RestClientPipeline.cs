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
            foreach (var retry in _stages.OfType<Autodesk.Http.Retry.RetryHandler>())
                retry.Retrying += (context, count, delay) => Retriers.Raise(this, new Autodesk.Http.Retry.HttpRetryEventArgs(retry.GetType().Name, count, context));
        }

        public RestClientOptions Options { get; }

        public Autodesk.Http.Retry.PipelineRetriers Retriers { get; } = new Autodesk.Http.Retry.PipelineRetriers();

        public Autodesk.Http.CircuitBreaker.PipelineCircuits Circuits { get; } = new Autodesk.Http.CircuitBreaker.PipelineCircuits();

        public async Task<IRestClientContext> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var context = new RestClientContext(Options, request, _stages);
            await _stages[0].InvokeAsync(context, cancellationToken).ConfigureAwait(false);
            return context;
        }

        public void Dispose() => _sender.Dispose();
    }
}
