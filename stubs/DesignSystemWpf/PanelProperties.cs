// Stands in for the design-system library's PanelProperties: the attached spacing of a panel's children.
using System.Windows;

namespace Autodesk.Weave.Wpf.ElementProperties
{
    public static class PanelProperties
    {
        public static readonly DependencyProperty SpacingProperty =
            DependencyProperty.RegisterAttached("Spacing", typeof(Spacing), typeof(PanelProperties), new PropertyMetadata(Spacing.Unspecified));

        public static void SetSpacing(DependencyObject element, Spacing value) => element.SetValue(SpacingProperty, value);

        public static Spacing GetSpacing(DependencyObject element) => (Spacing)element.GetValue(SpacingProperty);
    }
}
