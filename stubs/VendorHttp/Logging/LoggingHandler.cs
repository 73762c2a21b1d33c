// Stand-in for the vendor HTTP framework: LoggingHandler, logs each request's event inside its context scope.
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Http;
using Autodesk.Http.Pipeline;
using Autodesk.Logging;
using Microsoft.Extensions.Logging;

namespace Autodesk.Http.Logging
{
    public class LoggingHandler : RestClientPipelineDelegatingHandler
    {
        private readonly ILogger _logger;
        private readonly IContextBuilder _contextBuilder;
        private readonly IEventBuilder _eventBuilder;

        public LoggingHandler(ILoggerFactory loggerFactory, IContextBuilder contextBuilder, IEventBuilder eventBuilder)
        {
            _logger = loggerFactory.CreateLogger(GetType().FullName);
            _contextBuilder = contextBuilder;
            _eventBuilder = eventBuilder;
        }

        /// <summary>Debug event on success, Error event with the exception on failure (rethrown).</summary>
        public override async Task InvokeAsync(IRestClientContext context, CancellationToken cancellationToken)
        {
            var watch = Stopwatch.StartNew();
            using (_logger.BeginScope(_contextBuilder.BuildContext(context)))
            {
                try
                {
                    await base.InvokeAsync(context, cancellationToken).ConfigureAwait(false);
                    _logger.Log(LogLevel.Debug, 0, _eventBuilder.BuildEvent(context, watch.ElapsedMilliseconds), null, (s, e) => string.Join(", ", s));
                }
                catch (Exception ex)
                {
                    _logger.Log(LogLevel.Error, 0, _eventBuilder.BuildEvent(context, watch.ElapsedMilliseconds), ex, (s, e) => string.Join(", ", s));
                    throw;
                }
            }
        }
    }
}
