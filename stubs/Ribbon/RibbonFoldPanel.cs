// Stand-in for the ribbon library: RibbonFoldPanel, items that fold together inside a panel.
namespace Autodesk.Windows;

public class RibbonFoldPanel : RibbonRowPanel
{
}
