// Stand-in for the desktop presentation framework (runs where that framework is missing): TextChangedEventHandler, the handler of a text box's text change.
namespace System.Windows.Controls
{
    public delegate void TextChangedEventHandler(object sender, TextChangedEventArgs e);
}
