/*
 * Shows the part types that route-and-fill solutions can use for one fabrication service, and
 * passes tick, untick, hover and mouse-leave actions on them to FabPartOperation. InitControls
 * resets the control and fills a single-entry, disabled service combo box. AddPartsToListView then
 * builds the rows from the document, with each type's count across all solutions.
 * UpdatePartsInListView later refreshes each row's filtered count, blob and check box state in
 * place. The two grid columns' widths are kept in shared fields, so resizing the list keeps their
 * proportions.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;
using Autodesk.UI.Windows;
using FabricationPartBrowser.Modules;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SelectionChangedEventArgs = System.Windows.Controls.SelectionChangedEventArgs;

namespace FabricationPartBrowser
{
    public partial class FabPartRouteFillControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Used to resolve part type ids in AddPartsToListView, which calls GetElement on it;
        /// CleanUp sets it back to null, so InitControls must run with a document before rows are
        /// added.
        /// </summary>
        Document m_doc;
        /// <summary>
        /// Service id taken from the last InitControls arguments; -1 until then.
        /// </summary>
        int m_serviceId = -1;
        Collection<ListViewItem> m_ListViewItems = new Collection<ListViewItem>();
        /// <summary>
        /// Rows shown in the list; AddPartsToListView refills this same instance and makes it the
        /// list's ItemsSource.
        /// </summary>
        ObservableCollection<FabricationPartTypeInfo> m_partTypesInSolutions { get; set; }
        /// <summary>
        /// Solution count from the last AddPartsToListView; UpdatePartsInListView compares each
        /// type's all-solution total against it.
        /// </summary>
        private int m_numberOfSolutions;
        /// <summary>
        /// Last recorded widths of the first and second columns; their ratio drives SizeChanged
        /// rescaling, and both stay 0 until the first column reports an ActualWidth.
        /// </summary>
        private double m_col0Width;
        private double m_col1Width;
        public FabPartRouteFillControl()
        {
            InitializeComponent();
            m_doc = null;
            m_serviceId = -1;
            m_partTypesInSolutions = new ObservableCollection<FabricationPartTypeInfo>();
        }
        public void InitControls(Document doc, FabricationPartBrowserChangedEventArgs args)
        {
            // CleanUp clears m_doc, so when doc is null the control stays empty and returns at the
            // next check.
            CleanUp();
            if (doc != null)
            {
                m_doc = doc;
            }

            if (m_doc == null)
            {
                return;
            }

            // Stored before InitServiceComboBox, which looks this id up in the document's
            // fabrication configuration.
            m_serviceId = args.ServiceId;
            InitServiceComboBox();
            ServiceComboBox.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Disposes the element type held by each row, runs CleanUp on each service in the combo
        /// box, empties the combo box, list source and cached containers, and detaches the
        /// document.
        /// </summary>
        public void CleanUp()
        {
            if (ServiceComboBox != null && ServiceComboBox.Items != null)
            {
                foreach (Service service in ServiceComboBox.Items)
                {
                    service.CleanUp();
                }
                ServiceComboBox.Items.Clear();
            }
            if (RouteSoutionPartTypesListView != null && RouteSoutionPartTypesListView.ItemsSource != null)
            {
                foreach (FabricationPartTypeInfo partTypeInfo in RouteSoutionPartTypesListView.ItemsSource)
                {
                    partTypeInfo.elementType.Dispose();
                }
                RouteSoutionPartTypesListView.ItemsSource = null;
            }
            if (m_partTypesInSolutions != null)
            {
                foreach (FabricationPartTypeInfo partTypeInfo in m_partTypesInSolutions)
                {
                    partTypeInfo.elementType.Dispose();
                }
                m_partTypesInSolutions.Clear();
            }

            m_ListViewItems.Clear();
            m_doc = null;
        }

        /// <summary>
        /// Lists only the current service, selected and disabled so it can't be switched; if the
        /// configuration or service is missing, the combo box stays as CleanUp left it, empty.
        /// </summary>
        private void InitServiceComboBox()
        {
            ServiceComboBox.Visibility = Visibility.Visible;
            FabricationConfiguration fabConfig = FabricationConfiguration.GetFabricationConfiguration(m_doc);
            if (fabConfig != null)
            {
                FabricationService currService = fabConfig.GetService(m_serviceId);
                if (currService != null)
                {
                    ServiceComboBox.Items.Clear();
                    ServiceComboBox.Items.Add(new Service(currService.ServiceId, currService.Name, true, currService.PartTemplateId));
                    ServiceComboBox.SelectedIndex = 0;
                    ServiceComboBox.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Rebuilds the rows from the part type ids in args, skipping ids that don't resolve to a
        /// FabricationPartType, and returns the row count; a type missing from the all-solution
        /// counts gets a total of 0.
        /// </summary>
        public int AddPartsToListView(FabricationPartBrowserChangedEventArgs args)
        {
            
            if (m_partTypesInSolutions == null)
            {
                return 0;
            }
            ISet<ElementId> partTypeIds = args.GetFabricationPartTypeIds();
            IDictionary<ElementId, int> numberOfPartTypeUsedInSolutions = args.GetAllSolutionsPartsTypeCounts();
            m_numberOfSolutions = args.NumberOfSolutions;
            m_partTypesInSolutions.Clear();
            if(partTypeIds != null)
            {
                foreach (ElementId id in partTypeIds)
                {
                    FabricationPartType type = m_doc.GetElement(id) as FabricationPartType;
                    if (type != null)
                    {
                        FabricationPartTypeInfo typeInfo = new FabricationPartTypeInfo(type);
                        if (numberOfPartTypeUsedInSolutions.ContainsKey(id))
                        {
                            typeInfo.NumberUsedInTotalSolutions = numberOfPartTypeUsedInSolutions[id];
                        }
                        else {
                            typeInfo.NumberUsedInTotalSolutions = 0;
                        }
                        m_partTypesInSolutions.Add(typeInfo);
                    }
                }
            }

            RouteSoutionPartTypesListView.ItemsSource = m_partTypesInSolutions;
            return m_partTypesInSolutions.Count;
        }

        /// <summary>
        /// Updates the existing rows without adding or removing any, so AddPartsToListView must run
        /// first to build them and set m_numberOfSolutions; counts here come from the filtered
        /// solutions, not the all-solution totals.
        /// </summary>
        public int UpdatePartsInListView(FabricationPartBrowserChangedEventArgs args) {
            ISet<ElementId> requiredTypeIds = args.GetRequiredFabricationPartTypeIds();
            ISet<ElementId> currentSolutionTypeIds = args.GetCurrentSolutionPartTypeIds();
            IDictionary<ElementId, int> numberOfPartTypeUsedInSolutions = args.GetFilteredSolutionsPartsTypeCounts();
            if (m_partTypesInSolutions == null)
            {
                return 0;
            }
            foreach (FabricationPartTypeInfo typeInfo in m_partTypesInSolutions)
            {
                ElementType type = typeInfo.elementType;
                if (type != null)
                {
                    // An ElementId is rebuilt from the row's stored TypeId to look the type up in
                    // the sets and the dictionary.
                    ElementId id = new ElementId(typeInfo.TypeId);
                    if (numberOfPartTypeUsedInSolutions.ContainsKey(id))
                    {
                        typeInfo.NumberUsedInSolutions = numberOfPartTypeUsedInSolutions[id];
                    }
                    else {
                        typeInfo.NumberUsedInSolutions = 0;
                    }

                    // The blob marks types used by the current solution.
                    if (currentSolutionTypeIds.Contains(id))
                    {
                        typeInfo.IsPartBlobVisible = Visibility.Visible;
                    }
                    else {
                        typeInfo.IsPartBlobVisible = Visibility.Collapsed;
                    }

                    // Types in the required set start ticked; the usage rules below can override
                    // this.
                    if (requiredTypeIds.Contains(id))
                    {
                        typeInfo.IsPartTicked = true;
                    }
                    else {
                        typeInfo.IsPartTicked = false;
                    }

                    // With 4 solutions, a type used in all 4 is forced ticked with a shown but
                    // disabled check box; otherwise a filtered count of 0 unticks it and hides the
                    // box, and any other count shows an enabled box that keeps the required-set
                    // tick. With 0 solutions, a type whose total is 0 also lands in this first
                    // branch.
                    if (typeInfo.NumberUsedInTotalSolutions == m_numberOfSolutions) // the part is used in every solution, so it should be always in use.
                    {
                        typeInfo.IsPartTicked = true;
                        typeInfo.EnableCheckBox = false;
                        typeInfo.ShowCheckBox = Visibility.Visible;
                    }
                    else {
                        if (typeInfo.NumberUsedInSolutions == 0)
                        {
                            typeInfo.IsPartTicked = false;
                            typeInfo.EnableCheckBox = false;
                            typeInfo.ShowCheckBox = Visibility.Collapsed;
                        }
                        else {
                            typeInfo.ShowCheckBox = Visibility.Visible;
                            typeInfo.EnableCheckBox = true;
                        }
                    }
                }
            }

            return m_partTypesInSolutions.Count;
        }

        /// <summary>
        /// Runs as each row's container loads: keeps the container and appends the row's TypeId to
        /// its check box name, so a box named N for type 123 becomes N_123.
        /// </summary>
        private void ListViewItem_Loaded(object sender, RoutedEventArgs e)
        {
            ListViewItem viewItem = sender as ListViewItem;
            if (viewItem != null)
            {
                m_ListViewItems.Add(viewItem);
                FabricationPartTypeInfo partTypeInfo = viewItem.Content as FabricationPartTypeInfo;
                if (partTypeInfo != null)
                {
                    CheckBox checkBox = WindowsUtils.FindVisualChild<CheckBox>(viewItem);
                    if (checkBox != null)
                    {
                        string newName = checkBox.Name;
                        newName = newName + "_" + partTypeInfo.TypeId;
                        checkBox.Name = newName;
                    }
                }
                
            }
        }

        private void partInUse_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox partInUseCheckBox = sender as CheckBox;
            if (partInUseCheckBox != null)
            {
                // The cast requires the check box Tag to hold an ElementId; any other Tag throws
                // here.
                ElementId type = (ElementId)partInUseCheckBox.Tag;
                FabPartOperation.OnRouteFillTickPartType(type);
            }
        }

        private void partInUse_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox partInUseCheckBox = sender as CheckBox;
            if (partInUseCheckBox != null)
            {
                ElementId type = (ElementId)partInUseCheckBox.Tag;
                // Counterpart of partInUse_Checked, reporting that the type was unticked.
                FabPartOperation.OnRouteFillUntickPartType(type);
            }
        }

        private void RouteFillControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Fires when the pointer leaves the whole control, not a single row.
            FabPartOperation.OnRouteAndFillMouseLeave();
        }

        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListView listView = sender as ListView;
            if (listView != null)
            {
                FabricationPartTypeInfo partTypeInfo = listView.SelectedItem as FabricationPartTypeInfo;
            }
        }

        private void ListViewItem_OnMouseEnterHandler(object sender, MouseEventArgs e)
        {
            ListViewItem listViewItem = sender as ListViewItem;
            if (listViewItem != null)
            {
                FabricationPartTypeInfo partTypeInfo = listViewItem.Content as FabricationPartTypeInfo;
                if (partTypeInfo != null) {
                    // Hovering a row reports its type as the selection; leaving a row reports
                    // InvalidElementId, so moving between rows clears and then sets it.
                    FabPartOperation.OnRouteFillPartTypeSelectionChanged(partTypeInfo.TypeId);
                }
            }
        }
        private void ListViewItem_OnMouseLeaveHandler(object sender, MouseEventArgs e)
        {
            ListViewItem listViewItem = sender as ListViewItem;
            if (listViewItem != null)
            {
                FabPartOperation.OnRouteFillPartTypeSelectionChanged(ElementId.InvalidElementId);
            }
        }
        /// <summary>
        /// Once the list loads, watches the first column's width so the second column always fills
        /// the rest of the working width; returns early unless the view is a GridView with at least
        /// two columns.
        /// </summary>
        private void RouteSoutionPartTypesListView_Loaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is ListView partsCoveredListView))
            {
                return;
            }

            if (!(partsCoveredListView.View is GridView partsCoveredGridView) ||
                partsCoveredGridView.Columns.Count < 2)
            {
                return;
            }

            GridViewColumn col0 = partsCoveredGridView.Columns[0];
            GridViewColumn col1 = partsCoveredGridView.Columns[1];

            ((INotifyPropertyChanged)col0).PropertyChanged += (sender1, e1) =>
            {
                // Other property changes on the column are ignored.
                if (e1.PropertyName == "ActualWidth")
                {
                    double totalWidth = FabPartUtility.GetListViewWorkingWidth(RouteSoutionPartTypesListView);
                    m_col0Width = col0.ActualWidth;
                    m_col1Width = totalWidth - m_col0Width;
                    // If the first column leaves the second nothing, e.g. working width 300 and
                    // first column 300, the second gets 1 and the first is cut to 299; with a
                    // first column of 120 the second simply gets 180.
                    if (MathComparisonUtils.IsAlmostZero(m_col1Width) || m_col1Width < 0.0)
                    {
                        m_col1Width = 1.0;
                        m_col0Width = totalWidth - 1.0;
                        col0.Width = m_col0Width;
                    }
                    col1.Width = m_col1Width;
                }
            };

            
        }
        public event PropertyChangedEventHandler PropertyChanged; 
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local before the null check keeps an unsubscribe between
            // check and call from nulling it.
            PropertyChangedEventHandler temp = PropertyChanged;
            if (temp != null)
            {
                temp(this,new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Rescales both columns to the stored ratio: widths 120 and 180 give 0.4 and 0.6, so a new
        /// working width of 500 makes them 200 and 300.
        /// </summary>
        private void RouteSoutionPartTypesListView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ListView listView = sender as ListView;
            GridView gridView = listView.View as GridView;
            double totalWidth = m_col0Width + m_col1Width;
            // Before the first column has been measured both widths are 0, so rescaling is skipped
            // rather than dividing by zero.
            if (!MathComparisonUtils.IsAlmostZero(totalWidth))
            {
                double firstCategory = m_col0Width / totalWidth;
                double secondCategory = m_col1Width / totalWidth;

                double listViewWidth = FabPartUtility.GetListViewWorkingWidth(RouteSoutionPartTypesListView);

                // A negative working width leaves the columns unchanged.
                if (listViewWidth >= 0.0) {
                    gridView.Columns[0].Width = listViewWidth * firstCategory;
                    gridView.Columns[1].Width = listViewWidth * secondCategory;
                }
            }

            // Marks the routed SizeChanged event handled so it stops here.
            e.Handled = true;
        }
    }
}
