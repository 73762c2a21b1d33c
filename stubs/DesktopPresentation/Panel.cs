// Stand-in for the desktop presentation framework (runs where that framework is missing): Panel, an element that holds child elements; nothing arranges them here.
namespace System.Windows.Controls
{
    public abstract class Panel : FrameworkElement
    {
        public UIElementCollection Children { get; } = new UIElementCollection();
    }
}
