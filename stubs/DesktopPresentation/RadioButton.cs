// Stand-in for the desktop presentation framework (runs where that framework is missing): RadioButton, one choice of a group.
namespace System.Windows.Controls
{
    public class RadioButton : Primitives.ToggleButton
    {
    }
}
