// Stand-in for the desktop framework's base library (runs where that framework is missing): Dispatcher, one per thread; with no message loop here, work sent to it runs at once on the caller's thread.
using System.Threading.Tasks;

namespace System.Windows.Threading
{
    public sealed class Dispatcher
    {
        [ThreadStatic]
        private static Dispatcher s_current;

        private Dispatcher(System.Threading.Thread thread) => Thread = thread;

        public static Dispatcher CurrentDispatcher => s_current ??= new Dispatcher(System.Threading.Thread.CurrentThread);

        public System.Threading.Thread Thread { get; }

        public bool CheckAccess() => System.Threading.Thread.CurrentThread == Thread;

        public void Invoke(Action callback) => callback();

        public DispatcherOperation InvokeAsync(Action callback) => DispatcherOperation.Run(() => { callback(); return null; });

        public DispatcherOperation BeginInvoke(Delegate method, params object[] args) => DispatcherOperation.Run(() => method.DynamicInvoke(args));
    }
}
