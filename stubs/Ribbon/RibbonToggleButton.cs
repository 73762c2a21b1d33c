// Stand-in for the ribbon library: RibbonToggleButton, a button that stays pressed until pressed again.
namespace Autodesk.Windows;

public class RibbonToggleButton : RibbonButton
{
}
