// Stand-in for the desktop presentation core (runs where that framework is missing): CommandBinding, which ties a command to its handlers; nothing routes commands here, so Executed and CanExecute are never raised.
namespace System.Windows.Input
{
    public class CommandBinding
    {
        public event ExecutedRoutedEventHandler Executed;

        public event CanExecuteRoutedEventHandler CanExecute;
    }
}
