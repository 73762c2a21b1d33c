using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Autodesk.Revit.WPFFramework.Converters
{
	/// <summary>
	/// Value Converter to convert a bool to a Visibility
	/// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="ValueConverters", Justification="Conforms to WPF style")]
    public class BoolToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Function to convert a bool to a Visibility
        /// </summary>
        public object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // A ConverterParameter equal to the string "True" inverts the mapping. The value must
            // be a bool, because null or other types throw on the cast. Hidden is never produced,
            // only Visible or Collapsed.
            if (parameter != null && parameter.Equals("True"))
            {
                return (bool)value == true ? Visibility.Collapsed : Visibility.Visible;
            }
            else
            {
                return (bool)value == true ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Convert Back not supported
        /// </summary>
        public object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
