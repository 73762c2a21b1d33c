// Stand-in for the desktop presentation framework (runs where that framework is missing): TextBoxBase, the base of editable text controls; nobody types here, so TextChanged is never raised.
namespace System.Windows.Controls.Primitives
{
    public abstract class TextBoxBase : Control
    {
        public event TextChangedEventHandler TextChanged;
    }
}
