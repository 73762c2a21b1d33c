// Stand-in for the ribbon library: RibbonRowPanel, items stacked in rows inside a panel.
namespace Autodesk.Windows;

public class RibbonRowPanel : RibbonItem
{
    public RibbonItemCollection Items { get; } = new RibbonItemCollection();
}
