// Stand-in for the vendor's Forge retry-handler library: ForgeRetryHandler, retries 429, 5xx and failures to send (Polly).
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Polly;
using Polly.Retry;

namespace Autodesk.Extensions.Http.ForgeRetry
{
    public sealed class ForgeRetryHandler : DelegatingHandler
    {
        private readonly AsyncRetryPolicy<HttpResponseMessage> _policy;

        public ForgeRetryHandler(ForgeRetryConfig config, ILogger<ForgeRetryHandler> logger = null)
        {
            config ??= new ForgeRetryConfig();
            logger ??= NullLogger<ForgeRetryHandler>.Instance;
            _policy = Policy<HttpResponseMessage>
                .Handle<HttpRequestException>()
                .OrResult(IsTransient)
                .WaitAndRetryAsync(
                    config.RetryCount,
                    (attempt, outcome, _) => RetryAfter(outcome.Result) ?? TimeSpan.FromTicks(config.BaseDelay.Ticks << Math.Min(attempt - 1, 10)),
                    (outcome, wait, attempt, _) =>
                    {
                        logger.LogWarning("Retry {Attempt} in {Wait} after {Status}", attempt, wait, outcome.Result != null ? (int)outcome.Result.StatusCode : (object)outcome.Exception?.Message);
                        outcome.Result?.Dispose();
                        return Task.CompletedTask;
                    });
        }

        /// <summary>408, 429 and 5xx but 501.</summary>
        public static bool IsTransient(HttpResponseMessage response)
        {
            var status = (int)response.StatusCode;
            return status == 408 || status == 429 || (status >= 500 && status != 501);
        }

        private static TimeSpan? RetryAfter(HttpResponseMessage response)
        {
            var retryAfter = response?.Headers.RetryAfter;
            if (retryAfter?.Delta != null)
                return retryAfter.Delta;
            if (retryAfter?.Date != null)
            {
                var wait = retryAfter.Date.Value - DateTimeOffset.UtcNow;
                return wait > TimeSpan.Zero ? wait : TimeSpan.Zero;
            }
            return null;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
            _policy.ExecuteAsync(ct => base.SendAsync(request, ct), cancellationToken);
    }
}
