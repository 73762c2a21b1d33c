// Stands in for the design-system library's ButtonProperties: the attached style of a button.
using System.Windows;

namespace Autodesk.Weave.Wpf.ElementProperties
{
    /// <summary>
    /// Holds a button's attached Variant; with no metadata given, an element never set reads
    /// Standard.
    /// </summary>
    public static class ButtonProperties
    {
        public enum ButtonVariant
        {
            Standard,
            Brand
        }

        public static readonly DependencyProperty VariantProperty =
            DependencyProperty.RegisterAttached("Variant", typeof(ButtonVariant), typeof(ButtonProperties));

        public static void SetVariant(DependencyObject element, ButtonVariant value) => element.SetValue(VariantProperty, value);

        public static ButtonVariant GetVariant(DependencyObject element) => (ButtonVariant)element.GetValue(VariantProperty);
    }
}
