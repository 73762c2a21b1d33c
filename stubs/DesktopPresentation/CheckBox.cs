// Stand-in for the desktop presentation framework (runs where that framework is missing): CheckBox, a markup-named check box.
namespace System.Windows.Controls
{
    public class CheckBox : ContentControl
    {
    }
}
