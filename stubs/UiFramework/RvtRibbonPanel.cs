// Stand-in for the CAD host's UI framework: RvtRibbonPanel, the host's kind of ribbon panel.
namespace UIFramework;

public class RvtRibbonPanel : Autodesk.Windows.RibbonPanel
{
}
