using System;
using System.Threading;

namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// The thread the host commits on, captured at start-up; work from other threads is sent to it.
    /// </summary>
    class ProviderDispatcher
    {
        private readonly Thread thread;
        private readonly SynchronizationContext context;

        internal ProviderDispatcher()
        {
            thread = Thread.CurrentThread;
            context = SynchronizationContext.Current;
            Current = this;
        }

        internal static ProviderDispatcher Current { get; private set; }

        internal bool CheckAccess()
        {
            return Thread.CurrentThread == thread;
        }

        internal ProviderDispatcher Dispatcher
        {
            get { return this; }
        }

        /// <summary>
        /// Runs the action on the commit thread when it has a synchronization context, else on the calling thread.
        /// </summary>
        internal void Invoke(Action action)
        {
            if (context != null)
                context.Send(_ => action(), null);
            else
                action();
        }
    }
}
