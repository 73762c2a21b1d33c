using System;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.UI.Windows.WebOnDesktop.Implementation.WV2;

/// <summary>
/// Opt-in async gate that serializes a *successful* first initialization so
/// concurrent cold starts in one process don't race each other.
///
/// Semantics: callers may always proceed when the gate is disabled. When
/// enabled, the first caller runs the action under the gate; subsequent
/// callers wait. If the first action fails, the gate is cleared so the
/// next attempt may retry the gated action (avoids permanently serializing
/// a failed state).
/// </summary>
internal sealed class FirstInitializationGatePolicy
{
    /// <summary>
    /// Holds one slot, so at most one caller runs the gated action at a time until a first success
    /// is recorded.
    /// </summary>
    private readonly SemaphoreSlim _firstInitGate = new(1, 1);
    /// <summary>
    /// Volatile so the unlocked fast-path read sees a completion set by another thread without
    /// taking the semaphore.
    /// </summary>
    private volatile bool _firstInitCompleted;

    /// <summary>
    /// Runs the specified action using the first-initialization gate policy.
    /// </summary>
    /// <param name="enabled">Indicates whether the first-initialization gate should be used.</param>
    /// <param name="action">The asynchronous action to execute.</param>
    /// <returns>A task that represents the asynchronous operation. The task result is <see langword="true"/> if the action completes successfully; otherwise, <see langword="false"/>.</returns>
    internal async Task<bool> ExecuteAsync(bool enabled, Func<Task<bool>> action)
    {
        // Fast path: once any gated action has succeeded, or the gate is off, callers run
        // concurrently with no waiting.
        if (!enabled || _firstInitCompleted)
            return await action();

        await _firstInitGate.WaitAsync();
        bool acquired = true;
        try
        {
            // Re-checked under the gate because a caller that waited may find the first success
            // was recorded while it was queued.
            if (_firstInitCompleted)
            {
                // Released before running the action so late arrivals do not serialize behind each
                // other; acquired is cleared so finally does not release twice.
                _firstInitGate.Release();
                acquired = false;
                return await action();
            }

            bool success = await action();
            // Only success closes the gate; after a false result the next waiter runs the action
            // under the gate again.
            if (success)
                _firstInitCompleted = true;
            return success;
        }
        finally
        {
            if (acquired)
                _firstInitGate.Release();
        }
    }
}
