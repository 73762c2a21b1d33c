// Stand-in for the ribbon library: RibbonSeparatorStyle, how a separator is drawn.
namespace Autodesk.Windows;

public enum RibbonSeparatorStyle
{
    Line,
    Spacer,
    Invisible,
}
