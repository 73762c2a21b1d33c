/*
 * Pipeline stage that times and logs each REST call it passes on. It opens a logging scope built
 * from the context, awaits the next stage, then stops the stopwatch and logs the event dictionary:
 * at Information on success, or at Error with the exception before rethrowing it. The event is
 * built after the call, so response fields are present when a response arrived.
 */
using System;
using Autodesk.Extensions;
using Autodesk.Http;
using Autodesk.Http.Pipeline;
using Autodesk.Logging;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Autodesk.Management.Client.Logging
{
    public class ManagementLoggingHandler : RestClientPipelineDelegatingHandler
    {
        #region Private Members
        private readonly ILogger _logger;
        private readonly IContextBuilder _contextBuilder;
        private readonly IEventBuilder _eventBuilder;
        #endregion

        #region Constructor
        public ManagementLoggingHandler(ILogger logger, IContextBuilder contextBuilder, IEventBuilder eventBuilder) : base()
        {
            Check.IsNotNull(logger, nameof(logger));
            Check.IsNotNull(contextBuilder, nameof(contextBuilder));
            Check.IsNotNull(eventBuilder, nameof(eventBuilder));

            _logger = logger;
            _contextBuilder = contextBuilder;
            _eventBuilder = eventBuilder;
        }

        /// <summary>
        /// Convenience overload that uses DefaultContextBuilder and ManagementClientEventBuilder.
        /// </summary>
        public ManagementLoggingHandler(ILogger logger) :
            this(logger, new DefaultContextBuilder(), new ManagementClientEventBuilder())
        {}
        #endregion

        #region Methods
        public override async Task InvokeAsync(IRestClientContext context, CancellationToken cancellationToken)
        {
            Stopwatch watch = Stopwatch.StartNew();

            var scopeOpts = _contextBuilder.BuildContext(context);
            // The scope wraps the downstream call and both log calls, so its values attach to
            // either entry.
            using (_logger.BeginScope(scopeOpts))
            {
                try
                {
                    await base.InvokeAsync(context, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

                    watch.Stop();
                    var elapsedMilliseconds = watch.ElapsedMilliseconds;
                    var eventInfo = _eventBuilder.BuildEvent(context, elapsedMilliseconds);
                    // The state argument is the event dictionary itself; the formatter passed is
                    // null.
                    _logger.Log(LogLevel.Information, new EventId(0), eventInfo, null, null);
                }
                catch (Exception ex)
                {
                    watch.Stop();
                    var elapsedMilliseconds = watch.ElapsedMilliseconds;
                    var eventInfo = _eventBuilder.BuildEvent(context, elapsedMilliseconds);
                    // Catching Exception also logs cancellations at Error; the bare throw rethrows
                    // with the original stack trace.
                    _logger.Log(LogLevel.Error, new EventId(0), eventInfo, ex, null);
                    throw;
                }
            }
        }
        #endregion
    }
}
