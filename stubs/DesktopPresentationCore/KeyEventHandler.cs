// Stand-in for the desktop presentation core (runs where that framework is missing): KeyEventHandler, the handler of an element's key events.
namespace System.Windows.Input
{
    public delegate void KeyEventHandler(object sender, KeyEventArgs e);
}
