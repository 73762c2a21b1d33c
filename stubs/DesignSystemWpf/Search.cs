// Stands in for the design-system library's Search box: a text box whose text filters a list.
using System.Windows.Controls;

namespace Autodesk.Weave.Wpf.Controls
{
    public class Search : TextBox
    {
    }
}
