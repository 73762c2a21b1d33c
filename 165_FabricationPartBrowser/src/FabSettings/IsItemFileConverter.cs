/*
 * Gives true only when the bound value is an ItemFile and false for null or anything else;
 * converting back throws NotSupportedException.
 */
using FabricationPartBrowser.Modules;
using System;
using System.Globalization;
using System.Windows.Data;

namespace FabSettings
{

    public class IsItemFileConverter : IValueConverter
    {

        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            if (value == null) return false;
            return value is ItemFile;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }

}
