// Stand-in for the desktop presentation framework (runs where that framework is missing): TextChangedEventArgs, the data of a text box's text change.
namespace System.Windows.Controls
{
    public class TextChangedEventArgs : RoutedEventArgs
    {
    }
}
