// Stands in for the design-system library's ToolTipProperties: the attached style of a tooltip.
using System.Windows;

namespace Autodesk.Weave.Wpf.ElementProperties
{
    /// <summary>
    /// Holds a tooltip's attached Variant; with no metadata given, an element never set reads
    /// Normal.
    /// </summary>
    public static class ToolTipProperties
    {
        public enum ToolTipVariant
        {
            Normal,
            Warning,
            Error
        }

        public static readonly DependencyProperty VariantProperty =
            DependencyProperty.RegisterAttached("Variant", typeof(ToolTipVariant), typeof(ToolTipProperties));

        public static void SetVariant(DependencyObject element, ToolTipVariant value) => element.SetValue(VariantProperty, value);

        public static ToolTipVariant GetVariant(DependencyObject element) => (ToolTipVariant)element.GetValue(VariantProperty);
    }
}
