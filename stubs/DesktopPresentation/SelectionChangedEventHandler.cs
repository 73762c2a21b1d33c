// Stand-in for the desktop presentation framework (runs where that framework is missing): SelectionChangedEventHandler, the handler of a selector's selection change.
namespace System.Windows.Controls
{
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}
