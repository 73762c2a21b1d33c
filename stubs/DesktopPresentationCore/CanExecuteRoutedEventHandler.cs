// Stand-in for the desktop presentation core (runs where that framework is missing): CanExecuteRoutedEventHandler, the handler that answers whether a bound command can run.
namespace System.Windows.Input
{
    public delegate void CanExecuteRoutedEventHandler(object sender, CanExecuteRoutedEventArgs e);
}
