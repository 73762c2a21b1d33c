namespace GenerativeDesignServer.Util;

/// <summary>
/// Runs one call of the function at a time: callers that ask while a call is running share its
/// task. Task ends when the owner's token is cancelled or a call fails with an error.
/// </summary>
internal class TaskThrottler<T>
{
    private readonly Func<CancellationToken, Task<T>> _func;
    private readonly CancellationToken _cancellationToken;
    private readonly TaskCompletionSource _lifetime = new(TaskCreationOptions.RunContinuationsAsynchronously);
    private readonly object _lock = new();
    private Task<T>? _current;

    public TaskThrottler(Func<CancellationToken, Task<T>> func, CancellationToken cancellationToken)
    {
        _func = func;
        _cancellationToken = cancellationToken;
        cancellationToken.Register(() => _lifetime.TrySetCanceled(cancellationToken));
    }

    public Task Task => _lifetime.Task;

    /// <summary>The running call, or a new one; the caller's token only stops the caller's wait.</summary>
    public Task<T> GetOrStartTask(CancellationToken cancellationToken)
    {
        lock (_lock)
        {
            if (_current is null || _current.IsCompleted)
            {
                _current = RunAsync();
            }
            return _current.WaitAsync(cancellationToken);
        }
    }

    private async Task<T> RunAsync()
    {
        try
        {
            return await _func(_cancellationToken);
        }
        catch (Exception e) when (e is not OperationCanceledException)
        {
            _lifetime.TrySetException(e);
            throw;
        }
    }
}
