// Stands in for the design-system library's RadioButtonProperties: the attached style of a radio button.
using System.Windows;

namespace Autodesk.Weave.Wpf.ElementProperties
{
    /// <summary>
    /// Holds a radio button's attached Variant, whose only value, Standard, is also what an element
    /// never set reads.
    /// </summary>
    public static class RadioButtonProperties
    {
        public enum RadioButtonVariant
        {
            Standard
        }

        public static readonly DependencyProperty VariantProperty =
            DependencyProperty.RegisterAttached("Variant", typeof(RadioButtonVariant), typeof(RadioButtonProperties));

        public static void SetVariant(DependencyObject element, RadioButtonVariant value) => element.SetValue(VariantProperty, value);

        public static RadioButtonVariant GetVariant(DependencyObject element) => (RadioButtonVariant)element.GetValue(VariantProperty);
    }
}
