// Stand-in for the desktop presentation framework (runs where that framework is missing): ItemsControl, a control that shows the items of a collection.
using System.Collections;

namespace System.Windows.Controls
{
    public class ItemsControl : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsControl));

        public IEnumerable ItemsSource { get; set; }
    }
}
