/*
 * Splits the swap-out services list evenly between its two grid columns each time the list is
 * resized.
 */
using Autodesk.UI.Windows;
using FabricationPartBrowser.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace FabricationPartBrowser
{
    public partial class FabPartSwapOutServicesUserControl : UserControl
    {
        public FabPartSwapOutServicesUserControl()
        {
            InitializeComponent();
        }
        private void SwapOutPartTypeListView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ListView listView = sender as ListView;
            GridView gridView = listView.View as GridView;
            double scrollBarWidth = 0.0;
            ScrollViewer scrollViewer = WindowsUtils.FindVisualChild<ScrollViewer>(listView);
            // The scroll bar's width is subtracted only while it is shown: an actual width of 417
            // with a 17-wide bar leaves 400, or 200 per column; a negative result leaves the
            // columns unchanged.
            if (scrollViewer != null && scrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible)
            {
                scrollBarWidth = SystemParameters.VerticalScrollBarWidth;
            }
            double listViewWidth = listView.ActualWidth - scrollBarWidth;
            if (listViewWidth >= 0.0)
            {
                gridView.Columns[0].Width = listViewWidth * 0.5;
                gridView.Columns[1].Width = listViewWidth * 0.5;
            }
        }
    }
}
