// Stand-in for the desktop presentation core (runs where that framework is missing): ExecutedRoutedEventHandler, the handler that runs a bound command.
namespace System.Windows.Input
{
    public delegate void ExecutedRoutedEventHandler(object sender, ExecutedRoutedEventArgs e);
}
