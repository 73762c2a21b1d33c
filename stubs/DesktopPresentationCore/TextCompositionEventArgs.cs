// Stand-in for the desktop presentation core (runs where that framework is missing): TextCompositionEventArgs, the data of an element's text input events.
namespace System.Windows.Input
{
    public class TextCompositionEventArgs : RoutedEventArgs
    {
    }
}
