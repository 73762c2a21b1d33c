// Stand-in for the desktop presentation framework (runs where that framework is missing): ListBox, a list to select from.
namespace System.Windows.Controls
{
    public class ListBox : Primitives.Selector
    {
    }
}
