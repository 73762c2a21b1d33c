/*
 * A WPF child window that loads the document's stored advanced numbering schema settings as an
 * editable list of NumberingTemplateInfo rows, lets the user change each row's scope filter,
 * output parameter, matching, partitioning, formatting and order, and writes the whole list back.
 * The constructor loads the rows, repairs them, wires the buttons, takes a snapshot in
 * _previousState, and then fills the filter and parameter lists for the selected row. Every edit
 * handler changes the selected or named template and then calls CheckIfChangedAndEnableApply,
 * which compares the list with the snapshot to set the Apply button and NeedsTransaction.
 * ApplySettings turns the rows into AdvancedNumberingSchemaSettings and writes them. OK then
 * closes the window, while Apply reloads the rows and takes a new snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Weave.Wpf.ElementProperties;
using Autodesk.Weave.Wpf.Controls;
using NumberingUI.Properties;

namespace Autodesk.NumberingUI.GUI
{
    public partial class NumberingDialog : Autodesk.UI.Windows.ChildWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Used by every lookup and write after construction. It is assigned only after
        /// FillDataFromDocument and the repair loop have run, so those steps use the constructor's
        /// document argument instead.
        /// </summary>
        private readonly Document Document;
        private readonly UIApplication UIApplication;
        /// <summary>
        /// Parent handle for this window and for every child dialog opened from the buttons
        /// (naming, matching, formatting, sequence, partitioning).
        /// </summary>
        private readonly nint MainWindowHandle;

        /// <summary>
        /// Indicates if something needs to be saved in the documents
        /// </summary>
        public bool NeedsTransaction { get; set; }

        /// <summary>
        /// Datasource for the list of Numberings
        /// </summary>
        public ObservableCollection<NumberingTemplateInfo> NumberingTemplatesDataSource { get; set; } = [];

        /// <summary>
        /// Baseline that CheckIfChangedAndEnableApply compares against position by position. It is
        /// filled in the constructor and rebuilt after each successful Apply, always from
        /// MakeInterfaceCopy so that later edits to the live rows do not reach it.
        /// </summary>
        private List<NumberingTemplateInfo> _previousState { get; set; } = [];


        /// <summary>
        /// Relative icon path, chosen in the constructor from the current UI theme;
        /// AddParameterIconPath below is set the same way.
        /// </summary>
        public string AddFilterIconPath { get; set; }
        
        public string AddParameterIconPath { get; set; }

        private ObservableCollection<string> _availableNumberingFilterNames = [];

        /// <summary>
        /// The setter raises PropertyChanged only when a different collection instance is assigned.
        /// The code here mutates the existing instance with Clear and Add, so the
        /// ObservableCollection's own change events update the combobox.
        /// </summary>
        public ObservableCollection<string> AvailableNumberingFilterNames
        {
            get
            {
                return _availableNumberingFilterNames;
            }
            set
            {
                if (ReferenceEquals(_availableNumberingFilterNames, value))
                {
                    return;
                }
                
                _availableNumberingFilterNames = value;
                OnPropertyChanged(nameof(AvailableNumberingFilterNames));
            }
        }
        /// <summary>
        /// Kept parallel to AvailableNumberingFilterNames: entry i in both lists is the same
        /// filter. The filter combobox's SelectedIndex is used to index both, so they are always
        /// cleared and filled together.
        /// </summary>
        public List<ElementId> AvailableNumberingFilterIds { get; set; } = [];
        
        private ObservableCollection<ParameterInfo> _availableNumberingParameters = [];

        /// <summary>
        /// GetAvailableNumberParametersFromCategories assigns a new collection each time, so this
        /// setter's change notification rebinds the output-parameter combobox for the selected
        /// template.
        /// </summary>
        public ObservableCollection<ParameterInfo> AvailableNumberingParameters
        {
            get
            {
                return _availableNumberingParameters;
            }
            set
            {
                if (ReferenceEquals(_availableNumberingParameters, value))
                {
                    return;
                }
                
                _availableNumberingParameters = value;
                OnPropertyChanged(nameof(AvailableNumberingParameters));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// The steps run in a fixed order: load and repair the templates, parent the window,
        /// InitializeComponent, wire handlers, take the snapshot, select a row, pick icons, then
        /// fill the filters and parameters. A non-null selectedTemplate must equal a loaded
        /// template's Name exactly, because First throws when there is no match.
        /// </summary>
        public NumberingDialog(UIApplication app, Document document, string selectedTemplate = null)
        {
            FillDataFromDocument(document);

            // Each template's formatting list must contain its own output parameter. A template
            // whose formatting list lacks an entry with the output parameter's ParameterId gets
            // one appended here.
            foreach (var candidate in NumberingTemplatesDataSource)
            {
                if (candidate.FormattingParameters.Any(x => x.Parameter.Parameter.ParameterId == candidate._NumberingOutputParameter.ParameterId))
                {
                    continue;
                }

                // This should never be possible, but there have been bugs in the past that allowed this
                // so, better be safe and bootstrap newly formatted parameters if that ever happens again
                var parameter = candidate._NumberingOutputParameter;
                // The category set for the new ParameterInfo is built from the template's
                // categories converted to ElementIds, and duplicates collapse in the HashSet.
                var array = new HashSet<ElementId>();
                foreach (var value in candidate.Categories.Select(s => s.ToElementId()))
                {
                    array.Add(value);
                }
                // The sample value follows the template's style: AsCharacters true with
                // UppercaseCharacters true gives "A", AsCharacters true with UppercaseCharacters
                // false gives "a", and AsCharacters false gives "1". IsRemovable false keeps the
                // entry in the list.
                var formattingParameterInfo = new FormattingParameterInfo(
                    new ParameterInfo(parameter, array, candidate.AsCharacters
                        ? candidate.UppercaseCharacters ? "A" : "a"
                        : "1")) { IsRemovable = false };

                candidate.FormattingParameters.Add(formattingParameterInfo);

                // The appended entry exists only in memory, so this flag records that the document
                // still needs writing even if nothing else changes.
                NeedsTransaction = true;
                // Posts an internal debug warning that the output parameter had to be added;
                // loading continues either way.
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("The numbering param was missing from the formatting settings",
                    "Jordan Example", "04/24/2025");
            }

            MainWindowHandle = app.MainWindowHandle;

            SetParent(MainWindowHandle);

            Document = document;
            UIApplication = app;

            // Must run before any named control (MainDiagNumberingTemplates, the buttons, the
            // comboboxes) is touched below.
            InitializeComponent();

            DataContext = this;

            MainDiagNumberingTemplates.DataContext = this;
            MainDiagOkButton.Click += OkButton_Click;
            MainDiagCancelButton.Click += CancelButton_Click;
            MainDiagApplyButton.Click += ApplyButon_Click;
            MainDiagMoveUpButton.Click += UpButton_Click;
            MainDiagMoveDownButton.Click += DownButton_Click;
            MainDiagNewButton.Click += NewButton_Click;
            MainDiagDeleteButton.Click += DeleteButton_Click;
            // The filter is installed on the default view of NumberingTemplatesDataSource.
            // FillDataFromDocument later refills that same collection instance, so this filter
            // stays attached across Apply.
            var collectionView = (CollectionView)CollectionViewSource.GetDefaultView(NumberingTemplatesDataSource);
            collectionView.Filter = FilterNumberingTemplatesInterface;
            // Selects the first row only when there is one. With no rows SelectedIndex stays -1
            // and the parameter list is not filled at the end of the constructor.
            if (NumberingTemplatesDataSource.Count > 0)
            {
                MainDiagNumberingTemplates.SelectedIndex = 0;
            }
            // make a copy of the current settings (snapshot)
            foreach (var t in NumberingTemplatesDataSource)
            {
                // The snapshot is taken after the repair loop, so a repaired formatting entry is
                // part of the baseline; NeedsTransaction set during the repair is what records it.
                _previousState.Add(t.MakeInterfaceCopy());
            }
            // if there has been sent a naming template to work with, activate that one.
            if (selectedTemplate != null)
            {
                // IndexOf returns the position in the source collection, which is also the grid
                // index here because the search box is still empty at construction.
                MainDiagNumberingTemplates.SelectedIndex =
                    NumberingTemplatesDataSource.IndexOf(
                        NumberingTemplatesDataSource.First(n => n.Name == selectedTemplate));
            }

            // Any theme other than Light falls through to the dark icon set.
            if (UIThemeManager.CurrentTheme == Autodesk.Revit.UI.UITheme.Light)
            {
                AddFilterIconPath = "../Resources/Icons/view_filters_manage_16_light.png";
                AddParameterIconPath = "../Resources/Icons/project_parameters_manage_16_light.png";
            }
            else
            {
                AddFilterIconPath = "../Resources/Icons/view_filters_manage_16_dark.png";
                AddParameterIconPath = "../Resources/Icons/project_parameters_manage_16_dark.png";
            }
            
            FillFilterDataFromDocument(document);
            // A row is selected only when templates exist or selectedTemplate matched; -1 means no
            // template, so no parameter list is built.
            var index = MainDiagNumberingTemplates.SelectedIndex;
            if (index != -1)
            {
                GetAvailableNumberParametersFromCategories(NumberingTemplatesDataSource[index]);
            }
        }

        /// <summary>
        /// Data filling and UI control functions.
        /// </summary>
        /// <param name="document">Document</param>
        private void FillFilterDataFromDocument(Document document)
        {
            // Both lists are cleared together so that their indices stay aligned when refilled
            // below.
            AvailableNumberingFilterNames.Clear();
            AvailableNumberingFilterIds.Clear();
            var allFilters = NumberingUIManager.GetFilterList(document);
            foreach (var elem in allFilters)
            {
                AvailableNumberingFilterIds.Add(elem.Id);
                AvailableNumberingFilterNames.Add(elem.Name);
            }

            // Re-syncs the filter combobox to the selected template's stored filter after the list
            // has been rebuilt. SelectFilterForCurrentTemplate returns early when no row is
            // selected.
            if (NumberingTemplatesDataSource.Count > 0)
            {
                // if we had already initiated a template to display, refresh the filter elements.
                // AvailableNumbeingParameters should update automatically.
                SelectFilterForCurrentTemplate();
            }
        }

        /// <summary>
        /// Handles user's text input for the Filter combox.
        /// </summary>
        /// <param name="sender">The <see cref="Filter ComboBox"/></param>
        /// <param name="e">Mandatory parameter required for the delegate.</param>
        private void ScopeDiagNumberingFilterComboBox_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Opens the dropdown as soon as the user types, so matching filter names are shown
            // while typing.
            ScopeDiagNumberingFilterComboBox.IsDropDownOpen = true;
        }

        /// <summary>
        /// Handles changes for the Filter selection combobox.<br/>
        /// It extracts the Filter information from the combobox and instruments the <see cref="NumberingTemplateInfo"/> object for filtering.
        /// </summary>
        /// <param name="sender">The <see cref="Filter ComboBox"/></param>
        /// <param name="e">Object containing summary about the change in the filter ComboBox.</param>
        private void ScopeDiagNumberingFilterComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Both indices are -1 when nothing is selected; either case leaves the template
            // unchanged.
            var index = MainDiagNumberingTemplates.SelectedIndex;
            var filterIndex = ScopeDiagNumberingFilterComboBox.SelectedIndex;
            if (index == -1 || filterIndex == -1)
            {
                return;
            }

            // The selected item is used directly, so the template is found even when the grid is
            // filtered by the search box.
            var selectedNumberingTemplate = (NumberingTemplateInfo)MainDiagNumberingTemplates.SelectedItem;

            // Recomputes the template's Categories (and IgnoredCategories, which the tooltips
            // read) from the chosen filter before the parameter list is rebuilt from them.
            selectedNumberingTemplate.PopulateFilteredCategories(Document, AvailableNumberingFilterIds[filterIndex]);
            selectedNumberingTemplate.SelectedFilterName = AvailableNumberingFilterNames[filterIndex];
            selectedNumberingTemplate.SelectedFilterId = AvailableNumberingFilterIds[filterIndex];

            // filter additionally for optimized Matching
            GetAvailableNumberParametersFromCategories(selectedNumberingTemplate);
            // Keeps only the built-in-matching categories that are still in the template's scope.
            // For example, with UseBuiltInMatchingForCategories {Walls, Doors} and new Categories
            // {Doors, Windows}, only {Doors} is passed to
            // Utilities.GasCategoriesWithBuiltInMatching.
            var validCategories = selectedNumberingTemplate.UseBuiltInMatchingForCategories
                .Where(selectedNumberingTemplate.Categories.Contains);
            selectedNumberingTemplate.UseBuiltInMatchingForCategories = Utilities.GasCategoriesWithBuiltInMatching(validCategories.ToList());

            // Re-validates after scope, parameters and matching categories are all updated, so
            // validation sees the final state.
            selectedNumberingTemplate.ValidateTemplateScope();

            CheckIfChangedAndEnableApply();
        }

        /// <summary>
        /// Drops from the matching and partitioning lists any CustomParameter entry whose
        /// ParameterId equals the template's output parameter. If anything was removed, it writes
        /// the trimmed lists back and shows one warning that names the parameter and the affected
        /// list or lists.
        /// </summary>
        private void UpdatePartitioningAndMatchingParams(NumberingTemplateInfo numTemplate)
        {
            var matchings = numTemplate._matchingParameters;
            var partitionings = numTemplate._partitioningParameters;
            // RemoveAll edits the template's internal list in place and returns how many entries
            // it removed. Built-in entries with the same id are kept because of the
            // NumberingParameterType test.
            var count_matchings = matchings.RemoveAll(p =>
                p.ParameterId == numTemplate._NumberingOutputParameter.ParameterId &&
                p.NumberingParameterType == NumberingParameterType.CustomParameter);
            var count_partitionings = partitionings.RemoveAll(p =>
                p.ParameterId == numTemplate._NumberingOutputParameter.ParameterId &&
                p.NumberingParameterType == NumberingParameterType.CustomParameter);
            if (count_matchings > 0 ||
                count_partitionings > 0)
            {
                var dialog = new TaskDialog(Resource1.String_GenericWarning) { TitleAutoPrefix = false };
                var target = "";
                // Picks the wording by which lists lost entries. For example, counts 2 and 0 give
                // the matching-only text, and counts 1 and 1 give the combined text.
                if (count_matchings > 0 && count_partitionings > 0)
                {
                    target = Resource1.String_NumberingDialogTargetMatchingPartitioning;
                }
                else if (count_matchings > 0)
                {
                    target = Resource1.String_NumberingDialogTargetMatching;
                }
                else if (count_partitionings > 0)
                {
                    target = Resource1.String_NumberingDialogTargetPartitioning;
                }

                // The trimmed lists are reassigned through the object-typed public properties so
                // that the template's public view holds the same contents as the internal lists.
                numTemplate.MatchingParameters =
                    matchings.Select<NumberingParameter, object>(n => n).ToList();
                numTemplate.PartitioningParameters =
                    partitionings.Select<NumberingParameter, object>(n => n).ToList();
                // Both format strings take the parameter's display text from ParameterToString and
                // the chosen target text, in that order.
                dialog.MainInstruction = String.Format(Resource1.String_NumberingDialogWarningMI,
                    (numTemplate._NumberingOutputParameter).ParameterToString(Document), target);
                dialog.MainContent = String.Format(Resource1.String_NumberingDialogWarningMC,
                    (numTemplate._NumberingOutputParameter).ParameterToString(Document), target);
                dialog.Show();
            }
        }

        /// <summary>
        /// Handles changes in the Rules selection DataGrid.<br/>
        /// Creates the available Parameters list for this instrumentation.
        /// </summary>
        /// <param name="sender">Datagrid</param>
        /// <param name="e">Object containing summary about the change in the datagrid.</param>
        private void MainDiagNumberingTemplates_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // change the filter and parameter according to the selected template settings.
            SelectFilterForCurrentTemplate();
            // After the filter and parameter controls follow the new row, every template is
            // re-validated, not only the selected one.
            ValidateAllTemplates();
            CheckIfChangedAndEnableApply();
        }
        
        /// <summary>
        /// Re-validates every template and clears NewUICreatedTemplate, so a row created with New
        /// loses that flag on the next selection change. The view refresh makes the grid show the
        /// updated state.
        /// </summary>
        private void ValidateAllTemplates()
        {
            foreach (var template in NumberingTemplatesDataSource)
            {
                template.ValidateTemplateScope();
                template.NewUICreatedTemplate = false;
            }

            // Force interface updates.
            CollectionViewSource.GetDefaultView(NumberingTemplatesDataSource).Refresh();
        }

        /// <summary>
        /// Makes the filter combobox show the selected template's stored filter, then rebuilds the
        /// parameter list for it. A stored id that is not in AvailableNumberingFilterIds leaves the
        /// combobox selection as it was.
        /// </summary>
        private void SelectFilterForCurrentTemplate()
        {
            var selectedRule = MainDiagNumberingTemplates.SelectedItem as NumberingTemplateInfo;
            if (selectedRule == null)
            {
                return;
            }

            if (selectedRule.SelectedFilterId != ElementId.InvalidElementId)
            {
                var filterIndex = AvailableNumberingFilterIds.IndexOf(selectedRule.SelectedFilterId);
                if (filterIndex != -1)
                {
                    ScopeDiagNumberingFilterComboBox.SelectedIndex = filterIndex;
                }
            }
            else
            {
                // Templates without a filter (InvalidElementId) show an empty filter combobox.
                ScopeDiagNumberingFilterComboBox.SelectedItem = null;
            }

            GetAvailableNumberParametersFromCategories(selectedRule);
        }

        /// <summary>
        /// Sets the chosen output parameter on the selected template and then removes that
        /// parameter from its matching and partitioning lists, warning the user if anything was
        /// removed.
        /// </summary>
        private void ScopeDiagNumberingParameterComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
            var paramIndex = ScopeDiagNumberingParameterComboBox.SelectedIndex;
            var index = MainDiagNumberingTemplates.SelectedIndex;
            if (paramIndex == -1 || index == -1)
            {
                return;
            }

            var selectedNumberingTemplate = (NumberingTemplateInfo)MainDiagNumberingTemplates.SelectedItem;

            // paramIndex indexes AvailableNumberingParameters directly, which works because that
            // collection is the combobox's item source.
            selectedNumberingTemplate.NumberingOutputParameter = AvailableNumberingParameters[paramIndex].Parameter;

            // if there are parameters that needs to be reset, inform the user.
            UpdatePartitioningAndMatchingParams(selectedNumberingTemplate);

            // Validation runs after the matching and partitioning cleanup, so it sees the trimmed
            // lists.
            selectedNumberingTemplate.ValidateTemplateScope();

            CheckIfChangedAndEnableApply();
        }

        /// <summary>
        /// Rebuilds AvailableNumberingParameters for the given template: all parameters of its
        /// categories, restricted by the first parameter source and then by schema compatibility.
        /// It then selects the template's output parameter in the combobox, or resets that
        /// parameter to an invalid custom id when it is no longer offered.
        /// </summary>
        public void GetAvailableNumberParametersFromCategories(NumberingTemplateInfo numTemplate)
        {
            var categories = numTemplate.Categories;
            if (categories.Count == 0)
            {
                // With no categories there is nothing to offer. A new empty instance is assigned
                // so the combobox rebinds to an empty list.
                AvailableNumberingParameters = new();
                return;
            }

            var allParameters =
                new List<ParameterInfo>(ParameterInfo.GetAllFromCategories(Document, categories, ElementId.InvalidElementId));
            var sources =
                new List<ParametersSource>(ParametersSource.GetParametersSourcesFromCategories(Document, categories,
                    allParameters));
            // Cleared before the early return so that a category set with no parameter sources
            // also ends with an empty list.
            AvailableNumberingParameters = [];
            if (sources.Count == 0)
            {
                return;
            }

            // Only the first parameter source is consulted. Any other sources returned for these
            // categories are ignored.
            AvailableNumberingParameters = new(GetValidNumberingParameters(sources.First(), allParameters, categories, numTemplate));
            
            // We need to update the value in the combobox if the numbering Output param is custom. Otherwise we will always get the generic numbering either way.
            if (numTemplate.NumberingOutputParameter != null)
            {
                var outputNum = numTemplate.NumberingOutputParameter as NumberingParameter;
                var selectedParameter =
                    AvailableNumberingParameters.Where(paramInfo => paramInfo.Parameter.Equal(outputNum)).ToList();
                // The current output parameter is not offered for this scope, so it is reset to an
                // invalid custom parameter. The return skips the combobox selection, and the
                // warning tooltip checks for this invalid id.
                if (selectedParameter.Count == 0)
                {
                    numTemplate.NumberingOutputParameter = new NumberingParameter(ElementId.InvalidElementId, NumberingParameterType.CustomParameter);
                    return;
                }

                ScopeDiagNumberingParameterComboBox.SelectedItem = selectedParameter.First();
            }
        }

        /// <summary>
        /// Narrows allParams in two stages. First it keeps entries with a non-null Parameter that
        /// the source reports as available. Then it keeps only those that
        /// NumberingSchema.FilterCompatibleOutputParameters accepts for these categories and the
        /// template's filter.
        /// </summary>
        private IEnumerable<ParameterInfo> GetValidNumberingParameters(ParametersSource paramSource,
            List<ParameterInfo> allParams, List<BuiltInCategory> categories, NumberingTemplateInfo numTemplate)
        {
            var availableParameters =
                allParams.Where(param => param.Parameter != null && paramSource.AvailableParameter(param)).ToList();

            var validParams = NumberingSchema.FilterCompatibleOutputParameters(Document,
                    availableParameters.Select(pi => pi.Parameter).ToHashSet(),
                    categories.Select(ct => new ElementId(ct)).ToHashSet(),
                    numTemplate.SelectedFilterId)
                .ToHashSet();

            // Matches with Equal instead of set lookup, so parameter objects that are different
            // instances but compare equal still match; the cost is one comparison per pair.
            var availableParams = availableParameters.Where(pi => validParams.Any(vp => vp.Equal(pi.Parameter)));
            return availableParams;
        }

        /// <summary>
        /// Opens the project parameters dialog. A true result marks the document as needing a
        /// write, and the parameter list for the selected row is rebuilt in either case so that new
        /// parameters appear.
        /// </summary>
        private void InvokeAddProjectParameterButton_Click(object sender, RoutedEventArgs e)
        {
            var result = ProjectParamsDlgUtils.DisplayProjectParametersDialog(Document);
            if (result)
            {
                NeedsTransaction = true;
            }

            
            var index = MainDiagNumberingTemplates.SelectedIndex;
            if (index == -1)
            {
                return;
            }

            var selectedNumberingTemplate = (NumberingTemplateInfo)MainDiagNumberingTemplates.SelectedItem;

            GetAvailableNumberParametersFromCategories(selectedNumberingTemplate);

            CheckIfChangedAndEnableApply();
        }

        /// <summary>
        /// After the filters dialog closes, rebuilds both filter lists and reconciles each template
        /// with the filters that now exist, then re-syncs the combobox and the Apply state.
        /// </summary>
        private void InvokeAddFilterParameterButton_Click(object sender, RoutedEventArgs e)
        {
            NumberingUIManager.DisplayProjectFiltersDialog(Document);
            AvailableNumberingFilterNames.Clear();
            AvailableNumberingFilterIds.Clear();
            var allFilters = NumberingUIManager.GetFilterList(Document);
            foreach (var elem in allFilters)
            {
                AvailableNumberingFilterIds.Add(elem.Id);
                AvailableNumberingFilterNames.Add(elem.Name);
            }

            // The two checks run in order. A template whose filter was deleted is reset to no
            // filter with empty categories, so the second check no longer matches it. Templates
            // whose filter still exists have their categories recomputed, in case the filter was
            // edited.
            foreach (var numTemplate in NumberingTemplatesDataSource)
            {
                // Reset numberingTemplates that uses filters that no longer exist to the empty filter.
                if ((numTemplate.SelectedFilterId != ElementId.InvalidElementId) &&
                    !AvailableNumberingFilterIds.Contains(numTemplate.SelectedFilterId))
                {
                    numTemplate.SelectedFilterId = ElementId.InvalidElementId;
                    numTemplate.Categories.Clear();
                    numTemplate.IgnoredCategories.Clear();
                }

                // Re-populate the categories if the filter they used has been modified.
                if ((numTemplate.SelectedFilterId != ElementId.InvalidElementId) &&
                    (AvailableNumberingFilterIds.Contains(numTemplate.SelectedFilterId)))
                {
                    numTemplate.PopulateFilteredCategories(Document, numTemplate.SelectedFilterId);
                }
            }

            SelectFilterForCurrentTemplate();
            CheckIfChangedAndEnableApply();
        }

        /// <summary>
        /// Search predicate for the template grid. An empty search shows every row; otherwise a row
        /// is kept when its Name or Scopes contains the text, ignoring case. For example, the text
        /// "wall" keeps a template named "Wall Tags". Items that are not templates are shown only
        /// while the search is empty.
        /// </summary>
        private bool FilterNumberingTemplatesInterface(object item)
        {
            var filterString = MainDiagSearchBox.Text;
            if (item is NumberingTemplateInfo numTemplate)
            {
                // return true if there is no search term
                if (string.IsNullOrEmpty(filterString))
                {
                    return true;
                }

                return numTemplate.Name.Contains(filterString, StringComparison.OrdinalIgnoreCase) ||
                       numTemplate.Scopes.Contains(filterString, StringComparison.OrdinalIgnoreCase);
            }

            // return false by default
            if (string.IsNullOrEmpty(filterString))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Re-applies the filter predicate and selects the first visible row, so the selection
        /// moves to a row that matches the search.
        /// </summary>
        private void MainDiagSearchBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            CollectionViewSource.GetDefaultView(NumberingTemplatesDataSource).Refresh();
            MainDiagNumberingTemplates.SelectedIndex = 0;
        }

        /// <summary>
        /// Removes the selected template. If it was the last row, the new last row is selected;
        /// otherwise the same index is selected again. For example, deleting index 2 of 3 rows
        /// selects index 1. The priorities of the remaining templates are not renumbered.
        /// </summary>
        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            var index = MainDiagNumberingTemplates.SelectedIndex;
            if (index == -1)
                return;
            NumberingTemplatesDataSource.Remove((NumberingTemplateInfo)MainDiagNumberingTemplates.SelectedItem);
            if (index > MainDiagNumberingTemplates.Items.Count - 1)
            {
                MainDiagNumberingTemplates.SelectedIndex = MainDiagNumberingTemplates.Items.Count - 1;
            }
            else
            {
                MainDiagNumberingTemplates.SelectedIndex = index;
            }

            NeedsTransaction = true;
            CheckIfChangedAndEnableApply();
        }

        /// <summary>
        /// Returns one more than the highest Priority, or 0 when there are no templates. For
        /// example, priorities 0, 3 and 1 give 4. Because high starts at 0, templates that all have
        /// negative priorities give 1.
        /// </summary>
        private int ComputePriority()
        {
            if (NumberingTemplatesDataSource.Count == 0)
            {
                return 0;
            }

            var high = 0;
            foreach (var temp in NumberingTemplatesDataSource)
            {
                if (high < temp.Priority)
                {
                    high = temp.Priority;
                }
            }

            return high + 1;
        }
        
        /// <summary>
        /// Collects every current template name, including names of rows hidden by the search, for
        /// the naming dialogs.
        /// </summary>
        private List<string> GetTakenNames()
        {
            var result = new List<string>();
            foreach (var numTemplate in NumberingTemplatesDataSource)
            {
                result.Add(numTemplate.Name);
            }

            return result;
        }

        /// <summary>
        /// Asks for a name and then adds a template with no schema yet, no categories, an invalid
        /// custom output parameter, empty matching and partitioning lists, Enabled on, priority
        /// above all others, MatchGeometry off and no built-in-matching categories.
        /// </summary>
        private void NewButton_Click(object sender, RoutedEventArgs e)
        {
            var numDialog = new NamingDialog(MainWindowHandle, "", Resource1.String_NamingDialogTitleNew, true, GetTakenNames());
            var result = numDialog.ShowDialog();
            if (result != true)
                return;
            var parameter = new NumberingParameter(ElementId.InvalidElementId, NumberingParameterType.CustomParameter);
            // The argument order matches the loading constructor in FillDataFromDocument:
            // document, schema (null here), name, categories, output parameter, matching,
            // partitioning, enabled, priority, match geometry, built-in-matching categories.
            var newTemp = new NumberingTemplateInfo(
                Document,
                null,
                numDialog.NewName,
                new List<BuiltInCategory>(),
                parameter,
                Array.Empty<NumberingParameter>(),
                Array.Empty<NumberingParameter>(),
                enabled: true,
                ComputePriority(),
                false,
                new HashSet<BuiltInCategory>()
            );
            NumberingTemplatesDataSource.Add(newTemp);
            MainDiagNumberingTemplates.SelectedItem = newTemp;
            CheckIfChangedAndEnableApply();
            // The flag is set after the selection and Apply updates have run; ValidateAllTemplates
            // clears it on a later selection change.
            newTemp.NewUICreatedTemplate = true;
        }

        /// <summary>
        /// The button's CommandParameter carries the template name, which is used to find the row.
        /// The copy is made before the naming dialog opens and is simply dropped if the dialog is
        /// cancelled.
        /// </summary>
        private void CopyButton_Click(object sender, RoutedEventArgs e)
        {
            string numName = ((Button)sender).CommandParameter.ToString();
            var originalNumTemplate = NumberingTemplatesDataSource.FirstOrDefault(n => n.Name == numName);
            if (originalNumTemplate == null)
                return;
            NumberingTemplateInfo copiedNumTemplate = originalNumTemplate.MakeInterfaceCopy();
            var numDialog = new NamingDialog(MainWindowHandle, "", Resource1.String_NamingDialogTitleCopy, true, GetTakenNames());
            var result = numDialog.ShowDialog();
            if (result != true)
                return;
            copiedNumTemplate.Name = numDialog.NewName;
            // The copy is inserted directly below the original template.
            InsertTemplateAtIndex(copiedNumTemplate, NumberingTemplatesDataSource.IndexOf(originalNumTemplate) + 1);
            CheckIfChangedAndEnableApply();
        }

        /// <summary>
        /// Renames the template named by the button. The current name is passed in as the initial
        /// text, and CheckIfChangedAndEnableApply runs even when the dialog is cancelled.
        /// </summary>
        private void NavigateNamingButton_Click(object sender, RoutedEventArgs e)
        {
            string numName = ((Button)sender).CommandParameter.ToString();
            var numTemplate = NumberingTemplatesDataSource.FirstOrDefault(n => n.Name == numName);
            if (numTemplate == null)
                return;
            var numDialog = new NamingDialog(MainWindowHandle, numTemplate.Name, Resource1.String_NamingDialogTitleRename, false, GetTakenNames());
            var result = numDialog.ShowDialog();
            if (result == true)
                numTemplate.Name = numDialog.NewName;
            CheckIfChangedAndEnableApply();
        }

        /// <summary>
        /// Edits the matching rules of the template named by the button. The dialog receives the
        /// internal matching list and current matching options. On OK, the parameters,
        /// MatchGeometry and built-in-matching categories are all replaced with the dialog's
        /// values.
        /// </summary>
        private void NavigateMatchingButton_Click(object sender, RoutedEventArgs e)
        {
            string numName = ((Button)sender).CommandParameter.ToString();
            var numTemplate = NumberingTemplatesDataSource.FirstOrDefault(n => n.Name == numName);
            if (numTemplate == null)
                return;

            ParametricRuleStringDetails detailInfo = new ParametricRuleStringDetails(
                Resource1.ElementMatchingRulesTitle, 
                Resource1.String_ElementMatchingRulesDescription, 
                Resource1.String_GenericMatching);
            
            var paramDlg = new ParametricRuleDialog(MainWindowHandle,
                detailInfo, true, true,
                Document, numTemplate?._matchingParameters, numTemplate.MatchGeometry, numTemplate.UseBuiltInMatchingForCategories, numTemplate?.Categories);
            var result = paramDlg.ShowDialog();
            if (result == true)
            {
                // Only the Parameter of each selected entry is kept, cast to object to fit the
                // MatchingParameters property type.
                numTemplate.MatchingParameters = paramDlg.SelectedParameters.Select(paramInfo => paramInfo.Parameter).Cast<object>().ToList();
                numTemplate.MatchGeometry = paramDlg.MatchGeometry;
                numTemplate.UseBuiltInMatchingForCategories = paramDlg.UseBuiltInMatchingForCategories;
            }
            CheckIfChangedAndEnableApply();
        }

        /// <summary>
        /// Opens the formatting dialog with the template's categories, formatting entries and digit
        /// count. On OK, it copies back the entries, the digit count, character mode, first-number
        /// option and letter case.
        /// </summary>
        private void NavigateFormattingButton_Click(object sender, RoutedEventArgs e)
        {
            string numName = ((Button)sender).CommandParameter.ToString();
            var numTemplate = NumberingTemplatesDataSource.FirstOrDefault(n => n.Name == numName);
            if (numTemplate == null)
                return;
            var formattingDlg = new FormattingDialog(MainWindowHandle, Document, numTemplate, numTemplate.Categories,
                numTemplate.FormattingParameters, numTemplate.MinimumNumberOfDigits);
            var result = formattingDlg.ShowDialog();
            if (result == true)
            {
                numTemplate.FormattingParameters = formattingDlg.SelectedFormattingParameters.ToList();
                numTemplate.MinimumNumberOfDigits = formattingDlg.MinimumNumberOfDigits;
                numTemplate.AsCharacters = formattingDlg.AsCharacters;
                numTemplate.FirstNumberFormattingOption = formattingDlg.SelectedFirstNumberFormattingOption;

                numTemplate.UppercaseCharacters = formattingDlg.UppercaseCharacters;
            }
            CheckIfChangedAndEnableApply();

        }

        /// <summary>
        /// Shows the number sequence dialog for the template's stored schema. Nothing from the
        /// dialog is copied back here; the Apply state is rechecked afterwards.
        /// </summary>
        private void NavigateNumberSequence_Click(object sender, RoutedEventArgs e)
        {
            var index = MainDiagNumberingTemplates.SelectedIndex;
            string numName = ((Button)sender).CommandParameter.ToString();
            MainDiagNumberingTemplates.SelectedIndex = index;
            var numTemplate = NumberingTemplatesDataSource.FirstOrDefault(n => n.Name == numName);
            if (numTemplate == null)
                return;
            var dialog = new NumberSequenceDialog(MainWindowHandle, UIApplication, Document, numTemplate.GetNumberingSchema(), false);
            dialog.ShowDialog();
            CheckIfChangedAndEnableApply();
        }

        /// <summary>
        /// Edits the partitioning rules of the named template with the same rule dialog as
        /// matching, but with both flags false and MatchGeometry fixed to false. On OK, only
        /// PartitioningParameters is replaced.
        /// </summary>
        private void NavigatePartitionsButton_Click(object sender, RoutedEventArgs e)
        {
            string numName = ((Button)sender).CommandParameter.ToString();
            var numTemplate = NumberingTemplatesDataSource.FirstOrDefault(n => n.Name == numName);
            if (numTemplate == null)
                return;
            
            var detailInfo = new ParametricRuleStringDetails(
                Resource1.PartitioningRulesTitle,
                Resource1.String_PartitioningRulesDescription,
                Resource1.String_GenericPartitioning);

            var paramDlg = new ParametricRuleDialog(MainWindowHandle,
                detailInfo, false, false,
                Document, numTemplate?._partitioningParameters, false, numTemplate.UseBuiltInMatchingForCategories, numTemplate?.Categories);
            var result = paramDlg.ShowDialog();
            if (result == true)
            {
                numTemplate.PartitioningParameters =
                    paramDlg.SelectedParameters.Select(paramInfo => paramInfo.Parameter).Cast<object>().ToList();
            }

            CheckIfChangedAndEnableApply();
        }

        /// <summary>
        /// Moves the selected row one step up or down in the visible grid. It swaps the two
        /// templates in the source collection and also swaps their Priority values, so that
        /// priority follows position. It does nothing at the top or bottom edge or when nothing is
        /// selected.
        /// </summary>
        private void SwapInNumberingTemplates(bool up)
        {
            int index = MainDiagNumberingTemplates.SelectedIndex;
            if (index == -1)
                return;
            if (up && index == 0)
                return;
            if (!up && index == MainDiagNumberingTemplates.Items.Count - 1)
                return;
            // Indices come from the grid's filtered Items, so the neighbour may not be adjacent in
            // the source. For example, with source [A(0), B(1), C(2)] and B hidden, moving C up
            // swaps it with A, giving [C(0), B(1), A(2)].
            int swapIndex = NumberingTemplatesDataSource.IndexOf((NumberingTemplateInfo)MainDiagNumberingTemplates.Items[up ? index - 1 : index + 1]);
            index = NumberingTemplatesDataSource.IndexOf((NumberingTemplateInfo)MainDiagNumberingTemplates.SelectedItem);
            var currentTemplate = NumberingTemplatesDataSource[index];
            var otherTemplate = NumberingTemplatesDataSource[swapIndex];
            if (currentTemplate == null || otherTemplate == null)
                return;
            NumberingTemplatesDataSource[index] = otherTemplate;
            NumberingTemplatesDataSource[swapIndex] = currentTemplate;
            var tempPriority = NumberingTemplatesDataSource[swapIndex].Priority;
            NumberingTemplatesDataSource[swapIndex].Priority = NumberingTemplatesDataSource[index].Priority;
            NumberingTemplatesDataSource[index].Priority = tempPriority;
            // The refresh re-applies the search filter to the reordered source, and the moved
            // template is selected again so that repeated clicks keep moving it.
            CollectionViewSource.GetDefaultView(NumberingTemplatesDataSource).Refresh();
            MainDiagNumberingTemplates.SelectedItem = currentTemplate;
        }

        /// <summary>
        /// Toggling Enabled changes the row directly through binding, so only the Apply state needs
        /// rechecking.
        /// </summary>
        private void MainDiagIsEnabledCheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckIfChangedAndEnableApply();
        }

        /// <summary>
        /// Inserts the template and adds 1 to the Priority of it and of every later row. For
        /// example, priorities [0, 1, 2] with a priority-0 template inserted at index 1 become [0,
        /// 1, 2, 3].
        /// </summary>
        private void InsertTemplateAtIndex(NumberingTemplateInfo template, int index)
        {
            NumberingTemplatesDataSource.Insert(index, template);
            for (int i = index; i < NumberingTemplatesDataSource.Count; i++)
            {
                NumberingTemplatesDataSource[i].Priority = NumberingTemplatesDataSource[i].Priority + 1;
            }
            MainDiagNumberingTemplates.SelectedItem = template;
        }

        private void DownButton_Click(object sender, RoutedEventArgs e)
        {
            SwapInNumberingTemplates(false);
            CheckIfChangedAndEnableApply();
        }

        private void UpButton_Click(object sender, RoutedEventArgs e)
        {
            SwapInNumberingTemplates(true);
            CheckIfChangedAndEnableApply();
        }

        /// <summary>
        /// Builds a NumberingTemplateInfo for each stored schema setting that has a valid
        /// NumberingSchema and refills the data source sorted by Priority. It clears and refills
        /// the same collection instance, so bindings and the view filter stay attached.
        /// </summary>
        private void FillDataFromDocument(Document document)
        {
            var noDataSourceList = new List<NumberingTemplateInfo>();
            var allSchemata = NumberingSchema.GetAllAdvancedNumberingSchemaSettingsForADocument(document);

            // populating datagrid from existing settings
            foreach (var schema in allSchemata)
            {
                // Stored category ids are turned back into BuiltInCategory by casting their
                // numeric Value.
                var categories = schema.GetCategories().Select(ct => (BuiltInCategory)ct.Value).ToList();
                var matchingParms = schema.GetMatchingParameters();
                var formattingParams = schema.GetFormatting();
                var partitioningParams = schema.GetPartitioningParameters();
                var matchingCats = new HashSet<BuiltInCategory>();
                foreach (var cat in schema.GetUseBuiltInMatchingForCategories())
                    matchingCats.Add((BuiltInCategory)cat.Value);
                var numberingSchema = NumberingSchema.GetNumberingSchema(document, schema.Name);
                // A missing or invalid schema skips only that template. The other templates are
                // still loaded.
                if (numberingSchema == null || !numberingSchema.IsValidObject)
                {
                    Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("Invalid Numbering Schema received for Numbering Template",
                        "Casey Sample", "08/07/2024");
                    continue;
                }

                
                var selectedFilterName = "";
                // The filter name is read only when the stored FilterId resolves to a
                // ParameterFilterElement; otherwise it stays empty while the id is still passed to
                // the template.
                if (document.GetElement(schema.FilterId) is ParameterFilterElement paramFilter)
                {
                    selectedFilterName = paramFilter.Name;
                }
                

                var numberingTemplate = new NumberingTemplateInfo(document, numberingSchema, schema.Name,
                    categories, schema.GetNumberingOutputParameter(), matchingParms, partitioningParams,
                    schema.Enabled, schema.Priority, schema.MatchGeometry, matchingCats, selectedFilterName, schema.FilterId, formattingParams);
                noDataSourceList.Add(numberingTemplate);
            }

            NumberingTemplatesDataSource.Clear();
            // OrderBy is stable, so templates with equal Priority keep the order in which they
            // were read.
            noDataSourceList.OrderBy(e => e.Priority).ToList().ForEach(NumberingTemplatesDataSource.Add);
        }

        /// <summary>
        /// Converts every row into an AdvancedNumberingSchemaSettings, checks the full set for
        /// circular dependencies, and writes it to the document. Returns true only when the write
        /// completes; on false, OK and Apply leave the dialog open.
        /// </summary>
        private bool ApplySettings()
        {
            var numberingSchemaSettings = new List<AdvancedNumberingSchemaSettings>();
            // applying settings to Document
            foreach (var numTemplates in NumberingTemplatesDataSource)
            {
                var schemaSettings = new AdvancedNumberingSchemaSettings();
                var numberingSchema = numTemplates.GetNumberingSchema();
                if (numberingSchema != null)
                {
                    // Templates that already have a stored schema record its current name as
                    // OldName next to the possibly new Name. New templates leave OldName unset.
                    schemaSettings.OldName = numberingSchema.Name;
                }

                schemaSettings.Enabled = numTemplates.Enabled;
                schemaSettings.Name = numTemplates.Name;
                schemaSettings.Priority = numTemplates.Priority;

                // Support filtering: a user can either select from the option from the filter selection or from the categories selection.
                if (numTemplates.SelectedFilterId != ElementId.InvalidElementId)
                {
                    schemaSettings.SetScopeFilter(numTemplates.SelectedFilterId, Document);
                }
                else
                {
                    schemaSettings.SetCategories(numTemplates.Categories.Select(ct => new ElementId(ct)).ToHashSet());    
                }
                
                schemaSettings.SetMatchingParameters(numTemplates._matchingParameters.ToHashSet());
                schemaSettings.SetPartitioningParameters(numTemplates._partitioningParameters.ToHashSet());
                schemaSettings.MatchGeometry = numTemplates.MatchGeometry;
                schemaSettings.SetNumberingOutputParameter(numTemplates.NumberingOutputParameter as NumberingParameter);
                schemaSettings.SetUseBuiltInMatchingForCategories(numTemplates.UseBuiltInMatchingForCategories
                    .Select(x => x.ToElementId()).ToHashSet());
                var format = new NumberingFormatSettings();

                format.MinimumNumberOfDigits = numTemplates.MinimumNumberOfDigits;
                format.AsCharacters = numTemplates.AsCharacters;
                // The template's format option is cast straight to the API enum, so both must use
                // the same numeric values.
                format.FirstNumberFormattingOption = (FirstNumberFormattingOptions)numTemplates.FirstNumberFormattingOption;
                format.UppercaseCharacters = numTemplates.UppercaseCharacters;
                // Each formatting entry becomes one NumberingFormattedParameter with its
                // parameter, prefix, sample value, suffix and separator, in list order.
                var parameters = numTemplates.FormattingParameters.Select(f =>
                {
                    var param = new NumberingFormattedParameter();
                    param.SetParameter(f.Parameter.Parameter);
                    param.Prefix = f.ParameterPrefix;
                    param.SampleValue = f.SampleValue;
                    param.Suffix = f.ParameterSuffix;
                    param.Separator = f.Separator;
                    return param;
                }).ToList();
                format.SetParameters(parameters);
                schemaSettings.SetFormatting(format);

                numberingSchemaSettings.Add(schemaSettings);
            }

            // check for circular dependencies
            if (!NumberingSchema.ValidateCircularDependency(Document, numberingSchemaSettings))
            {
                TaskDialog.Show("Revit", Resource1.String_CircularDependencyErrorMessage);
                return false;
            }

            try
            {
                // The write runs through Utilities.ExecuteWithEnforcedAwaitMode. A Revit
                // ApplicationException shows its message to the user; any other exception returns
                // false with no message.
                Utilities.ExecuteWithEnforcedAwaitMode(()=> NumberingSchema.SetAllAdvancedNumberingSchemaSettingsForADocument(Document, numberingSchemaSettings));
                NeedsTransaction = true;
                return true;
            }
            catch (Autodesk.Revit.Exceptions.ApplicationException e)
            {
                TaskDialog.Show("Revit", e.Message);
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Sets the Apply button by comparing the live rows with the _previousState snapshot.
        /// NeedsTransaction is only set to true here, so an edit that is later undone by hand still
        /// leaves it true.
        /// </summary>
        private void CheckIfChangedAndEnableApply()
        {
            var selectedNumTemp =
                MainDiagNumberingTemplates.SelectedItem as NumberingTemplateInfo;

            // new template added
            if (_previousState.Count != NumberingTemplatesDataSource.Count)
            {
                MainDiagApplyButton.IsEnabled = true;
                NeedsTransaction = true;
                return;
            }
            // Rows are paired by position, so reordering counts as a change wherever a position
            // now holds a template that does not compare equal to the snapshot entry.
            var templateZip = _previousState.Zip(NumberingTemplatesDataSource,
                (x, y) => new { oldTemplate = x, newTemplate = y });
            var changed = false;
            foreach (var tmp in templateZip)
            {
                if (!tmp.oldTemplate.CompareEqual(tmp.newTemplate))
                {
                    MainDiagApplyButton.IsEnabled = true;
                    NeedsTransaction = true;
                    if (tmp.newTemplate != null)
                    {
                        changed = true;
                        // Every changed template recalculates its affected elements and status
                        // with Apply enabled, not only the selected one.
                        tmp.newTemplate.CalculateAffectedElementsAndTemplateStatus(MainDiagApplyButton.IsEnabled);
                    }
                }
            }

            if (changed)
                return;
            
            // With no differences, Apply is disabled and only the selected template's status is
            // recalculated.
            MainDiagApplyButton.IsEnabled = false;
            if (selectedNumTemp != null)
            {
                selectedNumTemp.CalculateAffectedElementsAndTemplateStatus(MainDiagApplyButton.IsEnabled);
            }
        }

        /// <summary>
        /// This occurs when the OK button is clicked. It checks the data from the
        /// modified data source and applies the changes to the Document.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">Not used.</param>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // The window closes with DialogResult true only after a successful write; a failed
            // write keeps it open with the edits intact.
            if (ApplySettings() == false)
                return;
            Window.GetWindow(this).DialogResult = true;
            Window.GetWindow(this).Close();
        }

        /// <summary>
        /// Escape goes through the same path as the Cancel button.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            if (e.Key == Key.Escape)
                CancelButton_Click(this, new RoutedEventArgs());
        }

        /// <summary>
        /// This occurs when the Cancel button is clicked. It cancels any changes done to the 
        /// datagrid
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">Not used.</param>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Closes with DialogResult false. Anything already written by Apply stays in the
            // document, and only unapplied edits are discarded.
            Window.GetWindow(this).DialogResult = false;
            Window.GetWindow(this).Close();
        }

        /// <summary>
        /// After a successful write, reloads the rows from the document and rebuilds the snapshot,
        /// so later comparisons use what is now stored. The rows are new objects, so the caller
        /// restores the selection by index.
        /// </summary>
        private bool ApplyAndRefreshTemplatesData()
        {
            if (ApplySettings() == false)
                return false;
            FillDataFromDocument(Document);
            _previousState.Clear();
            foreach (var x in NumberingTemplatesDataSource)
            {
                _previousState.Add(x.MakeInterfaceCopy());
            }

            return true;
        }

        /// <summary>
        /// This occurs when the Apply button is clicked. It checks the data from the
        /// modified data source and applies the changes to the Document.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">Not used.</param>
        private void ApplyButon_Click(object sender, RoutedEventArgs e)
        {
            // The button's CommandParameter must hold an int row index. It is read before the
            // reload replaces every row, and then used to select the same position again.
            var index = (int)((Button)sender).CommandParameter;

            if (ApplyAndRefreshTemplatesData() == false)
                return;
            MainDiagNumberingTemplates.SelectedIndex = index;
            MainDiagApplyButton.IsEnabled = false;
            // regenerate the document so new parameters are properly displayed.
            var uiDoc = UIApplication.ActiveUIDocument;
            // Regenerates the active document under the enforced await mode; when there is no
            // active UI document, nothing happens.
            Utilities.ExecuteWithEnforcedAwaitMode(() => uiDoc?.Document.Regenerate());

            // Force all views to synch up their views, since when changing the number sequence elemnt id,
            // the views need to update the lonely numbering datatype (otherwise, there needs to be a manual refresh)
            uiDoc?.UpdateAllOpenViews();
        }

        /// <summary>
        /// CallerMemberName fills the name when none is passed; the setters above pass their
        /// property name explicitly.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Opens contextual help by context id and returns true to mark the request as handled.
        /// </summary>
        protected override bool OnContextHelp()
        {
            var help = new ContextualHelp(ContextualHelpType.ContextId, "HNumberingUI_NumberingOptions_Dialog");
            help.Launch();
            return true;
        }

        /// <summary>
        /// Builds a warning tooltip for the filter icon from the selected template's category
        /// counts. No categories and no ignored categories gives the empty-scope warning. Ignored
        /// and valid categories together give the invalid-categories warning. Only ignored
        /// categories gives the only-invalid warning. Valid categories with none ignored give no
        /// tooltip.
        /// </summary>
        public void WeaveIcon_FilterToolTipOpening(object sender, MouseEventArgs e)
        {
            var wvIcon = sender as FrameworkElement;
            if (wvIcon == null) return;
            // Any earlier tooltip is removed first, so a template whose scope is now fine shows
            // nothing instead of a stale warning.
            ToolTipService.SetToolTip(wvIcon, null);
            var selectedNumTemp = MainDiagNumberingTemplates.SelectedItem as NumberingTemplateInfo;
            if (selectedNumTemp == null) return;
            var text = "";
            var ignoredCount = selectedNumTemp.IgnoredCategories.Count;
            var categoryCount = selectedNumTemp.Categories.Count;

            if (ignoredCount == 0 && categoryCount==0)
            {
                text = Resource1.String_NumberingDialogFilterWarrningTooltip; 
            }

            if (ignoredCount > 0 && categoryCount > 0)
            {
                text = Resource1.String_NumberingDialogFilterWarrningInvalidCategoriesTooltip;
            }
            
            if (ignoredCount > 0 && categoryCount == 0)
            {
                text = Resource1.String_NumberingDialogFilterWarrningOnlyInvalidCategoriesTooltip;
            }

            if (text.Length == 0)
            {
                return;
            }
            
            var t = new System.Windows.Controls.ToolTip() { Content = text, Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom };
            ToolTipProperties.SetVariant(t, ToolTipProperties.ToolTipVariant.Warning);
            ToolTipService.SetToolTip(wvIcon, t);
        }

        /// <summary>
        /// Warning tooltip for a row's icon, using that row's DataContext instead of the grid
        /// selection. The output-parameter warning is reached only when the row has valid
        /// categories and none ignored, and its output parameter id is InvalidElementId. For
        /// example, this happens for a new template after a filter has been chosen but no parameter
        /// yet.
        /// </summary>
        public void WeaveIcon_TemplateToolTipOpening(object sender, MouseEventArgs e)
        {
            var wvIcon = sender as FrameworkElement;
            if (wvIcon == null) return;
            ToolTipService.SetToolTip(wvIcon, null);
            var selectedNumTemp = wvIcon.DataContext as NumberingTemplateInfo;
            if (selectedNumTemp == null) return;
            var numberingOutputParameter = selectedNumTemp.NumberingOutputParameter as NumberingParameter;
            var text = "";
            var ignoredCount = selectedNumTemp.IgnoredCategories.Count;
            var categoryCount = selectedNumTemp.Categories.Count;

            if (ignoredCount == 0 && categoryCount == 0)
            {
                // The two empty-scope cases add the template-level text before the filter text.
                // Invalid categories alongside valid ones show only the filter text.
                text = Resource1.String_NumberingDialogTemplateWarrningTooltip + " " + Resource1.String_NumberingDialogFilterWarrningTooltip; 
            }
            else
            {
                if (ignoredCount > 0 && categoryCount > 0)
                {
                    text = Resource1.String_NumberingDialogFilterWarrningInvalidCategoriesTooltip;
                }
                
                else if (ignoredCount > 0 && categoryCount == 0)
                {
                    text = Resource1.String_NumberingDialogTemplateWarrningTooltip + " " +
                           Resource1.String_NumberingDialogFilterWarrningOnlyInvalidCategoriesTooltip;
                }
                else if (numberingOutputParameter != null && numberingOutputParameter.ParameterId == ElementId.InvalidElementId)
                {
                    text = Resource1.String_NumberingDialogOutputParamWarrningTooltip;
                }
            }

            if (text.Length == 0)
            {
                return;
            }

            var t = new System.Windows.Controls.ToolTip() { Content = text, Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom };
            ToolTipProperties.SetVariant(t, ToolTipProperties.ToolTipVariant.Warning);
            ToolTipService.SetToolTip(wvIcon, t);
        }
    }
}
