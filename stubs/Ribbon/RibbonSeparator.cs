// Stand-in for the ribbon library: RibbonSeparator, a line or gap between items.
namespace Autodesk.Windows;

public class RibbonSeparator : RibbonItem
{
    public RibbonSeparatorStyle SeparatorStyle { get; set; }
}
