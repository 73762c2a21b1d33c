// Stand-in for the desktop presentation framework (runs where that framework is missing): CollectionViewSource, whose default view of a collection is shared by everyone who asks for it.
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace System.Windows.Data
{
    public class CollectionViewSource
    {
        private static readonly ConditionalWeakTable<object, ICollectionView> s_defaultViews = new ConditionalWeakTable<object, ICollectionView>();

        public static ICollectionView GetDefaultView(object source) => source switch
        {
            ICollectionView view => view,
            IEnumerable collection => s_defaultViews.GetValue(collection, c => new CollectionView((IEnumerable)c)),
            _ => null
        };
    }
}
