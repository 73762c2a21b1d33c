// Stand-in for the desktop presentation core (runs where that framework is missing): MouseEventHandler, the handler of an element's mouse events.
namespace System.Windows.Input
{
    public delegate void MouseEventHandler(object sender, MouseEventArgs e);
}
