// Stand-in for the desktop framework's base library (runs where that framework is missing): ICollectionView, a filtered and sorted view of a collection.
using System.Collections;

namespace System.ComponentModel
{
    public interface ICollectionView : IEnumerable
    {
        Predicate<object> Filter { get; set; }

        SortDescriptionCollection SortDescriptions { get; }

        bool Contains(object item);

        void Refresh();
    }
}
