// Stand-in for the CAD host's UI framework: RvtRibbonCombo, the host's ribbon drop-down list.
using Autodesk.Windows;

namespace UIFramework;

public class RvtRibbonCombo : RibbonCombo
{
}
