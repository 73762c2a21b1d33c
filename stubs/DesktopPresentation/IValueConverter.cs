// Stand-in for the desktop presentation framework (runs where that framework is missing): IValueConverter, how a binding converts between source and target values.
using System.Globalization;

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}
