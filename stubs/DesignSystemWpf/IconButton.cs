// Stands in for the design-system library's IconButton: a button that shows an icon.
using System.Windows.Controls;

namespace Autodesk.Weave.Wpf.Controls
{
    public class IconButton : Button
    {
    }
}
