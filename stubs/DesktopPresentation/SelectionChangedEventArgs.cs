// Stand-in for the desktop presentation framework (runs where that framework is missing): SelectionChangedEventArgs, the data of a selector's selection change.
namespace System.Windows.Controls
{
    public class SelectionChangedEventArgs : RoutedEventArgs
    {
    }
}
