/*
 * Wraps each REST call in a logging scope built from the call context and times the call. It then
 * logs one event from the event builder: at Debug level on success, or at Error level with the
 * exception on failure. After a failure the exception is rethrown unchanged.
 */
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Extensions;
using Autodesk.Http;
using Autodesk.Http.Pipeline;
using Autodesk.Logging;
using Microsoft.Extensions.Logging;

namespace Autodesk.C4R.Model.Client.Logging
{
  /// <summary>
  /// Handler to add Model based logging context
  /// </summary>
  public class ModelLoggingHandler : RestClientPipelineDelegatingHandler
  {
    private readonly ILogger _logger;
    private readonly IContextBuilder _contextBuilder;
    private readonly IEventBuilder _eventBuilder;

    /// <summary>
    /// Construct
    /// </summary>
    public ModelLoggingHandler(ILogger logger, IContextBuilder contextBuilder, IEventBuilder eventBuilder)
    {
      Check.IsNotNull(logger, nameof(logger));
      Check.IsNotNull(contextBuilder, nameof(contextBuilder));
      Check.IsNotNull(eventBuilder, nameof(eventBuilder));
      _logger = logger;
      _contextBuilder = contextBuilder;
      _eventBuilder = eventBuilder;
    }

    /// <summary>
    /// Construct
    /// </summary>
    public ModelLoggingHandler(ILogger logger)
      : this(logger, new DefaultContextBuilder(), new ModelClientEventBuilder())
    {
    }

    /// <summary>
    /// Invoke
    /// </summary>
    public override async Task InvokeAsync(IRestClientContext context, CancellationToken cancellationToken)
    {
      var stopwatch = Stopwatch.StartNew();
      var data = _contextBuilder.BuildContext(context);

      // The scope spans the downstream call and both log writes, so those entries are written
      // inside it with the context data.
      using (_logger.BeginScope(data))
      {
        try
        {
          // Send request
          await base.InvokeAsync(context, cancellationToken).ConfigureAwait(false);
          // The stopwatch is stopped before the event is built, so the logged duration leaves out
          // event-building time. A call under 1 ms logs 0, and the builder then omits the
          // duration.
          stopwatch.Stop();

          // Track success
          var reqData = _eventBuilder.BuildEvent(context, stopwatch.ElapsedMilliseconds);
          _logger.Log(LogLevel.Debug, 0, reqData, null, null);
        }
        catch (System.Exception x)
        {
          stopwatch.Stop();

          // Track exceptions
          var reqData = _eventBuilder.BuildEvent(context, stopwatch.ElapsedMilliseconds);
          _logger.Log(LogLevel.Error, 0, reqData, x, null);
          // A bare throw keeps the original stack trace. Cancellation exceptions are also caught
          // here and logged as errors before being rethrown.
          throw;
        }
      }
    }
  }
}
