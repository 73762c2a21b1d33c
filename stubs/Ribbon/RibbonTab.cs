// Stand-in for the ribbon library: RibbonTab, a tab of panels.
using System.Collections.ObjectModel;

namespace Autodesk.Windows;

public class RibbonTab
{
    public string Id { get; set; }

    public string Name { get; set; }

    public string Title { get; set; }

    public bool IsVisible { get; set; } = true;

    public bool IsEnabled { get; set; } = true;

    public ObservableCollection<RibbonPanel> Panels { get; } = new ObservableCollection<RibbonPanel>();

    public override string ToString() => $"RibbonTab {Id} \"{Title}\"";
}
