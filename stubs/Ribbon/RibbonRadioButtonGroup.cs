// Stand-in for the ribbon library: RibbonRadioButtonGroup, toggle buttons of which one is pressed.
namespace Autodesk.Windows;

public class RibbonRadioButtonGroup : RibbonListButton
{
}
