/*
 * Converts a FreezableCollection of CategoryItem into a new filtered view for WPF binding, keeping
 * only the items whose category type matches the converter parameter; converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace MigrationCore
{
    public class CategoryDataAccessor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            var FreezableCollection2 = value as System.Windows.FreezableCollection<CategoryItem>;
            if (FreezableCollection2 == null) return null;
            CollectionViewSource filteredView = new CollectionViewSource() { Source = FreezableCollection2 };
            // Matching compares text, so a parameter of "CONTENT1" keeps only items whose
            // CategoryType is CONTENT1.
            filteredView.View.Filter = o => { return (parameter.ToString() == ((CategoryItem)o).CategoryType.ToString()); };
            return filteredView.View;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
