// Stands in for the design-system library's LabelProperties: the attached style of a label.
using System.Windows;

namespace Autodesk.Weave.Wpf.ElementProperties
{
    /// <summary>
    /// Holds a label's attached Variant; with no metadata given, an element never set reads Normal.
    /// </summary>
    public static class LabelProperties
    {
        public enum LabelVariant
        {
            Normal,
            Light
        }

        public static readonly DependencyProperty VariantProperty =
            DependencyProperty.RegisterAttached("Variant", typeof(LabelVariant), typeof(LabelProperties));

        public static void SetVariant(DependencyObject element, LabelVariant value) => element.SetValue(VariantProperty, value);

        public static LabelVariant GetVariant(DependencyObject element) => (LabelVariant)element.GetValue(VariantProperty);
    }
}
