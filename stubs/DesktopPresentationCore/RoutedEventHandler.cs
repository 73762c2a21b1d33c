// Stand-in for the desktop presentation core (runs where that framework is missing): RoutedEventHandler, the handler of an element's events.
namespace System.Windows
{
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
}
