// Stand-in for the desktop presentation framework (runs where that framework is missing): RowDefinition, a grid row; nothing sizes it here.
namespace System.Windows.Controls
{
    public class RowDefinition
    {
    }
}
