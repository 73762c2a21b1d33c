// Stand-in for the ribbon library: RibbonItemCollection, the ordered items of a panel, row or list.
using System.Collections.ObjectModel;

namespace Autodesk.Windows;

public class RibbonItemCollection : ObservableCollection<RibbonItem>
{
}
