// Stand-in for the CAD host's data-model API: RevitEventArgs.
namespace Autodesk.Revit.DB.Events
{
    public class RevitEventArgs : System.EventArgs
    {
        private readonly object m_proxy;

        public RevitEventArgs()
        {
        }

        /// <summary>Arguments over the native proxy the host raised the event with.</summary>
        protected RevitEventArgs(object proxy) => m_proxy = proxy;

        public dynamic getProxy() => m_proxy;

        public bool Cancellable { get; protected set; }

        public bool IsCancelled { get; private set; }

        public void Cancel()
        {
            if (!Cancellable) throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "The event can't be cancelled.");
            IsCancelled = true;
        }
    }
}
