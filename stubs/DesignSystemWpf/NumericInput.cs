// Stands in for the design-system library's NumericInput: a text box for a number.
using System.Windows.Controls;

namespace Autodesk.Weave.Wpf.Controls
{
    public class NumericInput : TextBox
    {
    }
}
