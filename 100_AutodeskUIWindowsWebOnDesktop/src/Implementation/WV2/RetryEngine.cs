using System;
using System.Threading.Tasks;

namespace Autodesk.UI.Windows.WebOnDesktop.Implementation.WV2;

/// <summary>
/// Bounded retry engine. The operation signals whether an attempt completed
/// successfully (via return value) rather than throwing, so the engine
/// distinguishes a failed attempt (retry-eligible) from an
/// unexpected exception (propagate).
/// </summary>
internal static class RetryEngine
{
    internal static async Task<bool> ExecuteAsync(
        int maxAttempts,
        Func<int, Task<bool>> operation,
        Func<int, Task>? beforeRetry)
    {
        for (int attempt = 1; attempt <= maxAttempts; attempt++)
        {
            // The hook runs only between attempts, never before the first, and receives the number
            // of the attempt about to start.
            if (attempt > 1 && beforeRetry is not null)
                await beforeRetry(attempt);

            // An exception here stops the loop and propagates; only a false result counts as a
            // retryable failure.
            bool success = await operation(attempt);
            if (success)
                return true;
        }

        // Also reached with no attempt made when maxAttempts is zero or negative.
        return false;
    }
}
