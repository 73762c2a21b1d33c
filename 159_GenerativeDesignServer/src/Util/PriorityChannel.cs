/*
 * Implements a Channel whose reader returns items in priority order rather than arrival order,
 * using the given comparer on the items themselves. Writes enqueue under a lock and wake the
 * readers parked in WaitToReadAsync, each held as a ReadTaskOperation that is completed with true.
 * TryRead then dequeues the item that ranks lowest by the comparer. Writes never block and are
 * always accepted, so the queue has no capacity limit.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Channels;

namespace GenerativeDesignServer.Util;

internal class PriorityChannel<T> : Channel<T>
{
    /// <summary>
    /// Each item is its own priority, and PriorityQueue dequeues the lowest by the comparer first.
    /// </summary>
    private readonly PriorityQueue<T, T> _queue;
    private readonly Queue<ReadTaskOperation<bool>> _blockedReads = new();
    private readonly object _lock = new();

    public PriorityChannel(IComparer<T> comparer)
    {
        _queue = new PriorityQueue<T, T>(comparer);

        Reader = new PriorityChannelReader(this);
        Writer = new PriorityChannelWriter(this);
    }

    /// <summary>
    /// Wraps one parked WaitToReadAsync call: cancelling its token cancels the task, and
    /// TryComplete delivers the result only if that has not happened.
    /// </summary>
    class ReadTaskOperation<TRead> {
        public readonly CancellationToken _cancellationToken;
        private readonly CancellationTokenRegistration _reg;
        private readonly TaskCompletionSource<TRead> _completionSource;

        public ReadTaskOperation(TaskCompletionSource<TRead> completionSource, CancellationToken cancellationToken)
        {
            _cancellationToken = cancellationToken;
            _completionSource = completionSource;
            _reg = _cancellationToken.Register(() => {
                _completionSource.TrySetCanceled(_cancellationToken);
            });
        }

        public bool TryComplete(TRead item)
        {
            // The token is checked directly after unregistering, so a cancel requested before this
            // point still ends as cancelled rather than true.
            _reg.Unregister();
            var task = _completionSource.Task;
            if (_cancellationToken.IsCancellationRequested)
            {
                _completionSource.TrySetCanceled(_cancellationToken);
                return false;
            }

            if (task.IsCanceled || task.IsFaulted) {
                return false;
            }
            return _completionSource.TrySetResult(item);
        }

        public async ValueTask<TRead> TaskOfT()
        {
            var tresult = await _completionSource.Task;
            return tresult;
        }
    }

    class PriorityChannelReader : ChannelReader<T>
    {
        private readonly PriorityChannel<T> _channel;

        public PriorityChannelReader(PriorityChannel<T> channel)
        {
            _channel = channel;
        }

        public override bool TryRead([MaybeNullWhen(false)] out T item)
        {
            lock (_channel._lock)
            {
                return _channel._queue.TryDequeue(out item, out _);
            }
        }

        public override ValueTask<bool> WaitToReadAsync(CancellationToken cancellationToken = default)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return ValueTask.FromCanceled<bool>(cancellationToken);
            }

            // Unlocked fast path; if it misses, the check is repeated under the lock so a write
            // landing between this check and parking is not lost.
            if (_channel._queue.Count > 0)
            {
                return new ValueTask<bool>(true);
            }

            lock (_channel._lock)
            {
                if (_channel._queue.Count > 0)
                {
                    return new ValueTask<bool>(true);
                }

                // RunContinuationsAsynchronously keeps the reader's continuation from running
                // inline inside the writer's lock when TryWrite completes it.
                var op = new ReadTaskOperation<bool>(new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously), cancellationToken);
                _channel._blockedReads.Enqueue(op);
                // Completion only says an item was present; another reader may have dequeued it
                // before this reader's TryRead runs.
                return op.TaskOfT();
            }
        }
    }

    class PriorityChannelWriter : ChannelWriter<T>
    {
        private readonly PriorityChannel<T> _channel;

        public PriorityChannelWriter(PriorityChannel<T> channel)
        {
            _channel = channel;
        }

        public override bool TryWrite(T item)
        {
            lock (_channel._lock)
            {
                _channel._queue.Enqueue(item, item);
                // The queue count does not drop inside this loop, so a single item wakes every
                // parked reader. Readers whose token was cancelled are dequeued and discarded here
                // as well.
                while (_channel._queue.Count > 0 && _channel._blockedReads.TryDequeue(out var ret)) {
                    ret.TryComplete(true);
                }
            }

            return true;
        }

        /// <summary>
        /// Reports writable unless the token is already cancelled, so writers never wait.
        /// </summary>
        public override ValueTask<bool> WaitToWriteAsync(CancellationToken cancellationToken = default)
            => new(!cancellationToken.IsCancellationRequested);
    }
}
