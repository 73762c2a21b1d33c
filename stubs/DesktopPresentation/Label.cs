// Stand-in for the desktop presentation framework (runs where that framework is missing): Label, a markup-named caption.
namespace System.Windows.Controls
{
    public class Label : ContentControl
    {
    }
}
