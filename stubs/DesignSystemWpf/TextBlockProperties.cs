// Stands in for the design-system library's TextBlockProperties: the attached text style of a text block.
using System.Windows;

namespace Autodesk.Weave.Wpf.ElementProperties
{
    public static class TextBlockProperties
    {
        public static readonly DependencyProperty VariantProperty =
            DependencyProperty.RegisterAttached("Variant", typeof(TextVariant), typeof(TextBlockProperties));

        public static void SetVariant(DependencyObject element, TextVariant value) => element.SetValue(VariantProperty, value);

        public static TextVariant GetVariant(DependencyObject element) => (TextVariant)element.GetValue(VariantProperty);
    }
}
