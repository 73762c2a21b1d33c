// Stand-in for the desktop framework's base library (runs where that framework is missing): DispatcherObject, an object bound to a thread's dispatcher.
// With no message loop here, its dispatcher is that of the calling thread (kept beside no object, as the presentation stand-ins' elements do not derive from this class).
namespace System.Windows.Threading
{
    public abstract class DispatcherObject
    {
        public Dispatcher Dispatcher => Dispatcher.CurrentDispatcher;

        public bool CheckAccess() => Dispatcher.CheckAccess();
    }
}
