// Stand-in for the desktop framework's base library (runs where that framework is missing): SortDescriptionCollection, a view's sort keys, first key first.
using System.Collections.ObjectModel;

namespace System.ComponentModel
{
    public class SortDescriptionCollection : Collection<SortDescription>
    {
    }
}
