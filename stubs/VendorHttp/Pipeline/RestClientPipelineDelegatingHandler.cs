// Stand-in for the vendor HTTP framework: RestClientPipelineDelegatingHandler, one stage of a client's pipeline.
using System;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Http;

namespace Autodesk.Http.Pipeline
{
    public abstract class RestClientPipelineDelegatingHandler
    {
        /// <summary>Passes the request to the next stage of the pipeline the context goes through.</summary>
        /// <summary>Runs before the request goes on to the next stage (from the default <see cref="InvokeAsync"/>).</summary>
        public virtual Task PreInvokeAsync(IRestClientContext context, CancellationToken cancellationToken) => Task.CompletedTask;

        public virtual async Task InvokeAsync(IRestClientContext context, CancellationToken cancellationToken)
        {
            await PreInvokeAsync(context, cancellationToken).ConfigureAwait(false);
            var next = (context as RestClientContext)?.NextAfter(this)
                ?? throw new InvalidOperationException(GetType().Name + " has no next stage: the context comes from no pipeline.");
            await next.InvokeAsync(context, cancellationToken).ConfigureAwait(false);
        }
    }
}
