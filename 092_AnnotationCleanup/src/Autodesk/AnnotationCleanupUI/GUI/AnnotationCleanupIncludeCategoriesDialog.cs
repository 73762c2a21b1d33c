/*
 * Builds the modal dialog that lets a user choose which categories annotation cleanup includes for
 * the active view. On construction it captures the current selection as a scope, reads the
 * category-to-included map for that view and scope inside a committed transaction, and wraps each
 * entry as an IncludeTagsTemplateInfo row that raises change notifications. The grid shows the
 * rows sorted by name and filtered by the search box. An "enable all" header state is kept in step
 * with the rows in both directions, with a flag so the two updates do not feed each other. Apply
 * re-reads the map, overwrites it with the row states and stores it in a second transaction;
 * Cancel closes without writing.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.UI.Windows;
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows;
using System.Collections;
using Autodesk.Weave.Wpf;
using System.Dynamic;
using System.Windows.Input;
using System.Windows.Data;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;

using AnnotationCleanup;
using AnnotationCleanup.Properties;

namespace Autodesk.AnnotationCleanupUI.GUI
{
    /// <summary>
    /// One grid row: a category id, its display name and whether it is included, with change
    /// notifications so the bound check box and the dialog's header state stay in step.
    /// </summary>
    public class IncludeTagsTemplateInfo : INotifyPropertyChanged
    {
        string _TagName;
        bool _IsIncluded;
        bool _IsEnabled;
        ElementId _Id;
        string _IncludeCheckBoxId;

        public string TagName => _TagName;

        /// <summary>
        /// Specifies whether this template is included in cleanup
        /// </summary>
        public bool IsIncluded
        {
            get { return _IsIncluded; }
            set
            {
                // Returning early on an unchanged value means no PropertyChanged is raised, so
                // setting a row to its current state never re-runs the header sync.
                if (_IsIncluded == value)
                {
                    return;
                }

                _IsIncluded = value;

                // Notify for the property
                OnPropertyChanged(nameof(IsIncluded));
            }
        }

        /// <summary>
        /// Specifies whether this template is enabled to allow checkmarking
        /// </summary>
        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                if (_IsEnabled == value)
                {
                    return;
                }

                _IsEnabled = value;

                // Notify for the property
                OnPropertyChanged(nameof(IsEnabled));
            }
        }

        public ElementId Id => _Id;
        public string IncludeCheckBoxId => _IncludeCheckBoxId;

        /// <summary>
        /// Rows start enabled. The check box id is built from the element id value, so id 42 gives
        /// "category_42"; with a null id the name is used instead.
        /// </summary>
        public IncludeTagsTemplateInfo(ElementId id, string name, bool included)
        {
            _IsIncluded = included;
            _IsEnabled = true;
            _TagName = name;
            _Id = id;
            // The id value is interpolated as a number, so each category gets its own distinct
            // string.
            _IncludeCheckBoxId = id != null ? $"category_{id.Value}" : name;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

    }
    /// <summary>
    /// Interaction logic for IncludeCategoriesDialog.xaml
    /// </summary>
    public partial class AnnotationCleanupIncludeCategoriesDialog : ChildWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// doc and uiApp are assigned only after FillDataFromDocument, which therefore uses its
        /// document parameter; OkButton_Click later reads doc.
        /// </summary>
        private readonly Document doc;
        private readonly UIApplication uiApp;
        private readonly IntPtr MainWindowHandle;
        /// <summary>
        /// Selected element ids taken when the dialog opens; empty means no selection, and both the
        /// initial read and Apply use this same scope.
        /// </summary>
        private readonly IList<ElementId> ScopeElementIds;

        /// <summary>
        /// Backing value of the header check box; _isSyncing marks when the header and rows are
        /// being pushed into each other, so neither direction triggers the other again.
        /// </summary>
        private bool _EnableAllCheckBoxState;
        private bool _isSyncing;

        public ObservableCollection<IncludeTagsTemplateInfo> IncludeTagsTemplatesDataSource { get; set; } = new ObservableCollection<IncludeTagsTemplateInfo>();
        private List<IncludeTagsTemplateInfo> _previousState { get; set; } = new List<IncludeTagsTemplateInfo>();

        public AnnotationCleanupIncludeCategoriesDialog(UIApplication app, Document document)
        {
            Title = AnnotationCleanup.Properties.Resources.String_IncludeCategoriesDialogTitle;
            // The scope must be captured before FillDataFromDocument, which passes ScopeElementIds
            // to the map query.
            ScopeElementIds = CaptureSelectionScope(app);
            FillDataFromDocument(document);
            MainWindowHandle = app.MainWindowHandle;
            SetParent(MainWindowHandle);

            doc = document;
            uiApp = app;
            // Initializes the ChildWindow
            InitializeComponent();
            DataContext = this;

            MainDiagIncludeTags.DataContext = this;
            MainDiagApplyButton.Click += OkButton_Click;
            MainDiagCancelButton.Click += CancelButton_Click;

            // Sorting and filtering act on the default collection view, not on the collection
            // itself, so IncludeTagsTemplatesDataSource keeps every row in insertion order.
            var collectionView = (CollectionView)CollectionViewSource.GetDefaultView(IncludeTagsTemplatesDataSource);
            collectionView.SortDescriptions.Add(new SortDescription("TagName", ListSortDirection.Ascending));
            collectionView.Filter = FilterIncludeTagsTemplatesInterface;
        }

        /// <summary>
        /// Copies the selection into a new list, so later selection changes do not alter the scope;
        /// with no active document or an empty selection it returns an empty list.
        /// </summary>
        private static IList<ElementId> CaptureSelectionScope(UIApplication app)
        {
            UIDocument uiDoc = app.ActiveUIDocument;
            ICollection<ElementId> selectionIds = uiDoc?.Selection?.GetElementIds();
            if (selectionIds != null && selectionIds.Count > 0)
            {
                return new List<ElementId>(selectionIds);
            }
            return new List<ElementId>();
        }

        /// <summary>
        /// Two detail-group categories get names from the add-in's resources; every other id is
        /// looked up as a Category of the document, and the result is null if no category matches.
        /// </summary>
        private string GetCategoryName(Document document, ElementId categoryId)
        {
            switch ((BuiltInCategory)categoryId.Value)
            {
                case BuiltInCategory.OST_AttachedDetailGroups:
                    {
                        return AnnotationCleanup.Properties.Resources.String_AttachedDetailGroups;
                    }
                case BuiltInCategory.OST_IOSDetailGroups:
                    {
                        return AnnotationCleanup.Properties.Resources.String_DetailGroups;
                    }
                default:
                    {
                        return Category.GetCategory(document, categoryId)?.Name;
                    }
            }
        }

        private void FillDataFromDocument(Document document)
        {
            using (var trans = new Transaction(document))
            {
                trans.Start(AnnotationCleanup.Properties.Resources.String_InitializeIncludeCategories);

                // The captured selection scope limits the map; an empty scope covers the whole
                // active view. The read runs inside
                // a committed transaction, which the calling command's transaction group later
                // merges into a single undo step.
                var categories = AnnotationCleanupOptions.GetCategoryIdsToCleanupMapWithScope(document.ActiveView, ScopeElementIds);
                // Each map entry becomes one row whose initial IsIncluded is the stored value for
                // that category.
                foreach (var categoryKV in categories)
                {
                    IncludeTagsTemplateInfo includeTagsTemplate = new IncludeTagsTemplateInfo(
                        categoryKV.Key,
                        GetCategoryName(document, categoryKV.Key),
                        categoryKV.Value);

                    // Subscribing each row lets a check box change recompute the header state.
                    includeTagsTemplate.PropertyChanged += Row_PropertyChanged;
                    IncludeTagsTemplatesDataSource.Add(includeTagsTemplate);
                }
                trans.Commit();
            }
            // Runs once after all rows exist, so the header starts checked only if every loaded
            // category is included.
            SyncHeaderToRows();
        }

        /// <summary>
        /// Refresh re-runs FilterIncludeTagsTemplatesInterface over every row with the new search
        /// text.
        /// </summary>
        private void MainDiagSearchBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Filter the datasource
            CollectionViewSource.GetDefaultView(IncludeTagsTemplatesDataSource).Refresh();
            MainDiagIncludeTags.SelectedIndex = 0; // scroll to top
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).DialogResult = false;
            Window.GetWindow(this).Close();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // The map is read again instead of rebuilt from the rows, so any category key not
            // shown as a row keeps its stored value while each shown category is overwritten by
            // its check box state.
            var categories = AnnotationCleanupOptions.GetCategoryIdsToCleanupMapWithScope(doc.ActiveView, ScopeElementIds);
            foreach (var incl in IncludeTagsTemplatesDataSource)
            {
                categories[incl.Id] = incl.IsIncluded;
            }

            using (var trans = new Transaction(doc))
            {
                trans.Start(AnnotationCleanup.Properties.Resources.String_ApplyChangesToIncludeCategories);
                AnnotationCleanupOptions.SetCategoryIdsToCleanupMap(doc.ActiveView, categories);
                trans.Commit();
            }

            // A true DialogResult is what makes the calling command notify the document that the
            // categories to clean changed.
            Window.GetWindow(this).DialogResult = true;
            Window.GetWindow(this).Close();
        }

        /// <summary>
        /// With an empty search box every item passes. Otherwise a row passes when its name
        /// contains the text ignoring case, so "wall" matches "Wall Tags", and any item that is not
        /// a row is hidden.
        /// </summary>
        private bool FilterIncludeTagsTemplatesInterface(Object item)
        {
            string keyword = MainDiagSearchBox.Text;

            if (item is IncludeTagsTemplateInfo includeTagsTemplate)
            {
                if (string.IsNullOrEmpty(keyword))
                {
                    return true;
                }
                else
                {
                    return includeTagsTemplate.TagName.Contains(keyword, StringComparison.OrdinalIgnoreCase);
                }
            }
            else
            {
                if (string.IsNullOrEmpty(keyword))
                {
                    //search bar is empty
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Setting the header fans the value out to every row in the data source, including rows
        /// the search filter currently hides. During SyncHeaderToRows the _isSyncing flag stops
        /// that fan-out, so only the header changes.
        /// </summary>
        public bool EnableAllCheckBoxState
        {
            get { return _EnableAllCheckBoxState; }
            set
            {
                if (_EnableAllCheckBoxState == value)
                {
                    return;
                }

                _EnableAllCheckBoxState = value;

                // Notify for the property
                OnPropertyChanged("EnableAllCheckBoxState");

                // Set all rows to the new state
                if (_isSyncing)
                    return;

                _isSyncing = true;
                try
                {
                    // Each row change raises Row_PropertyChanged, whose SyncHeaderToRows returns
                    // at once because _isSyncing is still set.
                    foreach (var item in IncludeTagsTemplatesDataSource)
                    {
                        item.IsIncluded = _EnableAllCheckBoxState;
                    }
                }
                finally
                {
                    // Cleared in finally so an exception from a row's handler cannot leave later
                    // header clicks ignored.
                    _isSyncing = false;
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private void Row_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IncludeTagsTemplateInfo.IsIncluded))
            {
                SyncHeaderToRows();
            }
        }

        /// <summary>
        /// Derives the header from the rows: checked only when there is at least one row and all
        /// are included. With three rows and one unchecked it becomes false, and the _isSyncing
        /// flag keeps that from unchecking the other two.
        /// </summary>
        private void SyncHeaderToRows()
        {
            if (_isSyncing)
                return;

            // An empty list gives false, not true as All alone would.
            bool allChecked = IncludeTagsTemplatesDataSource.Count > 0
                              && IncludeTagsTemplatesDataSource.All(item => item.IsIncluded);

            _isSyncing = true;
            try
            {
                EnableAllCheckBoxState = allChecked;
            }
            finally
            {
                _isSyncing = false;
            }
        }

        // ---[ Keyboard Handling ]---

        private void MainDiagSearchBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the search box is marked handled so no other handler processes it.
            if (e.Key == Key.Enter)
            {
                e.Handled = true;
                return;
            }

            // Escape clears non-empty search text, which refreshes the filter; on an empty box it
            // is left for other handlers.
            if (e.Key == Key.Escape && !string.IsNullOrEmpty(MainDiagSearchBox.Text))
            {
                MainDiagSearchBox.Text = string.Empty;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Space flips the header check box directly, treating an indeterminate null state as
        /// unchecked, so the first press checks it.
        /// </summary>
        private void EnableAllCheckBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Space)
            {
                return;
            }

            checkBox_EnableAll.Focus();
            checkBox_EnableAll.IsChecked = !checkBox_EnableAll.IsChecked.GetValueOrDefault();
            e.Handled = true;
        }

        /// <summary>
        /// Space toggles the selected row's check box only when the row is enabled; Enter applies
        /// the dialog.
        /// </summary>
        private void IncludeTags_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                if (MainDiagIncludeTags.SelectedItem is IncludeTagsTemplateInfo selectedItem
                    && selectedItem.IsEnabled)
                {
                    ToggleRowCheckBox(selectedItem);
                    e.Handled = true;
                }
                return;
            }

            if (e.Key == Key.Enter)
            {
                e.Handled = true;
                InvokeApplyButton();
            }
        }

        /// <summary>
        /// Invoking through the automation peer raises the button's Click as a user press would, so
        /// OkButton_Click runs through the same path.
        /// </summary>
        private void InvokeApplyButton()
        {
            MainDiagApplyButton.Focus();
            var automationPeer = UIElementAutomationPeer.CreatePeerForElement(MainDiagApplyButton);
            if (automationPeer?.GetPattern(PatternInterface.Invoke) is IInvokeProvider invokeprov)
                invokeprov.Invoke();
        }

        /// <summary>
        /// The visible check box is toggled, not the row object, so the change flows through the
        /// check box's own binding; a row with no generated container does nothing.
        /// </summary>
        private void ToggleRowCheckBox(IncludeTagsTemplateInfo item)
        {
            CheckBox checkBox = GetRowCheckBox(item);
            if (checkBox == null || !checkBox.IsEnabled)
            {
                return;
            }

            // An indeterminate (null) check box becomes checked.
            bool nextValue = checkBox.IsChecked.HasValue ? !checkBox.IsChecked.Value : true;
            checkBox.Focus();
            checkBox.IsChecked = nextValue;
        }

        /// <summary>
        /// Returns null when the grid has not generated a row container for the item; otherwise it
        /// searches that row's visual tree for its first CheckBox.
        /// </summary>
        private CheckBox GetRowCheckBox(IncludeTagsTemplateInfo item)
        {
            if (MainDiagIncludeTags.ItemContainerGenerator.ContainerFromItem(item) is DataGridRow row)
            {
                return WindowsUtils.FindVisualChild<CheckBox>(row);
            }
            return null;
        }
    }
}
