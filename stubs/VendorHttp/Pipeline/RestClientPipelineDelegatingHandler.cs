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
        public virtual Task InvokeAsync(IRestClientContext context, CancellationToken cancellationToken)
        {
            var next = (context as RestClientContext)?.NextAfter(this)
                ?? throw new InvalidOperationException(GetType().Name + " has no next stage: the context comes from no pipeline.");
            return next.InvokeAsync(context, cancellationToken);
        }
    }
}
