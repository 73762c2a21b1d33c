using System;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Autodesk.Revit.WPFFramework.Converters
{
    /// <summary>
    /// This converter takes a width for the specified ListView, subtracts the width
    /// of the ScrollBar from the ListView, and the widths of all the other columns and
    /// applies it to the specified column.  It uses the values passed into the converter
    /// via a MultiBinding, namely:
    ///   [0] - the ListView whose width is available
    ///   [1] - the column for which we are to set the width
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="ValueConverters", Justification="Conforms to WPF style")]
    public class RestOfListViewWidthConverter : IMultiValueConverter
    {
        /// <summary>
        /// Convert function performs logic
        /// </summary>
        public object Convert(object[] values, Type targetType, 
                               object parameter, CultureInfo culture)
        {
            // The binding can fire before both values exist. Any missing or mistyped value yields
            // NaN, which leaves the column at auto width.
            if ((values != null) && (values.Length >= 2) && 
                (values[0] is ListView) && (values[1] is GridViewColumn))
            {
                ListView lv = values[0] as ListView;
                GridViewColumn resizeWidthColumn = values[1] as GridViewColumn;

                // Sum up width of columns except the one whose width needs to be determined
                GridViewColumnCollection columns = (lv.View as GridView).Columns;

                // ActualWidth is zero before layout, and the column must belong to this GridView.
                if ((lv.ActualWidth > 0) && columns.Contains(resizeWidthColumn))
                {
                    // Example: a list 500 wide with a visible 17-wide scrollbar and other columns
                    // of 100 and 150 gives 233. The result goes negative if the other columns are
                    // wider than the list. A null scrollbar visibility counts as not visible.
                    double maxWidth = lv.ActualWidth;

                    // If the scrollbar is visible subtract its width
                    if (lv.GetComputedVerticalScrollBarVisibility() == Visibility.Visible)
                        maxWidth -= SystemParameters.VerticalScrollBarWidth;

                    // just in case.  We know this column may resize, so don't bother to ask it for its width
                    foreach (GridViewColumn gvc in columns)
                    {
                        if (gvc != resizeWidthColumn)
                        {
                            maxWidth -= gvc.ActualWidth;
                        }
                    }

                    return maxWidth;
                }
            }

            //We may not have valid parameters yet
            return double.NaN;
        }

        /// <summary>
        /// ConvertBack is not supported
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes,
                                    object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
