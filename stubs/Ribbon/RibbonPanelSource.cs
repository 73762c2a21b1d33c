// Stand-in for the ribbon library: RibbonPanelSource, the title and items of a panel.
namespace Autodesk.Windows;

public class RibbonPanelSource
{
    public string Id { get; set; }

    public string Name { get; set; }

    public string Title { get; set; }

    public string Description { get; set; }

    public RibbonItemCollection Items { get; } = new RibbonItemCollection();
}
