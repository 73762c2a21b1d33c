// Stand-in for the desktop presentation core (runs where that framework is missing): KeyEventArgs, the data of an element's key events; no key is pressed here, so none is made.
namespace System.Windows.Input
{
    public class KeyEventArgs : RoutedEventArgs
    {
        private KeyEventArgs()
        {
        }
    }
}
