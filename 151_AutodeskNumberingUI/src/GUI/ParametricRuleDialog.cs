using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.UI.Windows;
using Autodesk.Weave.Wpf.Controls;
using NumberingUI.Properties;

namespace Autodesk.NumberingUI.GUI
{
  /// <summary>
  /// Interaction logic for ParametricRuleDialog.xaml
  /// </summary>

  public partial class ParametricRuleDialog : ChildWindow, INotifyPropertyChanged, IComponentConnector
  {
    readonly nint MainWindowHandle;
    readonly Document Document;
    /// <summary>
    /// This property indicates if same/similar elements should be matched by geometry in addition to the parameter rule.
    /// </summary>
    public bool MatchGeometry
    {
      get => _matchGeometry;
      set {
        // Raises PropertyChanged only on a real change, unlike the other switches, which raise on
        // every set.
        if (_matchGeometry != value) {
          _matchGeometry = value;
          OnPropertyChanged();
        }
      }
    }
    bool _matchGeometry;

    /// <summary>
    /// This property indicates if the parameter rule is really a parameter rule and not just entire parameter based partitioning.
    /// A parameter rule checks for minimal parameter list match, entire parameter based partition checks for exact match.
    ///  
    /// Parameter rule will affect temporary string suggestions while Partition does not.
    /// </summary>
    public bool ParametricRule
    {
      get => _parametricRule;
      set {
        _parametricRule = value;
        OnPropertyChanged();
        // Re-reads the OK button's IsEnabled binding, when one exists, so it follows the rule
        // switch. The call skips a null button or a missing binding.
        RefreshButtonBindings();
      }
    }
    bool _parametricRule;

    /// <summary>
    ///  Revit has a builtin logic to match future elements into existing groups. It works with Fabric Sheets, Rebars, 
    ///  Assemblies, Couplers, Pipework, and Ductwork. This logic is rather limited to very simple comparisons. 
    ///  If you turn this logic off then we use a combination of ParameterRule and all Geometry checks to determine if two are equal.
    ///  This allows a more detailed configuration of Element matching.
    /// </summary>
    public bool FabricSheetBuiltInMatching
    {
      get => _fabricSheetBuiltInMatching;
      set {
        _fabricSheetBuiltInMatching = value;
        OnPropertyChanged();
      }
    }
    bool _fabricSheetBuiltInMatching;

    /// <summary>
    ///  Revit has a builtin logic to match future elements into existing groups. It works with Fabric Sheets, Rebars, 
    ///  Assemblies, Couplers, Pipework, and Ductwork. This logic is rather limited to very simple comparisons. 
    ///  If you turn this logic off then we use a combination of ParameterRule and all Geometry checks to determine if two are equal.
    ///  This allows a more detailed configuration of Element matching.
    /// </summary>
    public bool AssemblyBuiltInMatching
    {
      get => _assemblyBuiltInMatching;
      set {
        _assemblyBuiltInMatching = value;
        OnPropertyChanged();
      }
    }
    bool _assemblyBuiltInMatching;

    /// <summary>
    ///  Revit has a builtin logic to match future elements into existing groups. It works with Fabric Sheets, Rebars, 
    ///  Assemblies, Couplers, Pipework, and Ductwork. This logic is rather limited to very simple comparisons. 
    ///  If you turn this logic off then we use a combination of ParameterRule and all Geometry checks to determine if two are equal.
    ///  This allows a more detailed configuration of Element matching.
    /// </summary>
    public bool CouplerBuiltInMatching
    {
      get => _couplerSheetBuiltInMatching;
      set {
        _couplerSheetBuiltInMatching = value;
        OnPropertyChanged();
      }
    }
    bool _couplerSheetBuiltInMatching;

    /// <summary>
    ///  Revit has a builtin logic to match future elements into existing groups. It works with Fabric Sheets, Rebars, 
    ///  Assemblies, Couplers, Pipework, and Ductwork. This logic is rather limited to very simple comparisons. 
    ///  If you turn this logic off then we use a combination of ParameterRule and all Geometry checks to determine if two are equal.
    ///  This allows a more detailed configuration of Element matching.
    /// </summary>
    public bool RebarBuiltInMatching
    {
      get => _rebarSheetBuiltInMatching;
      set {
        _rebarSheetBuiltInMatching = value;
        OnPropertyChanged();
      }
    }
    bool _rebarSheetBuiltInMatching;

    /// <summary>
    ///  Revit has a builtin logic to match future elements into existing groups. It works with Fabric Sheets, Rebars, 
    ///  Assemblies, Couplers, Pipework, and Ductwork. This logic is rather limited to very simple comparisons. 
    ///  If you turn this logic off then we use a combination of ParameterRule and all Geometry checks to determine if two are equal.
    ///  This allows a more detailed configuration of Element matching.
    /// </summary>
    public bool PipeworkBuiltInMatching
    {
      get => _pipeworkBuiltInMatching;
      set {
        _pipeworkBuiltInMatching = value;
        OnPropertyChanged();
      }
    }
    bool _pipeworkBuiltInMatching;

    /// <summary>
    ///  Revit has a builtin logic to match future elements into existing groups. It works with Fabric Sheets, Rebars, 
    ///  Assemblies, Couplers, Pipework, and Ductwork. This logic is rather limited to very simple comparisons. 
    ///  If you turn this logic off then we use a combination of ParameterRule and all Geometry checks to determine if two are equal.
    ///  This allows a more detailed configuration of Element matching.
    /// </summary>
    public bool DuctworkBuiltInMatching
    {
      get => _ductworkBuiltInMatching;
      set {
        _ductworkBuiltInMatching = value;
        OnPropertyChanged();
      }
    }
    bool _ductworkBuiltInMatching;

    public bool AvailableParameterSourcesEnabled { get; private set; }
    public ObservableCollection<ParametersSource> AvailableParameterSources { get; private set; } = new ObservableCollection<ParametersSource>();
    public ObservableCollection<ParameterInfo> AvailableParameters { get; private set; } = new ObservableCollection<ParameterInfo>();
    public ObservableCollection<ParameterInfo> SelectedParameters { get; private set; } = new ObservableCollection<ParameterInfo>();

    /// <summary>
    /// Replaced on OK by the checked categories. The caller reads it after a true dialog result.
    /// </summary>
    public HashSet<BuiltInCategory> UseBuiltInMatchingForCategories { get; set; } = new HashSet<BuiltInCategory>();
    public ParametricRuleStringDetails StringDetails { get; private set; }

    public string AvailableParamsCount {
      get => _availableParamsCount;
      set { _availableParamsCount = value; OnPropertyChanged(); }
    }
    string _availableParamsCount;

    /// <summary>
    /// Fixed at construction. It shows or hides the move up and down buttons.
    /// </summary>
    public Visibility EnableParametersManualOrdering { get; private set; } = Visibility.Collapsed;
    /// <summary>
    /// Chooses whether built-in checkboxes are prepared and which help topic opens.
    /// </summary>
    bool _matchingDialog;

    //This constructor is used mainly by XAML
    public ParametricRuleDialog()
    {
      InitializeComponent();
    }

    // Method called from external command
    internal ParametricRuleDialog(nint mainWindowHandle, ParametricRuleStringDetails stringDetails, bool enableParameterOrdering, bool matchingDialog, Document document, IEnumerable<NumberingParameter> parameters, bool matchByGeometry, ISet<BuiltInCategory> useBuiltInMatchingForCategories, IList<BuiltInCategory> categoryIds)
    {
      // The collections are replaced here, before InitializeComponent and before the views below
      // are taken, so the bindings and the filter and sort attach to these final instances.
      // Default views belong to one collection instance.
      Document = document;
      FillDataFromDocument(document, parameters, matchByGeometry, useBuiltInMatchingForCategories, categoryIds);
      MainWindowHandle = mainWindowHandle;
      StringDetails = stringDetails;
      EnableParametersManualOrdering = enableParameterOrdering ? Visibility.Visible : Visibility.Collapsed;

      // use SetParent in constructor to make tabs work correctly.
      SetParent(mainWindowHandle);

      InitializeComponent();
      // The built-in checkboxes start collapsed and false. Outside the matching dialog they stay
      // false, so OK returns an empty built-in set whatever was passed in.
      _matchingDialog = matchingDialog;
      if (matchingDialog) {
        CalculateVisibilityForRegularGeometryMatching(categoryIds);
        FillValueForBuiltInCheckBoxes(categoryIds, useBuiltInMatchingForCategories);
      }
      DataContext = this;
      availableParameterList.DataContext = this;
      selectedParameterList.DataContext = this;
      availableParametersComboBox.DataContext = this;

      // The list box uses this default view, so its order is by name and its indices count only
      // filtered items, not positions in AvailableParameters.
      var availableParametersView = (CollectionView)CollectionViewSource.GetDefaultView(AvailableParameters);
      availableParametersView.Filter = FilterAvailableParametersInterface;
      availableParametersView.SortDescriptions.Add(new System.ComponentModel.SortDescription(nameof(ParameterInfo.Name), System.ComponentModel.ListSortDirection.Ascending));

      // With manual ordering on, the selected view must stay unsorted, or a sort would override
      // the Move calls in the move buttons.
      if (!enableParameterOrdering) {
        var selectedParametersView = (CollectionView)CollectionViewSource.GetDefaultView(SelectedParameters);
        selectedParametersView.SortDescriptions.Add(new System.ComponentModel.SortDescription(nameof(ParameterInfo.Name), System.ComponentModel.ListSortDirection.Ascending));
      }

      // Selecting a source raises SelectionChanged, which re-runs the filter for that source.
      availableParametersComboBox.SelectedIndex = 0;
      // Set once here, with change notification. The source picker is enabled only when there
      // is more than one source.
      AvailableParameterSourcesEnabled = AvailableParameterSources.Count > 1;
      OnPropertyChanged(nameof(AvailableParameterSourcesEnabled));
      UpdateAvailableParamsCount();

      //set focus and selected index
      if (SelectedParameters.Count != 0) {
        ParametricRule = true;
        searchTextBox.Focus();
        selectedParameterList.SelectedIndex = 0;
      }
      availableParameterList.SelectedIndex = 0;
    }


    void FillValueForBuiltInCheckBoxes(IList<BuiltInCategory> categories, ISet<BuiltInCategory> useBuiltInMatchingForCategories)
    {
      // Each checkbox appears only when its category is being numbered. It starts from whether the
      // incoming set contains that category.
      if (categories.Contains(BuiltInCategory.OST_FabricationPipework)) {
        PipeworkBuiltInMatchingCheckbox.Visibility = Visibility.Visible;
        PipeworkBuiltInMatching = useBuiltInMatchingForCategories.Contains(BuiltInCategory.OST_FabricationPipework);
      }
      if (categories.Contains(BuiltInCategory.OST_FabricationDuctwork)) {
        DuctworkBuiltInMatchingCheckbox.Visibility = Visibility.Visible;
        DuctworkBuiltInMatching = useBuiltInMatchingForCategories.Contains(BuiltInCategory.OST_FabricationDuctwork);
      }
      if (categories.Contains(BuiltInCategory.OST_Rebar)) {
        RebarBuitInMatchingGrid.Visibility = Visibility.Visible;
        RebarBuiltInMatching = useBuiltInMatchingForCategories.Contains(BuiltInCategory.OST_Rebar);
      }
      if (categories.Contains(BuiltInCategory.OST_Coupler)) {
        CouplerBuiltInMatchingCheckbox.Visibility = Visibility.Visible;
        CouplerBuiltInMatching = useBuiltInMatchingForCategories.Contains(BuiltInCategory.OST_Coupler);
      }
      if (categories.Contains(BuiltInCategory.OST_FabricReinforcement)) {
        FabricSheetBuiltInMatchingCheckbox.Visibility = Visibility.Visible;
        FabricSheetBuiltInMatching = useBuiltInMatchingForCategories.Contains(BuiltInCategory.OST_FabricReinforcement);
      }
      if (categories.Contains(BuiltInCategory.OST_Assemblies)) {
        AssemblyBuiltInMatchingCheckbox.Visibility = Visibility.Visible;
        AssemblyBuiltInMatching = useBuiltInMatchingForCategories.Contains(BuiltInCategory.OST_Assemblies);
      }
    }

    void CalculateVisibilityForRegularGeometryMatching(IList<BuiltInCategory> categoryIds)
    {
      var categoriesWithoutGeomMatch = new List<BuiltInCategory>((BuiltInCategory[])[BuiltInCategory.OST_Rebar, BuiltInCategory.OST_Coupler, BuiltInCategory.OST_FabricReinforcement, (BuiltInCategory)(-2001327),
                BuiltInCategory.OST_StructConnections, BuiltInCategory.OST_Rooms, BuiltInCategory.OST_DetailComponents, BuiltInCategory.OST_HVAC_Zones, (BuiltInCategory)(-2000833), (BuiltInCategory)(-2008185), BuiltInCategory.OST_FabricAreas,
                BuiltInCategory.OST_PathRein, BuiltInCategory.OST_AreaRein, (BuiltInCategory)(-2005203), (BuiltInCategory)(-2005202), (BuiltInCategory)(-2005201), (BuiltInCategory)(-2009662), (BuiltInCategory)(-2009657), (BuiltInCategory)(-2009046), BuiltInCategory.OST_Areas, BuiltInCategory.OST_MEPSpaces,
                BuiltInCategory.OST_FabricationPipework, BuiltInCategory.OST_FabricationDuctwork, BuiltInCategory.OST_Assemblies]);

      // One category from the list is enough to hide geometry matching. An empty category list
      // leaves it visible.
      foreach (var id in categoryIds) {
        if (categoriesWithoutGeomMatch.Contains(id)) {
          MachGeometryCheckbox.Visibility = Visibility.Collapsed;
          return;
        }
      }
      MachGeometryCheckbox.Visibility = Visibility.Visible;
    }

    void RefreshButtonBindings()
    {
      OkButton?.GetBindingExpression(IsEnabledProperty)?.UpdateTarget();
    }

    /// <summary>
    /// An item passes when the chosen source accepts it and its name contains the search text,
    /// ignoring case. No chosen source means no source restriction. Items that are not
    /// ParameterInfo pass only while the search is empty.
    /// </summary>
    bool FilterAvailableParametersInterface(object item)
    {
      var filterText = searchTextBox.Text;
      if (item is ParameterInfo pi) {
        var paramsSource = availableParametersComboBox.SelectedItem as ParametersSource;
        if (paramsSource != null && !paramsSource.AvailableParameter(pi))
          return false;
        CheckNotType(pi);

        if (string.IsNullOrEmpty(filterText))
          return true;
        if (pi.Name.Contains(filterText, StringComparison.OrdinalIgnoreCase))
          return true;
      }
      else if (string.IsNullOrEmpty(filterText))
        return true;
      return false;
    }

    private bool CheckNotType(ParameterInfo parameterInfo)
    {
      var parameterId = parameterInfo.Parameter.ParameterId;
      var parameter =  Document.GetElement(parameterId);
      var paramTmp = parameter as ParameterElement;

      return true;
    }

    /// <summary>
    /// Counts only items that pass the view's filter, so the number reflects the search and the
    /// source. It returns 0 when there is no CollectionView.
    /// </summary>
    int GetFilteredAvailableParametersCount()
    {
      var view = CollectionViewSource.GetDefaultView(AvailableParameters) as CollectionView;
      if (view == null)
        return 0;

      return view.Cast<object>().Count();
    }

    void UpdateAvailableParamsCount()
    {
      var count = GetFilteredAvailableParametersCount();
      // For example, the label followed by " 12" when twelve parameters pass the filter.
      AvailableParamsCount = $"{Resource1.String_GenericAvailableParamsListBox} {count}";
    }

    //only available parameter list is filtered by search text
    void SearchTextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
      CollectionViewSource.GetDefaultView(AvailableParameters).Refresh();
      UpdateAvailableParamsCount();
    }

    void availableParametersComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      CollectionViewSource.GetDefaultView(AvailableParameters).Refresh();
      UpdateAvailableParamsCount();
    }

    void FillDataFromDocument(Document document, IEnumerable<NumberingParameter> parameters, bool matchByGeometry, ISet<BuiltInCategory> useBuiltInMatchingForCategories, IEnumerable<BuiltInCategory> categoryIds)
    {
      var availableParameters = ParameterInfo.GetAllFromCategories(document, categoryIds, ElementId.InvalidElementId, true);
      IEnumerable<ParameterInfo> selectedParamsInfos = [];
      var unSlectedParamsInfos = new List<ParameterInfo>();

      if (parameters != null) {
        // Only parameters that are also found among the categories' parameters become selected.
        // Unmatched input parameters are dropped. The selected list keeps the order of the
        // available list, not the input order.
        selectedParamsInfos = availableParameters.Where(param => parameters.Contains(param.Parameter, (IEqualityComparer<NumberingParameter>?)new NumberingParameterEqualityComparer())).ToList();
        unSlectedParamsInfos = availableParameters.Where(param => !parameters.Contains(param.Parameter, (IEqualityComparer<NumberingParameter>?)new NumberingParameterEqualityComparer())).ToList();
      }
      else {
        unSlectedParamsInfos = [.. availableParameters];
      }
      // Sources are built from the unselected parameters only.
      AvailableParameterSources = new ObservableCollection<ParametersSource>(ParametersSource.GetParametersSourcesFromCategories(document, categoryIds, unSlectedParamsInfos));
      AvailableParameters = new ObservableCollection<ParameterInfo>(unSlectedParamsInfos);
      SelectedParameters = new ObservableCollection<ParameterInfo>(selectedParamsInfos);
      MatchGeometry = matchByGeometry;
      // Copied into a new set, so later replacement does not touch the caller's set.
      UseBuiltInMatchingForCategories = [.. useBuiltInMatchingForCategories];
      UpdateAvailableParamsCount();
      // When this runs from the constructor, OkButton does not exist yet, so the null-conditional
      // call does nothing.
      RefreshButtonBindings();
    }

    void IncludeSelButton_Click(object sender, RoutedEventArgs e)
    {
      //move param from available to selected
      var selectedIndex = availableParameterList.SelectedIndex;
      if (availableParameterList.SelectedItem is ParameterInfo paramInfo) {
        AvailableParameters.Remove(paramInfo);

        //filter has changed after removal, if we are deleting last item of collection, we need to update selected index
        if (selectedIndex == GetFilteredAvailableParametersCount())
          selectedIndex = GetFilteredAvailableParametersCount() - 1;
        availableParameterList.SelectedIndex = selectedIndex;

        SelectedParameters.Add(paramInfo);
        SelectedParameters.Order();
        selectedParameterList.SelectedItem = paramInfo;

        UpdateAvailableParamsCount();
        RefreshButtonBindings();
      }
    }

    void availableParameterList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      //Invoke default action associated with selected Button
      if (IncludeSelButton.IsEnabled) {
        // Invoking through the automation peer runs the same Click handler as a real click would.
        // It is reached only while the button is enabled.
        var peer = new ButtonAutomationPeer(IncludeSelButton);
        var invokeProv = peer.GetPattern(PatternInterface.Invoke) as System.Windows.Automation.Provider.IInvokeProvider;
        invokeProv.Invoke();
      }
    }

    void ExcludeSelButton_Click(object sender, RoutedEventArgs e)
    {
      //move param from selected to available
      var selectedIndex = selectedParameterList.SelectedIndex;
      if (selectedParameterList.SelectedItem is ParameterInfo paramInfo) {
        SelectedParameters.Remove(paramInfo);

        // Example: three selected with index 2 removed gives a count of 2, so index 1 is selected.
        // Emptying the list gives -1.
        if (selectedIndex == SelectedParameters.Count)
          selectedIndex = SelectedParameters.Count - 1;
        selectedParameterList.SelectedIndex = selectedIndex;

        // The default view places the returned parameter by name and applies the current filter to
        // it.
        AvailableParameters.Add(paramInfo);

        //when searchbox is not empty, changing filter can change selected index in these lines
        availableParameterList.SelectedItem = paramInfo;
        UpdateAvailableParamsCount();
        RefreshButtonBindings();
      }
    }

    void MoveUpButton_Click(object sender, RoutedEventArgs e)
    {
      if (selectedParameterList.SelectedItem is ParameterInfo paramInfo) {
        var index = SelectedParameters.IndexOf(paramInfo);
        // Already first: nothing to move. Reordering shows only while the selected view is
        // unsorted.
        if (index > 0)
          SelectedParameters.Move(index, index - 1);
      }
    }

    void MoveDownButton_Click(object sender, RoutedEventArgs e)
    {
      if (selectedParameterList.SelectedItem is ParameterInfo paramInfo) {
        var index = SelectedParameters.IndexOf(paramInfo);
        // Already last: nothing to move.
        if (index < SelectedParameters.Count - 1)
          SelectedParameters.Move(index, index + 1);
      }
    }

    void OkButton_Click(object sender, RoutedEventArgs e)
    {
      // With the rule switched off, the caller receives no parameters, even if some were chosen
      // earlier.
      if (!ParametricRule)
        SelectedParameters.Clear();

      UpdateBuiltInMatches();

      GetWindow(this).DialogResult = true;
      GetWindow(this).Close();
    }

    void UpdateBuiltInMatches()
    {
      var newSet = new HashSet<BuiltInCategory>();
      if (PipeworkBuiltInMatching)
        newSet.Add(BuiltInCategory.OST_FabricationPipework);
      if (DuctworkBuiltInMatching)
        newSet.Add(BuiltInCategory.OST_FabricationDuctwork);
      if (RebarBuiltInMatching)
        newSet.Add(BuiltInCategory.OST_Rebar);
      if (CouplerBuiltInMatching)
        newSet.Add(BuiltInCategory.OST_Coupler);
      if (FabricSheetBuiltInMatching)
        newSet.Add(BuiltInCategory.OST_FabricReinforcement);
      if (AssemblyBuiltInMatching)
        newSet.Add(BuiltInCategory.OST_Assemblies);

      // The set is rebuilt from scratch. A category whose checkbox was hidden, or was left
      // unchecked, is dropped even if it was in the incoming set.
      UseBuiltInMatchingForCategories = newSet;
    }

    void CancelButton_Click(object sender, RoutedEventArgs e)
    {
      GetWindow(this).DialogResult = false;
      GetWindow(this).Close();
    }

    protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = null) =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

    public event PropertyChangedEventHandler PropertyChanged;

    protected override bool OnContextHelp()
    {
      // The help topic follows the dialog mode: element matching or partitioning.
      var ch = new ContextualHelp(ContextualHelpType.ChmFile, _matchingDialog ? "HNumberingUI_ElementMatching_Dialog" : "HNumberingUI_Partitioning_Dialog");
      ch.Launch();
      return true;
    }
  }
}
