// Stand-in for the desktop framework's base library (runs where that framework is missing): DispatcherObject, an object bound to the dispatcher of the thread that made it.
namespace System.Windows.Threading
{
    public abstract class DispatcherObject
    {
        public Dispatcher Dispatcher { get; } = Dispatcher.CurrentDispatcher;

        public bool CheckAccess() => Dispatcher.CheckAccess();
    }
}
