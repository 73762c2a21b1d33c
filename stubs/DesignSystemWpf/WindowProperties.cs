// Stands in for the design-system library's WindowProperties: the attached resize orientation and action-bar content of a window.
using System.Windows;

namespace Autodesk.Weave.Wpf.ElementProperties
{
    public static class WindowProperties
    {
        public enum WindowResizeOrientation
        {
            Both,
            Horizontal,
            Vertical
        }

        public static readonly DependencyProperty ResizeOrientationProperty =
            DependencyProperty.RegisterAttached("ResizeOrientation", typeof(WindowResizeOrientation), typeof(WindowProperties), new PropertyMetadata(WindowResizeOrientation.Both));

        public static void SetResizeOrientation(DependencyObject element, WindowResizeOrientation value) => element.SetValue(ResizeOrientationProperty, value);

        public static WindowResizeOrientation GetResizeOrientation(DependencyObject element) => (WindowResizeOrientation)element.GetValue(ResizeOrientationProperty);

        /// <summary>The content of a window's action bar (its bottom row of buttons).</summary>
        public static readonly DependencyProperty ActionsContentProperty =
            DependencyProperty.RegisterAttached("ActionsContent", typeof(object), typeof(WindowProperties), new PropertyMetadata(null));

        public static void SetActionsContent(DependencyObject element, object value) => element.SetValue(ActionsContentProperty, value);

        public static object GetActionsContent(DependencyObject element) => element.GetValue(ActionsContentProperty);
    }
}
