// Stand-in for the desktop presentation core (runs where that framework is missing): CanExecuteRoutedEventArgs, the data of a bound command's availability query; nothing queries commands here, so none is made.
namespace System.Windows.Input
{
    public sealed class CanExecuteRoutedEventArgs : RoutedEventArgs
    {
        private CanExecuteRoutedEventArgs()
        {
        }
    }
}
