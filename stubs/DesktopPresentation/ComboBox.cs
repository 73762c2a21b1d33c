// Stand-in for the desktop presentation framework (runs where that framework is missing): ComboBox, a drop-down list to select from.
namespace System.Windows.Controls
{
    public class ComboBox : Primitives.Selector
    {
    }
}
