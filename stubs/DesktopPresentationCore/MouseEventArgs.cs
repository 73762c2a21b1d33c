// Stand-in for the desktop presentation core (runs where that framework is missing): MouseEventArgs, the data of an element's mouse events.
namespace System.Windows.Input
{
    public class MouseEventArgs : RoutedEventArgs
    {
    }
}
