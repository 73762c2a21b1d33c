// Stand-in for the desktop presentation framework (runs where that framework is missing): FrameworkElement, which the add-in framework's control factory names as a type constraint; nothing lays elements out here, so Loaded and Unloaded are never raised.
namespace System.Windows
{
    public class FrameworkElement : UIElement
    {
        public event RoutedEventHandler Loaded;

        public event RoutedEventHandler Unloaded;
    }
}
