// Stand-in for the desktop presentation framework (runs where that framework is missing): Selector, an items control with a selected item.
namespace System.Windows.Controls.Primitives
{
    public abstract class Selector : ItemsControl
    {
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(Selector));

        public object SelectedItem { get; set; }
    }
}
