// Stand-in for the ribbon library: RibbonItemSize, how large an item is drawn.
namespace Autodesk.Windows;

public enum RibbonItemSize
{
    Standard,
    Large,
}
