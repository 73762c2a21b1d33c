/*
 * An ItemsControl with a bindable Title that, once loaded, finds the template's ScrollViewer named
 * "Scroller".
 */
using System.Windows;
using System.Windows.Controls;

namespace MigrationCore
{
    internal class GroupPanel : ItemsControl
    {
        public GroupPanel()
        {
            Loaded += (c, d) => Scroller = Template.FindName("Scroller", this) as ScrollViewer;
        }

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(GroupPanel), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Null until Loaded fires, and stays null if the template has no ScrollViewer with that
        /// name.
        /// </summary>
        public ScrollViewer Scroller;

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
    }
}
