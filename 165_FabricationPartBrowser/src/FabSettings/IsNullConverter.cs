/*
 * Gives true when the bound value is null and false otherwise; converting back just returns null.
 */
using System.Windows.Data;

namespace FabSettings
{

    public class IsNullConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value == null;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

    }

}
