/*
 * Runs the WPF child window where the user builds a number format from Revit parameters and
 * previews the result. The internal constructor fills the available and selected parameter
 * collections from the document before InitializeComponent, then binds the window and sets a
 * filtered, name-sorted default view over AvailableParameters. Adding or removing a row moves a
 * ParameterInfo between AvailableParameters and SelectedFormattingParameters, then rebuilds the
 * preview label and the visible-parameter count. The digits and number-style combo boxes rewrite
 * the sample value of the first non-removable formatting parameter. OK and Cancel set the hosting
 * window's DialogResult and close it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using Autodesk.Revit.DB;
using Autodesk.UI.Windows;
using Autodesk.Weave.Wpf.Controls;
using NumberingUI.Properties;

namespace Autodesk.NumberingUI.GUI
{
    /// <summary>
    ///     Interaction logic for FormattingDialog.xaml
    /// </summary>
    public partial class FormattingDialog : ChildWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Set only by the internal constructor and passed to SetParent there, so it stays
        /// IntPtr.Zero when the parameterless constructor is used.
        /// </summary>
        private readonly IntPtr MainWindowHandle;
        /// <summary>
        /// Position in Enum.GetValues order of FirstNumberFormattingOptions, read back through
        /// GetEnumValueByIndex.
        /// </summary>
        private int _selectedFirstNumberFormattingOptionIndex;

        /// <summary>
        ///     Formatting label shown in dialog's preview.
        /// </summary>
        private string _previewFormattingLabel;

        /// <summary>
        ///     String of available parameters count.
        /// </summary>
        private string _availableParamsCount;

        /// <summary>
        ///     Available parameter sources shown in dialog's available parameters ComboBox.
        /// </summary>
        public ObservableCollection<ParametersSource> AvailableParameterSources { get; private set; } =
            new ObservableCollection<ParametersSource>();

        /// <summary>
        ///     Available parameters shown in dialog's available parameters ComboBox.
        /// </summary>
        public ObservableCollection<ParameterInfo> AvailableParameters { get; private set; } =
            new ObservableCollection<ParameterInfo>();

        /// <summary>
        ///     Selected formatting parameters shown in dialog's formatting parameters DataGrid.
        /// </summary>
        public ObservableCollection<FormattingParameterInfo> SelectedFormattingParameters { get; private set; } =
            new ObservableCollection<FormattingParameterInfo>();

        /// <summary>
        /// Display strings filled by PopulateFirstNumberFormattingOptionsInInterface, one per
        /// recognised option in enum order.
        /// </summary>
        public ObservableCollection<string> AvailableFirstNumberFormattingOptions { get; private set; }
            = new ObservableCollection<string>();

        /// <summary>
        /// Only meaningful while AsCharacters is true; written by UpdateNumberValueAs and the
        /// number-style combo handler.
        /// </summary>
        public bool UppercaseCharacters { get; set; } = true;

        /// <summary>
        ///     Formatting dialog constructor without main window handle,
        ///     XAML should be changed in order to avoid non-default constructor.
        /// </summary>
        public FormattingDialog()
        {
            // The collections keep their empty initializers here, and no DataContext is assigned.
            InitializeComponent();
        }

        /// <summary>
        ///     Available parameter sources shown in dialog's available parameters ComboBox enabled flag.
        /// </summary>
        public bool AvailableParameterSourcesEnabled { get; private set; }

        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged.
        /// </summary>
        public int SelectedFirstNumberFormattingOptionIndex
        {
            get { return _selectedFirstNumberFormattingOptionIndex; }

            set
            {
                _selectedFirstNumberFormattingOptionIndex = value;

                OnPropertyChanged("SelectedFirstNumberFormattingOptionIndex");
            }
        }

        /// <summary>
        /// Enum.GetValues returns the values sorted by their underlying value, so the index counts
        /// from the smallest member; on a three-member enum, index 3 or -1 throws.
        /// </summary>
        public T GetEnumValueByIndex<T>(int index) where T : Enum
        {
            Array values = Enum.GetValues(typeof(T));
            if (index < 0 || index >= values.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(index), "Index is out of range.");
            }

            return (T)values.GetValue(index);
        }

        /// <summary>
        /// If the constructor's IndexOf lookup produced -1, reading this throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal FirstNumberFormattingOptions SelectedFirstNumberFormattingOption
            => GetEnumValueByIndex<FirstNumberFormattingOptions>(SelectedFirstNumberFormattingOptionIndex);

        /// <summary>
        /// Set from the constructor argument and from the digits combo box; neither property raises
        /// change notification.
        /// </summary>
        public int MinimumNumberOfDigits { get; set; }
        /// <summary>
        /// True when numbers are shown as characters; while true, the digits handler does nothing.
        /// </summary>
        public bool AsCharacters { get; set; }

        public string PreviewFormattingLabel
        {
            get { return _previewFormattingLabel; }

            set
            {
                // Notifies only on an actual change, unlike AvailableParamsCount, which notifies
                // on every set.
                if (_previewFormattingLabel != value)
                {
                    _previewFormattingLabel = value;

                    OnPropertyChanged("PreviewFormattingLabel");
                }
            }
        }

        public string AvailableParamsCount
        {
            get { return _availableParamsCount; }

            set
            {
                _availableParamsCount = value;

                OnPropertyChanged("AvailableParamsCount");
            }
        }

        /// <summary>
        ///     Formatting dialog constructor.
        /// </summary>
        internal FormattingDialog(
            IntPtr mainWindowHandle,
            Document document,
            NumberingTemplateInfo numberingTemplateInfo,
            IEnumerable<BuiltInCategory> categoryIds,
            List<FormattingParameterInfo> formattingParameterInfos,
            int minimumDigitsNumber)
        {
            SelectedFormattingParameters = new ObservableCollection<FormattingParameterInfo>();

            MainWindowHandle = mainWindowHandle;
            SetParent(MainWindowHandle);

            // Runs before InitializeComponent and the DataContext assignment. The collection
            // properties are replaced without notification, so bindings must first read them after
            // this call.
            PopulateParameters(document, numberingTemplateInfo, categoryIds, formattingParameterInfos);

            InitializeComponent();

            // DataContext has to be set for all elements that are using Bindings in xaml.
            DataContext = this;
            // These two lists are given the window as DataContext explicitly, in addition to the
            // window itself.
            availableParameterList.DataContext = this;
            SelectedFormattingParameterList.DataContext = this;

            // Restores the template's number style: combo index 0 is digits, 1 is uppercase
            // characters, 2 is lowercase characters.
            UpdateNumberValueAs(numberingTemplateInfo.AsCharacters, numberingTemplateInfo.UppercaseCharacters);

            // The default view is shared per collection, so this is the same view that the search
            // and source handlers refresh and that the count enumerates.
            var availableParametersView = (CollectionView)CollectionViewSource.GetDefaultView(AvailableParameters);
            availableParametersView.Filter = FilterAvailableParametersInterface;
            availableParametersView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));

            MinimumNumberOfDigits = minimumDigitsNumber;
            // Combo index is digits minus one; for example, a minimum of 3 digits selects index 2.
            DigitsComboBox.SelectedIndex = MinimumNumberOfDigits - 1;

            // Selecting the first source makes the filter limit the list to that source's
            // parameters.
            AvailableParametersComboBox.SelectedIndex = 0;

            // The source combo is enabled only when there are at least two sources to choose from.
            // It is notified by hand because the property has no notifying setter.
            AvailableParameterSourcesEnabled = AvailableParameterSources.Count > 1;
            OnPropertyChanged("AvailableParameterSourcesEnabled");

            var firstNumberFormattingOptions = Enum.GetValues(typeof(FirstNumberFormattingOptions)).Cast<FirstNumberFormattingOptions>().ToList();
            PopulateFirstNumberFormattingOptionsInInterface(firstNumberFormattingOptions);
            // Maps the template's option to its position in enum order; gives -1 if it is not
            // found.
            SelectedFirstNumberFormattingOptionIndex = firstNumberFormattingOptions.IndexOf(numberingTemplateInfo.FirstNumberFormattingOption);

            // Runs after the filter and source selection are in place, so the count reflects the
            // filtered view.
            UpdateAvailableParamsCount();
        }

        /// <summary>
        /// Filter predicate for the available list. A parameter must belong to the selected source,
        /// when one is selected, and must contain the search text ignoring case; for example,
        /// "mark" keeps both "Mark" and "Type Mark". Items that are not parameters pass only when
        /// the search box is empty.
        /// </summary>
        private bool FilterAvailableParametersInterface(object item)
        {
            string filter = searchTextBox.Text;

            if (item is not ParameterInfo parameter)
            {
                return string.IsNullOrEmpty(filter);
            }

            ParametersSource parametersSource = AvailableParametersComboBox.SelectedItem as ParametersSource;
            if (parametersSource != null && !parametersSource.AvailableParameter(parameter))
            {
                return false;
            }

            if (string.IsNullOrEmpty(filter))
            {
                return true;
            }

            return parameter.Name.Contains(filter, StringComparison.OrdinalIgnoreCase);
        }

        private void PopulateFirstNumberFormattingOptionsInInterface(List<FirstNumberFormattingOptions> firstNumberFormattingOptions)
        {
            // Cleared first so that a repeated call does not duplicate entries.
            AvailableFirstNumberFormattingOptions.Clear();

            foreach (FirstNumberFormattingOptions firstNumberFormattingOption in firstNumberFormattingOptions)
            {
                // Enum values other than these three get no display string.
                if (firstNumberFormattingOption == FirstNumberFormattingOptions.StartFirstNumberWithZero)
                {
                    AvailableFirstNumberFormattingOptions.Add(Resource1.String_FormattingDialogFormattingFirstNumInSeqItem1);
                }
                else if (firstNumberFormattingOption == FirstNumberFormattingOptions.NoZeroIfMultipleNumbers)
                {
                    AvailableFirstNumberFormattingOptions.Add(Resource1.String_FormattingDialogFormattingFirstNumInSeqItem2);
                }
                else if (firstNumberFormattingOption == FirstNumberFormattingOptions.NoFormattingDifferentFromLowestNumOfDigits)
                {
                    AvailableFirstNumberFormattingOptions.Add(Resource1.String_FormattingDialogFormattingFirstNumInSeqItem3);
                }
            }
        }

        private int GetFilteredAvailableParametersCount()
        {
            // Returns 0 when the default view is not a CollectionView.
            if (CollectionViewSource.GetDefaultView(AvailableParameters) is not CollectionView availableParametersFilteredView)
            {
                return 0;
            }

            // Enumerating the view yields only items that pass the filter, so this is the visible
            // count rather than AvailableParameters.Count.
            return availableParametersFilteredView.Cast<object>().Count();
        }

        private void UpdateAvailableParamsCount()
        {
            int availableParamsCount = GetFilteredAvailableParametersCount();
            // Label text followed by the count, for example the resource text and then " 12".
            AvailableParamsCount = $"{Resource1.String_GenericAvailableParamsListBox} {availableParamsCount}";
        }

        private void UpdateNumberValueAs(bool asCharacters, bool uppercase)
        {
            AsCharacters = asCharacters;
            // Resets to digits first, so the non-character case returns with index 0, and
            // UppercaseCharacters keeps its previous value.
            NumberValuesAsComboBox.SelectedIndex = 0;

            if (!asCharacters)
            {
                return;
            }

            if (uppercase)
            {
                UppercaseCharacters = uppercase;
                NumberValuesAsComboBox.SelectedIndex = 1;
            }
            else
            {
                UppercaseCharacters = uppercase;
                NumberValuesAsComboBox.SelectedIndex = 2;
            }
        }

        private void SearchTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Refresh re-runs FilterAvailableParametersInterface against the new search text.
            CollectionViewSource.GetDefaultView(AvailableParameters).Refresh();

            UpdateAvailableParamsCount();
        }

        private void AvailableParametersComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ICollectionView availableParametersView = CollectionViewSource.GetDefaultView(AvailableParameters);

            availableParametersView.Refresh();

            UpdateAvailableParamsCount();
        }

        private void PopulateParameters(
            Document document,
            NumberingTemplateInfo numberingTemplateInfo,
            IEnumerable<BuiltInCategory> categoryIds,
            List<FormattingParameterInfo> formattingParameterInfos)
        {
            // Available parameters.
            AvailableParameters = new ObservableCollection<ParameterInfo>(
                ParameterInfo.GetAllFromCategories(document, categoryIds, ElementId.InvalidElementId, true));

            // Available parameters sources.
            AvailableParameterSources = new ObservableCollection<ParametersSource>(
                ParametersSource.GetParametersSourcesFromCategories(document, categoryIds, AvailableParameters));

            // Formatting parameters.
            SelectedFormattingParameters =
                new ObservableCollection<FormattingParameterInfo>(formattingParameterInfos);

            foreach (FormattingParameterInfo param in formattingParameterInfos)
            {
                // Drops every available parameter equal to an already selected one, so a parameter
                // never appears in both lists.
                var availableParamsToRemove = AvailableParameters
                    .Where(p => p.Parameter.Equal(param.Parameter.Parameter));
                // ToList materialises the matches before removal, because removing while the
                // deferred query enumerates the same collection would throw
                // InvalidOperationException.
                foreach (ParameterInfo paramToRemove in availableParamsToRemove.ToList())
                {
                    AvailableParameters.Remove(paramToRemove);
                }
            }

            // Builds the initial preview from the template's selected parameters.
            updatePreviewLabel();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Acts on the hosting window found through GetWindow rather than on this control
            // directly.
            Window.GetWindow(this).DialogResult = true;
            Window.GetWindow(this).Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).DialogResult = false;
            Window.GetWindow(this).Close();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            // Handled in the preview phase, after the base handler, so Escape cancels even when a
            // child control has focus.
            if (e.Key == Key.Escape)
            {
                CancelButton_Click(this, new RoutedEventArgs());
            }
        }

        private void AddSelectedFormattingParam()
        {
            var selectedAvailableParam = (ParameterInfo)availableParameterList.SelectedItem;

            if (selectedAvailableParam is null)
            {
                return;
            }

            // This is an index into the filtered, sorted view. After removal the next item slides
            // into the same index, so reusing it selects the following parameter.
            int newSelectedAvailableParamIndex = availableParameterList.SelectedIndex;

            // If last available parameter
            // change it to previous, because once added
            // we will lost correct index
            if (newSelectedAvailableParamIndex == GetFilteredAvailableParametersCount() - 1)
            {
                // With 5 visible items and index 4 selected, the new index becomes 3. With a
                // single item it becomes -1, which clears the selection.
                newSelectedAvailableParamIndex--;
            }

            // Remove from available parameters
            AvailableParameters.Remove(selectedAvailableParam);

            // Add to selected parameters
            var formattingParameter = new FormattingParameterInfo(selectedAvailableParam);
            // Appended at the end, so the new row is always the last one.
            SelectedFormattingParameters.Add(formattingParameter);

            updatePreviewLabel();
            UpdateAvailableParamsCount();

            // Selects the newly added row in the grid.
            SelectedFormattingParameterList.SelectedIndex = SelectedFormattingParameters.IndexOf(formattingParameter);
            availableParameterList.SelectedIndex = newSelectedAvailableParamIndex;
        }

        private void RemoveSelectedFormattingParam()
        {
            // Selected formatting parameters actual index
            if (SelectedFormattingParameterList.SelectedItem is not FormattingParameterInfo selectedRow)
            {
                return;
            }


            // Rows whose IsRemovable is false can never leave the selected list.
            if (!selectedRow.IsRemovable)
            {
                return;
            }

            // Single throws if no row, or more than one row, has an equal parameter.
            FormattingParameterInfo selectedFormattingParam = SelectedFormattingParameters
                .Where(p => p.Parameter.Parameter.Equal(selectedRow.Parameter.Parameter))
                .Single();

            // If the removed row is last, the selection steps back; for example, removing index 2
            // of 3 rows selects index 1.
            int selectedFormattingParamIndex = SelectedFormattingParameters.IndexOf(selectedFormattingParam);

            // If last formatting parameter
            // change it to previous, because once removed
            // we will lost correct index
            if (selectedFormattingParamIndex == SelectedFormattingParameters.Count - 1)
            {
                selectedFormattingParamIndex--;
            }

            // Remove from selected parameters
            SelectedFormattingParameters.Remove(selectedFormattingParam);

            // Add to available parameters
            AvailableParameters.Add(selectedRow.Parameter);
            // The returned parameter is re-sorted into the available view by Name; the count is
            // then recalculated against the filter.
            updatePreviewLabel();
            UpdateAvailableParamsCount();

            // The re-added parameter is selected even though the current search or source filter
            // may hide it.
            availableParameterList.SelectedItem = selectedRow.Parameter;
            SelectedFormattingParameterList.SelectedIndex = selectedFormattingParamIndex;
        }

        private void AddFormattingParameterButton_Click(object sender, RoutedEventArgs e)
        {
            AddSelectedFormattingParam();
        }

        private void RemoveFormattingParameterButton_Click(object sender, RoutedEventArgs e)
        {
            RemoveSelectedFormattingParam();
        }

        private void availableParameterList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click does nothing while the Add button is disabled.
            if (!AddFormattingParameterButton.IsEnabled)
            {
                return;
            }

            // Invoking through the automation peer raises the button's Click just as a real press
            // would, so double-click and button share one path.
            var peer = new ButtonAutomationPeer(AddFormattingParameterButton);
            if (peer.GetPattern(PatternInterface.Invoke) is IInvokeProvider invokeProv)
            {
                invokeProv.Invoke();
            }
        }

        /// <summary>
        ///     Builds the preview label from the selected formatting parameters.
        /// </summary>
        private void updatePreviewLabel()
        {
            // Construct preview label.
            string previewString = "";
            // Each row contributes its prefix, sample value and suffix. A row's separator follows
            // it unless it is the last row; for example, rows "A" with separator "-" and "001"
            // give "A-001".
            int numberOfParams = SelectedFormattingParameters.Count;
            for (int i = 0; i < numberOfParams; i++)
            {
                FormattingParameterInfo pm = SelectedFormattingParameters[i];
                previewString += pm.ParameterPrefix;
                previewString += pm.SampleValue;
                previewString += pm.ParameterSuffix;
                if (i != numberOfParams - 1)
                {
                    previewString += pm.Separator;
                }
            }

            PreviewFormattingLabel = previewString;
        }

        private void formattingChangedEventHandler(object sender, TextChangedEventArgs args)
        {
            // Rebuilds the whole preview on any text change from controls wired to this handler.
            updatePreviewLabel();
        }

        /// <summary>
        ///     Event for property change. Used for get/set custom labels.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     Helper function for PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected override bool OnContextHelp()
        {
            // Open context help for this dialog:
            var ch = new Autodesk.Revit.UI.ContextualHelp(Autodesk.Revit.UI.ContextualHelpType.ContextId,
                "HNumberingUI_NumberFormatting_Dialog");
            // Opens Revit contextual help by context id for this dialog.
            ch.Launch();

            return true;
        }

        private void MoveUpFormattingParameterUpButton_Click(object sender, RoutedEventArgs e)
        {
            // Selected formatting parameter index
            if (SelectedFormattingParameterList.SelectedItem is not FormattingParameterInfo selectedRow)
            {
                return;
            }

            int idx = SelectedFormattingParameters.IndexOf(selectedRow);
            // Covers both the first row and a row not found (-1).
            if (idx <= 0)
            {
                return;
            }

            // Move keeps the same instance, so the grid's selection follows the row.
            SelectedFormattingParameters.Move(idx, idx - 1);
            updatePreviewLabel();
        }

        private void MoveDownFormattingParameterUpButton_Click(object sender, RoutedEventArgs e)
        {
            // Selected formatting parameter index
            if (SelectedFormattingParameterList.SelectedItem is not FormattingParameterInfo selectedRow)
            {
                return;
            }

            int idx = SelectedFormattingParameters.IndexOf(selectedRow);
            // The last row stays where it is.
            if (idx >= SelectedFormattingParameters.Count - 1)
            {
                return;
            }

            SelectedFormattingParameters.Move(idx, idx + 1);
            updatePreviewLabel();
        }

        private void DigitsComboBox_SelectionChanged(object _1, SelectionChangedEventArgs _2)
        {
            // In character mode the sample value is a letter, so digit padding is skipped.
            if (AsCharacters)
            {
                return;
            }

            // Guards calls that arrive before the XAML field is assigned, for example during
            // InitializeComponent.
            if (DigitsComboBox is null)
            {
                return;
            }

            var selectedItem = DigitsComboBox.SelectedItem as ComboBoxItem;

            // Item content "3" gives 3; a missing selection or missing content falls back to 1.
            MinimumNumberOfDigits = selectedItem?.Content is not null
                ? int.Parse((string)selectedItem.Content)
                : 1;

            var formattingParameter = SelectedFormattingParameters.FirstOrDefault(item => !item.IsRemovable);

            if (formattingParameter is null)
            {
                return;
            }

            // To fix double zero - single zero with formatting known issue
            formattingParameter.SampleValue = formattingParameter.SampleValue.TrimStart('0');

            // Non-numeric samples, such as a leftover letter from character mode, and all-zero
            // samples that trim to "" are reset to "1".
            if (!int.TryParse(formattingParameter.SampleValue, out _))
            {
                formattingParameter.SampleValue = "1";
            }

            // Pads only when the value is no longer than the minimum. A longer sample, such as
            // "12345" with 3 digits, is left unchanged, and the preview is not rebuilt.
            if (formattingParameter.SampleValue.Count() <= MinimumNumberOfDigits)
            {
                formattingParameter.SampleValue = formattingParameter.SampleValue.PadLeft(MinimumNumberOfDigits, '0');
                // Refreshes the grid's view so that it redraws the changed sample value.
                CollectionViewSource.GetDefaultView(SelectedFormattingParameters).Refresh();
                updatePreviewLabel();
            }
        }

        private void NumberValuesAsComboBox_SelectionChanged(object _1, SelectionChangedEventArgs _2)
        {
            // Index 0 is digits mode: it re-enables the digit controls and reapplies the digit
            // padding through the digits handler, which ignores its null arguments.
            if (NumberValuesAsComboBox.SelectedIndex == 0)
            {
                AsCharacters = false;

                if (DigitsComboBox is not null)
                {
                    DigitsComboBox.IsEnabled = true;
                    MinimumNumberDigitsText.IsEnabled = true;
                }

                DigitsComboBox_SelectionChanged(null, null);

                return;
            }

            AsCharacters = true;
            // First throws if no non-removable row exists, unlike the FirstOrDefault used by the
            // digits handler.
            FormattingParameterInfo formattingParameter =
                SelectedFormattingParameters.First(item => !item.IsRemovable);

            if (DigitsComboBox is not null)
            {
                DigitsComboBox.IsEnabled = false;
                MinimumNumberDigitsText.IsEnabled = false;
            }

            // Index 1 selects the uppercase sample from resources; any other non-zero index
            // selects the lowercase one.
            if (NumberValuesAsComboBox.SelectedIndex == 1)
            {
                UppercaseCharacters = true;
                formattingParameter.SampleValue = Resource1.String_FormattingDialogDefaultSampleUpper;
            }
            else
            {
                UppercaseCharacters = false;
                formattingParameter.SampleValue = Resource1.String_FormattingDialogDefaultSampleLower;
            }

            CollectionViewSource.GetDefaultView(SelectedFormattingParameters).Refresh();
            updatePreviewLabel();
        }
    }
}
