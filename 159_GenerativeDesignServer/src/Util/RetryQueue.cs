namespace GenerativeDesignServer.Util;

/// <summary>
/// Work waiting for a worker, taken first by the comparer's order. A job given back for a retry
/// goes in again with its own priority, so it runs before the less urgent work queued since.
/// </summary>
internal class RetryQueue<T>(IComparer<T> comparer)
{
    private readonly PriorityChannel<T> _channel = new(comparer);

    public ValueTask EnqueueAsync(T item, CancellationToken cancellationToken = default) => _channel.Writer.WriteAsync(item, cancellationToken);

    public ValueTask EnqueueRetryAsync(T item) => _channel.Writer.WriteAsync(item);

    public ValueTask<T> GetJobAsync(CancellationToken cancellationToken) => _channel.Reader.ReadAsync(cancellationToken);
}
