/*
 * Collects requests and runs them when Execute is called with the Revit UI application, creating a
 * fresh handler for each request through the factory. Make only enqueues and returns the
 * coordinator so calls can be chained; nothing runs until Execute. A batchable request is skipped
 * while another request of the same type is still queued, so only the last of such duplicates
 * runs.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using Autodesk.Revit.APIUI.Wrappers;
using Microsoft.Extensions.Logging;

namespace Autodesk.Revit.Issues.Management.Eventing
{
    public class RequestCoordinator : IRequestCoordinator
    {
        private readonly IRequestHandlerFactory _requestHandlerFactory;
        private readonly ILogger<RequestCoordinator> _logger;
        private readonly ConcurrentQueue<IRequest> _requests = new ConcurrentQueue<IRequest>();

        public RequestCoordinator(IRequestHandlerFactory requestHandlerFactory, ILogger<RequestCoordinator> logger)
        {
            _requestHandlerFactory = requestHandlerFactory;
            _logger = logger;
        }

        public string GetName()
        {
            return "Revit BIM 360 Issues Add-in";
        }

        public IRequestCoordinator Make(IRequest request)
        {
            this._requests.Enqueue(request);

            return this;
        }

        public void Execute(IUIApplication uiApplication)
        {
            if (uiApplication is null)
                throw new ArgumentNullException(nameof(uiApplication));

            var request = this.Take();

            while (request != null)
            {
                try
                {
                    // Example: with Reload, Reload and Help queued, the first Reload is skipped
                    // because another Reload is still waiting, the second Reload runs, and Help
                    // runs if it is not batchable or is the only Help in the queue.
                    if (!request.IsBatchable || this._requests.All(x => x.GetType() != request.GetType()))
                    {
                        _logger.LogInformation($"Executing request of type {request.GetType().FullName}");
                        var handler = this._requestHandlerFactory.Create(request);
                        handler.Execute(uiApplication);
                    }
                    else
                    {
                        _logger.LogInformation($"Skipping request of type {request.GetType().FullName}");
                    }
                }
                catch (Exception ex)
                {
                    this.Log(ex, request);
                    // The error is logged and rethrown, which ends the loop; any requests still
                    // queued stay there until the next Execute.
                    throw;
                }

                request = this.Take();
            }
        }

        private void Log(Exception exception, IRequest request)
        {
            _logger.LogError(exception, $"Error occurred while executing request: {request}");
        }

        private IRequest Take()
        {
            // On an empty queue TryDequeue leaves result null, and that null ends the loop in
            // Execute.
            this._requests.TryDequeue(out var result);
            return result;
        }
    }
}
