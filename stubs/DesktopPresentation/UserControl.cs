// Stand-in for the desktop presentation framework (runs where that framework is missing): UserControl, the base of the web-view controls that add-in panes hold.
namespace System.Windows.Controls
{
    public class UserControl : ContentControl
    {
    }
}
