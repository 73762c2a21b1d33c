// Stand-in for the desktop UI framework's thread dispatcher (runs where that framework is missing): Window.
using System.Windows.Threading;

namespace System.Windows
{
    public class Window
    {
        public Dispatcher Dispatcher { get; } = Dispatcher.CurrentDispatcher;
    }
}
