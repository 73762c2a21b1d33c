using System;
using System.Windows.Data;
using System.Globalization;

namespace Autodesk.EnergyModelGuide.Application.Utils
{
    /// <summary>
    /// Converter from two strings and boolean to one string.
    /// The bool value defines which one string from two to choose.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(String))]
    public class TwoStringsByBoolConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects exactly a bool and then two strings; any other shape leaves the target
            // unchanged instead of throwing.
            if (values.Length != 3 || values[0] is not bool isRevert || values[1] is not string valueIfFalse || values[2] is not string valueIfTrue)
                return Binding.DoNothing;

            return isRevert ? valueIfTrue : valueIfFalse;
        }

        /// <summary>
        /// One-way only.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
