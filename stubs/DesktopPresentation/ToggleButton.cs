// Stand-in for the desktop presentation framework (runs where that framework is missing): ToggleButton, a button that stays pressed.
namespace System.Windows.Controls.Primitives
{
    public class ToggleButton : ButtonBase
    {
    }
}
