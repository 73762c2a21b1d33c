// Stand-in for the desktop presentation framework (runs where that framework is missing): Hyperlink, a link inside a text block; nobody clicks here, so Click is never raised.
namespace System.Windows.Documents
{
    public class Hyperlink
    {
        public event RoutedEventHandler Click;
    }
}
