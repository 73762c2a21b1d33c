using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media;
using System.Windows.Controls;
using System.Data;

namespace Advance.AdvDataPanel
{
    /// <summary>
    /// Do not change names of classes and all members of this page - classes are referenced in xaml
    /// This class is needed to change colors of rows in xaml by command
    /// </summary>   
    public class DataGridCellBackGroundColorConvertor : IValueConverter
    {
        /// <summary>
        /// A cell whose row has a column named after its sort path plus "_COLOR" takes its brush
        /// from that field. For example, field "PRICE" reads "PRICE_COLOR" with a value such as
        /// "Red" or "#FF0000".
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && (value is DataGridCell) )
            {
                DataGridCell cell = value as DataGridCell;
                if (cell != null && cell.DataContext != null && cell.DataContext is DataRowView && cell.Column.Header != null ) 
                {
                    string strPath = cell.Column.SortMemberPath; // use this strPath+_COlor to pass color directly as field in the data
                    if ( strPath != null )
                    {
                        string strColorField = strPath + "_COLOR";
                        DataRowView rowView = cell.DataContext as DataRowView;
                        if ( rowView != null &&  rowView.Row.Table.Columns.Contains( strColorField ))
                        {
                            string strColor = rowView.Row.Field< string >( strColorField );
                            if ( !string.IsNullOrEmpty( strColor))
                            {
                                try
                                {
                                    return new SolidColorBrush( (System.Windows.Media.Color) System.Windows.Media.ColorConverter.ConvertFromString( strColor ));
                                }
                                catch {
                                    // A colour string that cannot be parsed falls back to the
                                    // cell's own foreground.
                                    return cell.Foreground;
                                }
                            }
                        }
                    }
                }

                return cell.Foreground;
            }

            // Black is returned for anything that is not a grid cell.
            return Brushes.Black;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
