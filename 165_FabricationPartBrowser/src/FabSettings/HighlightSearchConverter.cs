/*
 * Turns a bound list item into text inlines in which the parts that match the search box's current
 * text get a highlight background. The abstract base implements the WPF converter. It reads the
 * keyword from the SearchTextBox passed as the converter parameter and asks the subclass for the
 * item's display text. It then splits that text around the match ranges that TypeMatcher returns.
 * The subclass supplies a file's name or a folder's drop-down name, and conversion runs one way
 * only.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using Autodesk.UI.Windows.Controls;
using UIFramework;
using UIFrameworkServices;

namespace FabSettings
{
    class HighlightSearchConverter : SearchComboBoxItemConverter
    {
        /// <summary>
        /// Files are checked before folders. Null, non-Item objects and Items of any other kind
        /// give an empty string, which produces a single empty plain run.
        /// </summary>
        protected override string GetItemText(object obj)
        {
            var item = (obj as FabricationPartBrowser.Modules.Item);
            if (item == null) return string.Empty;
            var file = item as FabricationPartBrowser.Modules.ItemFile;

            if (file != null)
            {
                return file.Name;
            }

            var folder = item as FabricationPartBrowser.Modules.ItemFolder;
            if (folder != null)
            {
                return folder.DropDownName;
            }

            return string.Empty;
        }
    }

    abstract class SearchComboBoxItemConverter : IValueConverter
    {
        protected abstract string GetItemText(object item);


        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            // Without a SearchTextBox as the parameter there is no keyword, so a plain empty
            // string is returned instead of inlines.
            SearchTextBox tb = parameter as SearchTextBox;
            if (tb == null)
            {
                return string.Empty;
            }
            var keyword = tb.Text;
            var displayName = GetItemText(value);

            return GetHilightedInlines(keyword, displayName);
        }



        /// <summary>
        /// Builds one Span and returns its Inlines, alternating plain runs and highlighted runs.
        /// After each match, start moves to End + 1, so End is treated as the index of the last
        /// matched character. Example: in "Duct Elbow", a match with Start 5, Length 3 and End 7
        /// gives "Duct " plain, "Elb" highlighted and the tail "ow" plain.
        /// </summary>
        public static InlineCollection GetHilightedInlines(string keyword, string displayName)
        {
            IList<MatchItem> matches = TypeMatcher.ComputeHighlightItems(displayName, keyword);
            if (matches != null && matches.Count > 0)
            {
                Span result = new Span();
                SolidColorBrush _brush = new SolidColorBrush();
                _brush.Color = Color.FromArgb(255, 0xff, 0xda, 0x4a); 
                int start = 0;
                foreach (MatchItem matchItem in matches)
                {
                    // Matches must come in increasing order without overlap, because the length
                    // matchItem.Start - start must not be negative.
                    var header = displayName.Substring(start, matchItem.Start - start);
                    if (!string.IsNullOrEmpty(header))
                    {
                        result.Inlines.Add(new Run { Text = header });
                    }
                    var body = displayName.Substring(matchItem.Start, matchItem.Length);
                    if (!string.IsNullOrEmpty(body))
                    {
                        result.Inlines.Add(new Run { Text = body, Background = _brush });
                    }
                    start = matchItem.End + 1;
                }
                var tail = displayName.Substring(start);
                if (!string.IsNullOrEmpty(tail))
                {
                    result.Inlines.Add(new Run { Text = tail });
                }
                return result.Inlines;
            }
            else
            {
                // With a null or empty match list, the whole display name becomes one
                // unhighlighted run.
                var result = new Span();
                var tail = displayName;
                result.Inlines.Add(new Run { Text = tail });
                return result.Inlines;
            }
        }


        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

    }
}
