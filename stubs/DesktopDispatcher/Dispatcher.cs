// Stand-in for the desktop UI framework's thread dispatcher (runs where that framework is missing): Dispatcher.
using System.Collections.Generic;
using System.Threading;

namespace System.Windows.Threading
{
    /// <summary>
    /// Queue of work for one thread: BeginInvoke adds, Run executes in priority order (first come
    /// first served within a priority) until InvokeShutdown.
    /// </summary>
    public sealed class Dispatcher
    {
        [ThreadStatic]
        private static Dispatcher _current;
        private readonly PriorityQueue<Delegate, (int, long)> _queue = new();
        private long _sequence;
        private bool _shutdown;

        public static Dispatcher CurrentDispatcher => _current ??= new Dispatcher();

        public bool HasShutdownStarted => _shutdown;

        public void BeginInvoke(DispatcherPriority priority, Delegate method)
        {
            lock (_queue)
            {
                _queue.Enqueue(method, (-(int)priority, _sequence++));
                Monitor.Pulse(_queue);
            }
        }

        public void InvokeShutdown()
        {
            lock (_queue)
            {
                _shutdown = true;
                Monitor.Pulse(_queue);
            }
        }

        /// <summary>Runs the current thread's queue until shutdown.</summary>
        public static void Run()
        {
            var dispatcher = CurrentDispatcher;
            while (true)
            {
                Delegate next = null;
                lock (dispatcher._queue)
                {
                    while (!dispatcher._shutdown && !dispatcher._queue.TryDequeue(out next, out _))
                        Monitor.Wait(dispatcher._queue);
                    if (dispatcher._shutdown)
                        return;
                }
                next.DynamicInvoke();
            }
        }
    }
}
