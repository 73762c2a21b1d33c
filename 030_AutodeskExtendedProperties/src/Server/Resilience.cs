/*
 * Runs web-service calls through one shared Polly pipeline built once in the static constructor.
 * Strategies nest in the order added, so a call passes a 30-second overall timeout, then up to
 * three retries, then a circuit breaker, then a 5-second per-attempt timeout. The retry and
 * breaker predicates classify both exceptions and HttpResponseMessage results by status code.
 * Timeout and open-circuit rejections that escape the pipeline are rethrown as
 * ExecutionTerminatedException.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.AecRepository.Elements.Generated.Entities;
using Polly;
using Polly.CircuitBreaker;
using Polly.Retry;
using Polly.Timeout;

namespace Autodesk.ExtendedProperties.Server
{
    internal static class Resilience
    {
        internal static async ValueTask<T> ExecuteAsync<T>(
            Func<CancellationToken, ValueTask<T>> func,
            CancellationToken token = default)
        {
            try
            {
                // The pipeline is static, so every caller shares the same circuit-breaker state.
                return await m_pipeline.ExecuteAsync(func, token);
            }
            catch(Exception e) when (e is TimeoutRejectedException || e is BrokenCircuitException)
            {
                // Reached when the overall timeout expires or retries run out on a timeout or open
                // circuit; other exceptions, such as a non-retryable HTTP error, propagate
                // unchanged.
                throw new ExecutionTerminatedException();
            }
        }

        private static readonly ResiliencePipeline m_pipeline;

        static Resilience()
        {
            // The call order fixes the nesting: moving the per-call timeout outside the retry
            // would make one 5-second limit cover all attempts.
            var builder = new ResiliencePipelineBuilder();
            TimeoutPolicy.AddOverallTimeout(builder);
            RetryPolicy.AddRetry(builder);
            CircuitBreakerPolicy.AddCircuitBreaker(builder);
            TimeoutPolicy.AddPerCallTimeout(builder);
            m_pipeline = builder.Build();
        }
    }

    internal static class RetryPolicy
    {
        internal static void AddRetry(ResiliencePipelineBuilder builder)
        {
            // Three retries means at most four attempts in total, all inside the 30-second overall
            // timeout.
            builder.AddRetry(new RetryStrategyOptions
            {
                MaxRetryAttempts = 3,
                ShouldHandle = ShouldHandle,
                DelayGenerator = GenerateDelay,
            });
        }

        private static ValueTask<bool> ShouldHandle(RetryPredicateArguments<object> args)
        {
            var result = args.Outcome;
            
            if (result.Exception is not null)
            {
                // An HttpRequestException without a status code is judged as if the server
                // returned 500; per-attempt timeouts and open-circuit rejections are always
                // retried, and unlisted exception types never are.
                return result.Exception switch
                {
                    HttpRequestException http =>
                        ValueTaskHelper.From(HTTPStatusCodes.CanRetry(http.StatusCode ?? HttpStatusCode.InternalServerError)),
                    AecRepositoryException aec =>
                        ValueTaskHelper.From(HTTPStatusCodes.CanRetry((HttpStatusCode)aec.StatusCode)),
                    BrokenCircuitException _ => ValueTaskHelper.From(true),
                    TimeoutRejectedException _ => ValueTaskHelper.From(true),
                    _ => ValueTaskHelper.From(false)
                };
            }

            // A completed call returning a response message is retried according to its status
            // code alone.
            if(result.Result is HttpResponseMessage httpResult)
            {
                return ValueTaskHelper.From(HTTPStatusCodes.CanRetry(httpResult.StatusCode));
            }

            return ValueTaskHelper.From(false);
        }

        /// <summary>
        /// Before each retry, an open circuit waits for its RetryAfter or the 10-second break
        /// duration; otherwise the delay doubles, 1.5 s, 3 s and 6 s for AttemptNumber 0, 1 and 2,
        /// each plus up to 0.5 s of random jitter.
        /// </summary>
        private static ValueTask<TimeSpan?> GenerateDelay(RetryDelayGeneratorArguments<object> args)
        {
            TimeSpan delay = args.Outcome.Exception switch
            {
                BrokenCircuitException circuit => circuit.RetryAfter ?? CircuitBreakerPolicy.CircuitBreakerBreakDuration,
                _ => TimeSpan.FromMilliseconds(1.5e3 * Math.Pow(2, args.AttemptNumber))
            };

            // Add jitter
            delay += TimeSpan.FromMilliseconds(500 * Random.Shared.NextDouble());

            return ValueTaskHelper.From(delay);
        }
    }

    internal static class CircuitBreakerPolicy
    {
        /// <summary>
        /// Shared with GenerateDelay so a retry after a broken circuit waits about as long as the
        /// circuit stays open.
        /// </summary>
        internal static readonly TimeSpan CircuitBreakerBreakDuration = TimeSpan.FromSeconds(10);

        internal static void AddCircuitBreaker(ResiliencePipelineBuilder builder)
        {
            // The circuit opens when at least 25% of at least 10 calls in a 10-second window are
            // handled failures, then rejects calls for 10 seconds; 3 failures in 12 calls opens
            // it, 2 in 12 does not.
            builder.AddCircuitBreaker(new CircuitBreakerStrategyOptions
            {
                FailureRatio = 0.25,
                SamplingDuration = TimeSpan.FromSeconds(10),
                MinimumThroughput = 10,
                BreakDuration = CircuitBreakerPolicy.CircuitBreakerBreakDuration,
                ShouldHandle = ShouldHandle
            });
        }

        /// <summary>
        /// Counts as failures only status codes 500 through 599, from an exception or a response,
        /// plus HTTP failures with no status code; other exception types, including per-call
        /// timeouts, never count.
        /// </summary>
        private static ValueTask<bool> ShouldHandle(CircuitBreakerPredicateArguments<object> args)
        {
            var result = args.Outcome;

            var statusCode = HttpStatusCode.OK;
            if (result.Exception is not null)
            {
                switch (result.Exception)
                {
                    case HttpRequestException http:
                    {
                        if (http.StatusCode is { } http_status_code)
                        {
                            statusCode = http_status_code;
                            break;
                        }
                        
                        // All other errors like Bad Request HTTP.SYS/2.0, there is no http status code,
                        // so we should open the circuit
                        
                        return ValueTaskHelper.From(true);
                    }
                        
                    case AecRepositoryException aec:
                        statusCode = (HttpStatusCode)aec.StatusCode;
                        break;
                    default:
                        return ValueTaskHelper.From(false);
                }
            }

            if(result.Result is HttpResponseMessage httpResult)
            {
                statusCode = httpResult.StatusCode;
            }
            
            // statusCode stays OK when there is neither a counted exception nor a response
            // message, which falls outside 500..599.
            return ValueTaskHelper.From((int)statusCode is >= (int)HttpStatusCode.InternalServerError and < (int)HttpStatusCode.InternalServerError + 100);
        }
    }

    internal static class TimeoutPolicy
    {
        internal static void AddOverallTimeout(ResiliencePipelineBuilder builder)
        {
            // This outer limit covers all attempts and retry delays together, so it can end a call
            // before all three retries run.
            AddTimeout(builder, TimeSpan.FromSeconds(30));
        }

        internal static void AddPerCallTimeout(ResiliencePipelineBuilder builder)
        {
            AddTimeout(builder, TimeSpan.FromSeconds(5));
        }

        private static void AddTimeout(ResiliencePipelineBuilder builder, TimeSpan span)
        {
            builder.AddTimeout(span);
        }
    }

    /// <summary>
    /// The message is the same whichever Polly exception was caught, and that exception is not kept
    /// as InnerException.
    /// </summary>
    internal sealed class ExecutionTerminatedException : Exception
    {
        public override string Message =>
            "Resiliency pipeline terminated execution.";
        public ExecutionTerminatedException(){}
    }
    
    /// <summary>
    /// Wraps plain values as completed ValueTasks for the Polly callbacks; the TimeSpan overload
    /// widens to TimeSpan?, as DelayGenerator expects.
    /// </summary>
    internal static class ValueTaskHelper
    {
        internal static ValueTask<bool> From(bool result)
        {
            return (new(result));
        }

        internal static ValueTask<TimeSpan?> From(TimeSpan span)
        {
            return new(span);
        }
    }
}
