// Stand-in for the vendor HTTP framework: RetryOptions, how often and when a client tries again.
using System;
using System.Collections.Generic;

namespace Autodesk.Http.Retry
{
    public class RetryOptions
    {
        /// <summary>Tries after the first.</summary>
        public int Retries { get; set; } = 3;

        /// <summary>Wait as long as the service's Retry-After header says, when it gives one.</summary>
        public bool RetryAfter { get; set; } = true;

        /// <summary>Wait before try n (from 1) without Retry-After: FirstDelay * 2^(n-1).</summary>
        public TimeSpan FirstDelay { get; set; } = TimeSpan.FromMilliseconds(200);

        /// <summary>Any that says so makes a try worth repeating.</summary>
        public List<IRetryDetectionStrategy> DetectionStrategies { get; } = new List<IRetryDetectionStrategy> { new TransientRetryDetectionStrategy() };
    }
}
