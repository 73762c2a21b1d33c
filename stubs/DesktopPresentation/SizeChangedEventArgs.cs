// Stand-in for the desktop presentation framework (runs where that framework is missing): SizeChangedEventArgs, the data of an element's size change; nothing lays elements out here, so none is made.
namespace System.Windows
{
    public class SizeChangedEventArgs : RoutedEventArgs
    {
        private SizeChangedEventArgs()
        {
        }
    }
}
