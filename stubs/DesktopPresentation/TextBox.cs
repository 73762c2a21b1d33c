// Stand-in for the desktop presentation framework (runs where that framework is missing): TextBox, a markup-named text field.
namespace System.Windows.Controls
{
    public class TextBox : Primitives.TextBoxBase
    {
    }
}
