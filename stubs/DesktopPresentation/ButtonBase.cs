// Stand-in for the desktop presentation framework (runs where that framework is missing): ButtonBase, a control the user clicks; nobody clicks here, so Click is never raised.
namespace System.Windows.Controls.Primitives
{
    public abstract class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;
    }
}
