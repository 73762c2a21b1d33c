/*
 * Pipeline handler that lets a request opt into retrying on model access contention. When the
 * request carries a retry algorithm in its properties, the whole inner send is handed to
 * IModelAccessRetrier, which runs it once per attempt; otherwise the request passes straight
 * through. The pre and post hooks do nothing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Http;
using Autodesk.Http.Pipeline;
using Autodesk.Revit.CloudWorksharing.Shared;

namespace Autodesk.Revit.CloudWorksharing.Clients.Shared
{
    public class AccessContentionHandler : RestClientPipelineDelegatingHandler
    {
        private readonly IModelAccessRetrier _modelAccessRetrier;
        public AccessContentionHandler(IModelAccessRetrier modelAccessRetrier)
        {
            _modelAccessRetrier = modelAccessRetrier;
        }
        public override async Task InvokeAsync(IRestClientContext context, CancellationToken cancellationToken)
        {
            var request = context.RequestContext.Request;
            if (request.Properties.TryGetValue("ModelAccessContentionRetryAlgo", out var retryPolicy))
            {
                var retryAlgo = retryPolicy as IModelAccessRetryAlgorithm;
                // Each attempt blocks on the inner send with GetResult, which throws the original
                // exception rather than an AggregateException, so the retrier sees the real
                // failure type. The return that follows stops the request from being sent a second
                // time.
                _modelAccessRetrier.Retry(retryAlgo, new Action<IRestClientContext, CancellationToken>((c, t)=> InnerHandler.SendAsync(c, t).GetAwaiter().GetResult()), context, cancellationToken);
                return;
            }
            await InnerHandler.SendAsync(context, cancellationToken).ConfigureAwait(false);
        }
        public override Task PostInvokeAsync(IRestClientContext context, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }
        public override Task PreInvokeAsync(IRestClientContext context, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }
    }
}
