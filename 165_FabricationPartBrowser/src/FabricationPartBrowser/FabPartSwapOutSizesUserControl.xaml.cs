/*
 * Binds the swap-out sizes list to the change-size view model and keeps its two grid columns in
 * proportion. The Loaded handler records the first column's width and gives the second the rest.
 * The SizeChanged handler rescales both columns to that ratio, using one third and two thirds
 * until a width has been recorded.
 */
using Autodesk.UI.Windows;
using FabricationPartBrowser.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace FabricationPartBrowser
{
    public partial class FabPartSwapOutSizesUserControl : UserControl
    {
        private double m_col0Width;
        private double m_col1Width;
        public FabPartSwapOutSizesUserControl()
        {
            InitializeComponent();
            // Derived controls can replace this assignment after this constructor runs.
            this.DataContext = ViewModelStore.Instance.FabPartSwapOutSizesForChangeSizeViewModel;
        }

        /// <summary>
        /// Until widths are recorded the split is 0.33/0.67, so a working width of 600 gives 198
        /// and 402; recorded widths of 150 and 450 make it 0.25/0.75.
        /// </summary>
        private void SwapOutSizesListView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ListView listView = sender as ListView;
            GridView gridView = listView.View as GridView;
            double totalWidth = m_col0Width + m_col1Width;
            double firstCategory = 0.33;
            double secondCategory = 0.67;
            if (!Autodesk.Revit.DB.MathComparisonUtils.IsAlmostZero(totalWidth))
            {
                firstCategory = m_col0Width / totalWidth;
                secondCategory = m_col1Width / totalWidth;
                
            }
            double listViewWidth = FabPartUtility.GetListViewWorkingWidth(SwapOutSizesListView);
            if (listViewWidth >= 0.0)
            {
                gridView.Columns[0].Width = listViewWidth * firstCategory;
                gridView.Columns[1].Width = listViewWidth * secondCategory;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Stretches the ContentPresenter whose template holds this border, so the border fills the
        /// cell width instead of sizing to its content.
        /// </summary>
        private void Border_Loaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is Border border))
            {
                return;
            }

            if (!(border.TemplatedParent is ContentPresenter contentPresenter))
            {
                return;
            }

            contentPresenter.HorizontalAlignment = HorizontalAlignment.Stretch;
        }

        /// <summary>
        /// When the first column's ActualWidth changes, the second gets the remaining working
        /// width; if that is zero or less, the second gets 1 and the first is cut to fit.
        /// </summary>
        private void SwapOutSizesListView_Loaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is ListView swapOutSizesListView))
            {
                return;
            }

            if (!(swapOutSizesListView.View is GridView swapOutSizesGridView) ||
                swapOutSizesGridView.Columns.Count < 2)
            {
                return;
            }

            GridViewColumn col0 = swapOutSizesGridView.Columns[0];
            GridViewColumn col1 = swapOutSizesGridView.Columns[1];

            ((System.ComponentModel.INotifyPropertyChanged)col0).PropertyChanged += (sender1, e1) =>
            {
                if (e1.PropertyName == "ActualWidth")
                {
                    double totalWidth = FabPartUtility.GetListViewWorkingWidth(SwapOutSizesListView);
                    m_col0Width = col0.ActualWidth;
                    m_col1Width = totalWidth - m_col0Width;
                    if (Autodesk.Revit.DB.MathComparisonUtils.IsAlmostZero(m_col1Width) || m_col1Width < 0.0)
                    {
                        m_col1Width = 1.0;
                        m_col0Width = totalWidth - 1.0;
                        col0.Width = m_col0Width;
                    }
                    col1.Width = m_col1Width;
                }
            };

            
        }
    }
}
