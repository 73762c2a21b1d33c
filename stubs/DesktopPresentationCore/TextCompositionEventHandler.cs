// Stand-in for the desktop presentation core (runs where that framework is missing): TextCompositionEventHandler, the handler of an element's text input events.
namespace System.Windows.Input
{
    public delegate void TextCompositionEventHandler(object sender, TextCompositionEventArgs e);
}
