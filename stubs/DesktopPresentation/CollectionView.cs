// Stand-in for the desktop presentation framework (runs where that framework is missing): CollectionView, a view of a collection: its items that pass the filter, ordered by the sort
// descriptions (each a property path read from the item).
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace System.Windows.Data
{
    public class CollectionView : ICollectionView
    {
        private readonly IEnumerable m_source;

        public CollectionView(IEnumerable collection) => m_source = collection;

        public Predicate<object> Filter { get; set; }

        public SortDescriptionCollection SortDescriptions { get; } = new SortDescriptionCollection();

        public bool Contains(object item) => m_source.Cast<object>().Contains(item) && (Filter == null || Filter(item));

        /// <summary>Nothing to recompute: the view reads its source each time it is enumerated.</summary>
        public void Refresh()
        {
        }

        public IEnumerator GetEnumerator()
        {
            var items = m_source.Cast<object>().Where(item => Filter == null || Filter(item));
            IOrderedEnumerable<object> sorted = null;
            foreach (var sort in SortDescriptions)
            {
                Func<object, object> key = item => Read(item, sort.PropertyName);
                bool ascending = sort.Direction == ListSortDirection.Ascending;
                sorted = sorted == null
                    ? ascending ? items.OrderBy(key, Comparer<object>.Default) : items.OrderByDescending(key, Comparer<object>.Default)
                    : ascending ? sorted.ThenBy(key, Comparer<object>.Default) : sorted.ThenByDescending(key, Comparer<object>.Default);
            }
            return (sorted ?? items).GetEnumerator();
        }

        private static object Read(object item, string path)
        {
            foreach (string name in (path ?? string.Empty).Split('.', StringSplitOptions.RemoveEmptyEntries))
                item = item?.GetType().GetProperty(name)?.GetValue(item);
            return item;
        }
    }
}
