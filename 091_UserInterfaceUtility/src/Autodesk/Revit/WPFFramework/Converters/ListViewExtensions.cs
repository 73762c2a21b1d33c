/*
 * Reports a ListView's computed scrollbar visibility by finding the first ScrollViewer in its
 * visual tree with WindowsUtils.FindVisualChild. RestOfListViewWidthConverter uses the vertical
 * result to decide whether to subtract the scrollbar width.
 */
using System.Windows;
using System.Windows.Controls;
using Autodesk.UI.Windows;

namespace Autodesk.Revit.WPFFramework.Converters
{
    /// <summary>
    /// Useful extension methods
    /// </summary>
    public static class ListViewExtensions
    {
        /// <summary>
        /// Return visibility of the vertical scrollbar
        /// </summary>
        public static Visibility? GetComputedVerticalScrollBarVisibility(this ListView listView)
        {
            if (null == listView) return null;
            var scrollViewer = WindowsUtils.FindVisualChild<ScrollViewer>(listView);
            // If no ScrollViewer is found, the result is null, and a caller comparing it to
            // Visibility.Visible treats it as not visible.
            if (null == scrollViewer) return null;
            return scrollViewer.ComputedVerticalScrollBarVisibility;
        }

        /// <summary>
        /// Return visibility of the horizontal scrollbar
        /// </summary>
        public static Visibility? GetComputedHorizontalScrollBarVisibility(this ListView listView)
        {
            if (null == listView) return null;
            var scrollViewer = WindowsUtils.FindVisualChild<ScrollViewer>(listView);
            // This is the same lookup as the vertical case; a null result means no ScrollViewer
            // was found.
            if (null == scrollViewer) return null;
            return scrollViewer.ComputedHorizontalScrollBarVisibility;
        }
    }
}
