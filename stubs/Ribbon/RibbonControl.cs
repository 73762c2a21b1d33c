// Stand-in for the ribbon library: RibbonControl, the ribbon with its tabs.
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Autodesk.Windows;

public class RibbonControl
{
    public ObservableCollection<RibbonTab> Tabs { get; } = new ObservableCollection<RibbonTab>();

    /// <summary>The tab with the given id, or null.</summary>
    public RibbonTab FindTab(string id) => Tabs.FirstOrDefault(tab => string.Equals(tab.Id, id, StringComparison.Ordinal));
}
