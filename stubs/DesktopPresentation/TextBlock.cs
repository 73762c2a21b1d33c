// Stand-in for the desktop presentation framework (runs where that framework is missing): TextBlock, a markup-named block of text.
namespace System.Windows.Controls
{
    public class TextBlock : FrameworkElement
    {
    }
}
