// Stand-in for the vendor HTTP framework: RestClientPipelineDelegatingHandler, one stage of a client's pipeline.
using System;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Http;

namespace Autodesk.Http.Pipeline
{
    public abstract class RestClientPipelineDelegatingHandler
    {
        /// <summary>The next stage; the builder links it.</summary>
        public RestClientPipelineDelegatingHandler InnerHandler { get; set; }

        public virtual Task InvokeAsync(IRestClientContext context, CancellationToken cancellationToken)
        {
            if (InnerHandler == null)
                throw new InvalidOperationException(GetType().Name + " has no inner handler.");
            return InnerHandler.InvokeAsync(context, cancellationToken);
        }
    }
}
