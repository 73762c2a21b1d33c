// Stand-in for the vendor's Forge retry-handler library: ForgeRetryConfig, how often and how long to wait.
using System;

namespace Autodesk.Extensions.Http.ForgeRetry
{
    public sealed class ForgeRetryConfig
    {
        /// <summary>Tries after the first.</summary>
        public int RetryCount { get; set; } = 3;

        /// <summary>Wait before try n (from 1) when the answer gives no Retry-After: BaseDelay * 2^(n-1).</summary>
        public TimeSpan BaseDelay { get; set; } = TimeSpan.FromMilliseconds(500);
    }
}
