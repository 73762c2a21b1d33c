// Stand-in for the desktop presentation framework (runs where that framework is missing): Selector, an items control with a selected item; selecting raises no SelectionChanged here.
namespace System.Windows.Controls.Primitives
{
    public abstract class Selector : ItemsControl
    {
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(Selector));

        public object SelectedItem { get; set; }

        /// <summary>-1 while nothing is selected.</summary>
        public int SelectedIndex { get; set; } = -1;

        public event SelectionChangedEventHandler SelectionChanged;
    }
}
