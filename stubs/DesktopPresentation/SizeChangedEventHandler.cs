// Stand-in for the desktop presentation framework (runs where that framework is missing): SizeChangedEventHandler, the handler of an element's size changes.
namespace System.Windows
{
    public delegate void SizeChangedEventHandler(object sender, SizeChangedEventArgs e);
}
