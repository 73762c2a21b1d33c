// Stand-in for the desktop presentation framework (runs where that framework is missing): StackPanel, a panel that lines its children up.
namespace System.Windows.Controls
{
    public class StackPanel : Panel
    {
    }
}
