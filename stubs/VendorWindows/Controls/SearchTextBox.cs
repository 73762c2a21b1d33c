// Stand-in for the vendor's desktop window library: SearchTextBox, a text box for search terms.
using System.Windows.Controls;

namespace Autodesk.UI.Windows.Controls
{
    public class SearchTextBox : TextBox
    {
    }
}
