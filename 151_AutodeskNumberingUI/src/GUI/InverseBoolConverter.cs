/*
 * Flips a bool in both binding directions, so a view can bind to the opposite of a flag. Any value
 * that is not a bool, null included, passes through unchanged either way.
 */
using System.Globalization;
using System.Windows.Data;

namespace Autodesk.NumberingUI.GUI
{
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            var boolValue = value is bool;
            if (!boolValue) return value;
            var b = (bool) value;
            return !b;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            var boolValue = value is bool;
            if (!boolValue) return value;
            var b = (bool) value;
            return !b;
        }
    }
}
