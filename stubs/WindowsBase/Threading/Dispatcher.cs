// Stand-in for the desktop framework's base library (runs where that framework is missing): Dispatcher, one per thread; with no message loop here, work sent to it runs at once on the caller's thread, except work begun with a priority, which waits in the thread's queue for its loop (Run).
using System.Collections.Generic;
using System.Threading.Tasks;

namespace System.Windows.Threading
{
    public sealed class Dispatcher
    {
        [ThreadStatic]
        private static Dispatcher s_current;
        private readonly PriorityQueue<Delegate, (int, long)> _queue = new();
        private long _sequence;
        private bool _shutdown;

        private Dispatcher(System.Threading.Thread thread) => Thread = thread;

        public static Dispatcher CurrentDispatcher => s_current ??= new Dispatcher(System.Threading.Thread.CurrentThread);

        public System.Threading.Thread Thread { get; }

        public bool CheckAccess() => System.Threading.Thread.CurrentThread == Thread;

        public void Invoke(Action callback) => callback();

        public DispatcherOperation InvokeAsync(Action callback) => DispatcherOperation.Run(() => { callback(); return null; });

        public DispatcherOperation BeginInvoke(Delegate method, params object[] args) => DispatcherOperation.Run(() => method.DynamicInvoke(args));

        /// <summary>Queues the work: the loop runs it in priority order, first come first served within a priority.</summary>
        public void BeginInvoke(DispatcherPriority priority, Delegate method)
        {
            lock (_queue)
            {
                _queue.Enqueue(method, (-(int)priority, _sequence++));
                System.Threading.Monitor.Pulse(_queue);
            }
        }

        public void InvokeShutdown()
        {
            lock (_queue)
            {
                _shutdown = true;
                System.Threading.Monitor.Pulse(_queue);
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
                        System.Threading.Monitor.Wait(dispatcher._queue);
                    if (dispatcher._shutdown)
                        return;
                }
                next.DynamicInvoke();
            }
        }
    }
}
