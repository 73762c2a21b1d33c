// Stand-in for the desktop presentation core (runs where that framework is missing): ExecutedRoutedEventArgs, the data of a command run through a command binding; nothing runs commands here, so none is made.
namespace System.Windows.Input
{
    public sealed class ExecutedRoutedEventArgs : RoutedEventArgs
    {
        private ExecutedRoutedEventArgs()
        {
        }
    }
}
