// Stand-in for the ribbon library: RibbonPanelBreak, starts the part of a panel that slides out.
namespace Autodesk.Windows;

public class RibbonPanelBreak : RibbonItem
{
}
