// Stands in for the design-system library's WindowProperties: the attached resize orientation of a window.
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
    }
}
