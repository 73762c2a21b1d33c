// Stand-in for the vendor HTTP framework: RetryHandler, sends again after transient failures, honouring Retry-After.
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Http;
using Autodesk.Http.Pipeline;

namespace Autodesk.Http.Retry
{
    public class RetryHandler : RestClientPipelineDelegatingHandler
    {
        private readonly RetryOptions _options;

        public RetryHandler(RetryOptions options)
        {
            _options = options ?? new RetryOptions();
        }

        /// <summary>Raised before each repeated try with the try's number (from 1) and the wait.</summary>
        public event Action<IRestClientContext, int, TimeSpan> Retrying;

        public override async Task InvokeAsync(IRestClientContext context, CancellationToken cancellationToken)
        {
            for (int attempt = 0; ; attempt++)
            {
                Exception failure = null;
                try
                {
                    await base.InvokeAsync(context, cancellationToken).ConfigureAwait(false);
                }
                catch (Exception ex) when (attempt < _options.Retries && !(ex is OperationCanceledException && cancellationToken.IsCancellationRequested))
                {
                    failure = ex;
                }
                if (attempt >= _options.Retries || !_options.DetectionStrategies.Any(s => s.ShouldRetry(context, failure, cancellationToken)))
                {
                    if (failure != null)
                        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
                    return;
                }
                var delay = DelayBefore(attempt + 1, context.ResponseContext.HttpResponse);
                Retrying?.Invoke(context, attempt + 1, delay);
                await Task.Delay(delay, cancellationToken).ConfigureAwait(false);
            }
        }

        private TimeSpan DelayBefore(int attempt, HttpResponseMessage response)
        {
            var retryAfter = response?.Headers.RetryAfter;
            if (_options.RetryAfter && retryAfter != null)
            {
                if (retryAfter.Delta.HasValue)
                    return retryAfter.Delta.Value;
                if (retryAfter.Date.HasValue)
                {
                    var wait = retryAfter.Date.Value - DateTimeOffset.UtcNow;
                    return wait > TimeSpan.Zero ? wait : TimeSpan.Zero;
                }
            }
            return TimeSpan.FromTicks(_options.FirstDelay.Ticks << Math.Min(attempt - 1, 10));
        }
    }
}
