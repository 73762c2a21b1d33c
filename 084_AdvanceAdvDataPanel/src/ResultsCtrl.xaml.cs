using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Xml.Linq;
using System.Windows.Data;
using System.ComponentModel;

namespace Advance.AdvDataPanel
{
    public partial class ResultsCtrl : UserControl
    {
        List<ResultItem> m_Results;
        DataPanelWindow m_DataPanelWindow;
        DataTable m_DataTable = null;
        DataTable m_ColumnDataTable = null;
        ListCollectionView m_cv = null;
        int m_nDummyRows = 0;
        RowComparer m_rc = null;
        bool m_bDuringItemsSourceChange = false;

        const string m_strTextColor = "_COLOR";

        #region Constructor
        public ResultsCtrl(DataPanelWindow dpw)
        {
            InitializeComponent();
            m_DataPanelWindow = dpw;

            // It is important to set it Collapsed in the ctor and
            // make it Visible only when it has data to display
            dgResults.Visibility = Visibility.Collapsed;
            m_rc = new RowComparer();
        }
        #endregion

        #region Public Methods (ReadXML, ResultsItemsSource)
        public void ReadXML(string strXMLFullFileName)
        {
            try
            {
                // Detaching and laying out the grid first drops the previous columns and rows
                // before the new table is built.
                dgResults.ItemsSource = null;
                dgResults.UpdateLayout();

                m_DataTable = null;
                m_cv = null;
                m_nDummyRows = 0;
                if (System.IO.File.Exists(strXMLFullFileName) == true)
                {
                    // This dataset will read the "item" element.
                    DataSet dsRows = new DataSet();

                    // This dataset will read the "columns" elements.
                    DataSet dsColumn = new DataSet();

                    XDocument doc = XDocument.Load(strXMLFullFileName);

                    // "items" element exists only when the file is not empty of results.
                    XElement xItems = doc.Descendants().First(o => o.Name == "items");

                    // "columns" element always exists.
                    XElement xCols = doc.Descendants().First(o => o.Name == "columns");
                    dsColumn.ReadXml(xCols.CreateReader());

                    // Get a reference to the data table that holds the header names
                    // under whom the items data is aligned.
                    m_ColumnDataTable = dsColumn.Tables["columns"];

                    // Run over all descendants of data elements (column('s) in the data-row)
                    // and where there is a "TextColor" attribute, add to the root row of
                    // each column a column with a name that has the "_COLOR" string appended
                    // to the original column name and having as value the value of the 
                    // "TextColor" attribute.
                    // (This is done in order to allow setting the text color for each cell in 
                    // the datagrid control.)
                    foreach (XElement n in xItems.Descendants().Elements().Where(x => (x.Attributes() != null) &&
                        (x.Attributes().Select(a => a.Name.LocalName).Contains("TextColor"))))
                    {
                        // The new sibling element becomes an extra "<name>_COLOR" column in the
                        // DataSet, carrying the cell's text colour next to its value.
                        n.Parent.Add(new XElement(n.Name.LocalName + m_strTextColor,
                            n.Attributes().Where(a => a.Name.LocalName == "TextColor").FirstOrDefault().Value));

                        // After "cloning" the attribute, remove it.
                        n.RemoveAttributes();
                    }

                    // Read the data to dataset.
                    dsRows.ReadXml(xItems.CreateReader());

                    // Get reference to the new data table that holds the original results items
                    // and the additional columns holding the color info.
                    m_DataTable = dsRows.Tables["item"];

                    // Run over the data table headers (columns), and if the header name is found
                    // in the headers list grabbed from the columns data (which holds the readable
                    // names of the headers), replace it with that readable name taken from the
                    // headers list grabbed from the columns data.
                    // (This allows replacing the ugly looking XML element names of the header 
                    // names with a name that is more viewer friendly.)
                    foreach (DataColumn dc in m_DataTable.Columns)
                    {
                        int n = m_ColumnDataTable.Columns.IndexOf(dc.ColumnName);
                        if (n != -1)
                        {
                            // Row 0 of the columns table holds the readable header for each raw
                            // element name.
                            dc.ColumnName = m_ColumnDataTable.Rows[0].ItemArray[n].ToString();
                        }
                        else
                        {
                            // If here, the string hasn't been found in the headers list grabbed from
                            // the columns data, so it may be a column header to be used for the
                            // color info;
                            // Check if such a column exists (without the _COLOR suffix...)
                            n = m_ColumnDataTable.Columns.IndexOf(dc.ColumnName.Replace(m_strTextColor, ""));
                            if (n != -1)
                            {
                                // The colour column is renamed to the readable header plus the
                                // suffix, keeping it paired with its value column for the
                                // converter and for hiding.
                                dc.ColumnName = m_ColumnDataTable.Rows[0].ItemArray[n].ToString() + m_strTextColor;
                            }
                        }
                    }

                    m_cv = new ListCollectionView(m_DataTable.DefaultView);
                    m_cv.CustomSort = m_rc;

                    // The flag must be set before ItemsSource changes, since that raises
                    // SelectionChanged.
                    m_bDuringItemsSourceChange = true;
                    dgResults.ItemsSource = m_cv;
                    dgResults.SelectedIndex = -1;

                    // CellStyle will be commonly applied to all cells
                    // in the DataGrid via its CellStyle property.
                    Style cellStyle = new Style(typeof(DataGridCell));

                    // Add a Setter (Setter.Property: Foreground; Setter.Value: Binding statement);
                    // The binding source is the Cell itself
                    // (RelativeSource Self = "this"; remember that the sender is the Cell since this is
                    // a style that is being applied to cells).
                    Binding bindToRelativeSource = new Binding();
                    bindToRelativeSource.Converter = new DataGridCellBackGroundColorConvertor();
                    bindToRelativeSource.RelativeSource = System.Windows.Data.RelativeSource.Self;

                    cellStyle.Setters.Add(new Setter(ForegroundProperty, bindToRelativeSource));

                    dgResults.CellStyle = cellStyle;
                    // This handler is added again on every load, so it runs once per load already
                    // made; hiding a column twice has no further effect.
                    dgResults.AutoGeneratingColumn += new EventHandler<DataGridAutoGeneratingColumnEventArgs>(dgResults_AutoGeneratingColumn);
                    m_bDuringItemsSourceChange = false;

                    dgResults.Visibility = Visibility.Visible;
                }
                else
                {
                    dgResults.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception)
            {
            }
        }

        private void dgResults_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            string strHeader = e.Column.Header as string;
            // Colour columns are hidden rather than removed so their values stay available on each
            // row.
            if ((string.IsNullOrEmpty(strHeader) == false) && (strHeader.Contains(m_strTextColor) == true))
            {
                e.Column.Visibility = Visibility.Hidden;
            }
        }

        public List<ResultItem> Results
        {
            get
            {
                return m_Results;
            }

            set
            {
                m_Results = value;

                m_bDuringItemsSourceChange = true;
                dgResults.ItemsSource = Results;
                dgResults.SelectedIndex = -1;
                m_bDuringItemsSourceChange = false;

                dgResults.Visibility = Visibility.Visible;
            }
        }
        public string GetSelectedItems()
        {
            string strSelectedItems = "";
            try
            {
                if (Results != null)
                {
                    foreach (ResultItem ri in dgResults.SelectedItems)
                    {
                        if (string.IsNullOrEmpty(strSelectedItems) == false)
                        {
                            strSelectedItems += ";";
                        }
                        strSelectedItems += ri.Id;
                    }
                }
                else
                {
                    foreach (DataRowView dr in dgResults.SelectedItems)
                    {
                        if (string.IsNullOrEmpty(strSelectedItems) == false)
                        {
                            strSelectedItems += ";";
                        }
                        // In table mode the first column's value serves as the item id; padding
                        // rows contribute an empty string.
                        strSelectedItems += dr[0].ToString();
                    }
                }
            }
            catch (Exception)
            {
            }
            return strSelectedItems;
        }
        public void AllowMultiSelect(bool bAllow)
        {
            try
            {
                dgResults.SelectionMode = bAllow ? DataGridSelectionMode.Extended : DataGridSelectionMode.Single;
            }
            catch (Exception)
            {
            }
        }
        #endregion

        private void dgResults_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if ((m_DataPanelWindow != null) && (m_bDuringItemsSourceChange == false))
                {                    
                    // Selections that land on a padding row are not reported; padding rows sort
                    // last, so they are the final m_nDummyRows items.
                    if ((dgResults.SelectedIndex >= 0) && (dgResults.SelectedIndex < dgResults.Items.Count - m_nDummyRows))
                    {
                        // Selection notifications are suppressed while ItemsSource is being
                        // swapped, so only user selections reach the host.
                        m_DataPanelWindow.IssueCommand(100);
                    }
                    // else if SelectedIndex == -1 then the user deselected it
                }
            }
            catch (Exception)
            {
            }
        }

        private void RowDoubleClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if ((m_DataPanelWindow != null) && 
                    (dgResults.SelectedIndex >= 0) && (dgResults.SelectedIndex < dgResults.Items.Count - m_nDummyRows))
                {
                    // Will issue OnDataGridMouseDoubleClick
                    m_DataPanelWindow.IssueCommand(101);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Pads the table with blank rows so the grid fills dHeight; m_nDummyRows only grows here
        /// and is reset to 0 by ReadXML.
        /// </summary>
        internal void AddDummyRows(double dHeight)
        {
            try
            {
                dHeight -= 40;   // 20 is the height of the headers row, 20 is just to be sure

                if (m_DataTable != null)
                {
                    int nPrevVal = m_nDummyRows;    // From last time...

                    // Height of the real rows only, e.g. RowHeight 20 and 12 rows with 3 of them
                    // padding gives 9 * 20 = 180.
                    double n3 = dgResults.RowHeight * (m_DataTable.Rows.Count - m_nDummyRows);
                    if (n3 < dHeight)
                    {
                        // With dHeight 500 after the deduction and 180 used, (500 - 180) / 20 = 16
                        // rows are missing; 10 more are added on top so small growth does not
                        // rebuild the view again.
                        int n4 = (int)((dHeight - n3) / dgResults.RowHeight);
                        if (m_nDummyRows < n4)
                        {
                            n4 += 10;
                            // Only the difference is added, since the earlier padding rows are
                            // still in the table.
                            for (int i = 0; i < n4 - m_nDummyRows; ++i)
                            {
                                DataRow dr = m_DataTable.NewRow();
                                int n5 = dr.ItemArray.Length;
                                for (int j = 0; j < n5; ++j)
                                {
                                    // Every cell is set to an empty string so RowComparer
                                    // recognises the row as padding.
                                    dr[j] = "";
                                }
                                m_DataTable.Rows.Add(dr);
                            }
                            m_nDummyRows = n4;
                        }
                    }

                    // The view is rebuilt only when padding was added, and the guard flag stops
                    // the resulting selection change from reaching the host.
                    if (m_nDummyRows != nPrevVal)
                    {
                        m_cv = new ListCollectionView(m_DataTable.DefaultView);
                        m_cv.CustomSort = m_rc;

                        m_bDuringItemsSourceChange = true;
                        dgResults.ItemsSource = m_cv;
                        dgResults.SelectedIndex = -1;
                        m_bDuringItemsSourceChange = false;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void dgResults_Sorting(object sender, DataGridSortingEventArgs e)
        {

            // A Results list uses the grid's built-in sort; only the table view uses RowComparer.
            if (Results != null)
            {
                return;
            }
            
            e.Handled = true;
            try
            {
                ListSortDirection sd = m_rc.SortDirection;
                // Clicking the same column again flips the direction; a new column always starts
                // ascending.
                if (m_rc.ColumnIndex == e.Column.DisplayIndex)
                {
                    if (sd == ListSortDirection.Ascending)
                    {
                        sd = ListSortDirection.Descending;
                    }
                    else
                    {
                        sd = ListSortDirection.Ascending;
                    }
                }
                else
                {
                    sd = ListSortDirection.Ascending;
                }

                m_rc.SortDirection =  sd;
                m_rc.ColumnIndex = e.Column.DisplayIndex;
                e.Column.SortDirection = sd;
                if (m_cv != null)
                    m_cv.Refresh();
            }
            catch (Exception)
            {
            }
        }

        internal void ClearSelection()
        {
            try
            {
                dgResults.SelectedIndex = -1;
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Orders rows so that rows whose cells are all empty (the padding rows) always sort below
    /// every real row, whichever way the sort runs; otherwise compares the cell at ColumnIndex
    /// numerically when both sides parse as doubles, else as strings.
    /// </summary>
    class RowComparer : System.Collections.IComparer
    {
        public int Compare(object x, object y)
        {
            object[] xArr = ((DataRowView)x).Row.ItemArray;
            object[] yArr = ((DataRowView)y).Row.ItemArray;

            // A cell counts as empty when it is not a non-empty string, so a row with only
            // non-string or null values is treated as padding too.
            bool bXEmpty = true, bYEmpty = true;
            int n, n2 = xArr.Length;
            // Allow empty rows at the bottom
            for (n = 0; n < n2; ++n)
            {
                if (string.IsNullOrEmpty(xArr[n] as string) == false)
                {
                    bXEmpty = false;
                    break;
                }
            }
            for (n = 0; n < n2; ++n)
            {
                if (string.IsNullOrEmpty(yArr[n] as string) == false)
                {
                    bYEmpty = false;
                    break;
                }
            }
            // Returning 1 for an empty x and -1 for an empty y ignores SortDirection, which is
            // what keeps padding at the bottom on descending sorts as well.
            if (bXEmpty == true)
            {
                if (bYEmpty == true)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
            if (bYEmpty == true)
            {
                return -1;
            }

            // ColumnIndex is the column's DisplayIndex, so this assumes display order still
            // matches the table's column order; hidden "_COLOR" columns still count in both.
            string strX = xArr[ColumnIndex] as string;
            string strY = yArr[ColumnIndex] as string;
            double dVal1, dVal2;
            if (SortDirection == ListSortDirection.Ascending)
            {
                if ((double.TryParse(strX, out dVal1) == true) && (double.TryParse(strY, out dVal2) == true))
                {
                    if (dVal1 == dVal2)
                    {
                        return 0;
                    }
                    else
                    {
                        return (dVal1.CompareTo(dVal2));
                    }
                }
                else
                {
                    return (string.Compare(strX, strY));
                }
            }
            else    // Descending
            {
                // Descending swaps the operands instead of negating the result, e.g. "2" against
                // "10" gives 10.CompareTo(2) = 1.
                if ((double.TryParse(strX, out dVal1) == true) && (double.TryParse(strY, out dVal2) == true))
                    return dVal2.CompareTo(dVal1);
                return string.Compare(strY, strX);
            }
        }

        public int ColumnIndex
        {
            get;
            set;
        }

        public ListSortDirection SortDirection { get; set; }
    }
}
