/*
 * Maps false to Visible and true to Collapsed, the reverse of the stock boolean-to-visibility
 * converter.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Autodesk.EnergyModelGuide.Application.Utils
{
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class InverseBooleanToVisibilityConverter : IValueConverter
    {
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
		{
            // Null or any non-boolean value also gives Collapsed, so an unset binding hides the
            // element.
            return value is bool booleanValue && !booleanValue ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
