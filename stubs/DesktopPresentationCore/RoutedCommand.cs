// Stand-in for the desktop presentation core (runs where that framework is missing): RoutedCommand, a command that command bindings along the element tree handle.
namespace System.Windows.Input
{
    public class RoutedCommand
    {
    }
}
