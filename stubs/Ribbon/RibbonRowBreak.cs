// Stand-in for the ribbon library: RibbonRowBreak, ends a row of small items.
namespace Autodesk.Windows;

public class RibbonRowBreak : RibbonItem
{
}
