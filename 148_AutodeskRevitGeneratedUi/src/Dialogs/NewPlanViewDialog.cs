/*
 * Builds a dialog for creating plan views from a NewPlanViewDialogOptions object. The
 * parameterless constructor lays out the controls, and the options constructor validates the
 * options and then fills the plan type, level, checkbox and scale controls from them. Most user
 * changes are written back into the options as they happen. Changing the plan type, toggling the
 * checkbox or a successful Edit Type asks the options to refresh their levels and rebuilds the
 * level list. OK copies the chosen level ids and scale into the options and closes with
 * DialogResult.Ok.
 */
namespace Autodesk.Revit.GeneratedUi.Dialogs;

internal class NewPlanViewDialog : Framework.DialogModel.Dialog
{
    private const int DefaultDialogWidth = 452;
    private const int DefaultDialogHeight = 330;
    private readonly ChoiceInput _planTypeChoiceInput;
    private readonly SimpleCommand _areaPlanTypeEditButton;
    private readonly MultipleChoiceInput _levelChoiceInput;
    private readonly BooleanInput _notDuplicateInput;
    private readonly ChoiceInput _viewScaleChoiceInput;
    private readonly SimpleCommand _okButton;
    /// <summary>
    /// Assigned only by the options constructor; the Initialize and Setup methods read it, so they
    /// run only from there.
    /// </summary>
    private DB.DialogOptions.NewPlanViewDialogOptions _options;

    /// <summary>
    /// The chained this() call creates every control before the Initialize steps run. Validation
    /// comes first because SetupPlanType indexes the view type list with SelectedViewTypeIndex.
    /// </summary>
    public NewPlanViewDialog(DB.DialogOptions.NewPlanViewDialogOptions dialogOptions) : this()
    {
        ValidateDialogOptions(dialogOptions);
        _options = dialogOptions;
        Title = _options.WindowTitle;
        InitializePlanType();
        InitializeLevels();
        InitializeEditButton();
        InitializeNotDuplicate();
        InitializeViewScale();
        InitializeOkButton();
    }

    /// <summary>
    /// Guarantees that the paired name and id lists can be walked together by index and that the
    /// selected index is valid. An empty level list is allowed. This runs again after Edit Type,
    /// where a failure throws from inside the click handler.
    /// </summary>
    private static void ValidateDialogOptions(DB.DialogOptions.NewPlanViewDialogOptions dialogOptions)
    {
        if (dialogOptions == null)
            throw new ArgumentNullException(nameof(dialogOptions));
        if (dialogOptions.GetViewTypeNames().Count == 0)
            throw new InvalidOperationException("The dialog options must contain at least one view type name.");
        if (dialogOptions.SelectedViewTypeIndex < 0 ||
            dialogOptions.SelectedViewTypeIndex >= dialogOptions.GetViewTypeNames().Count)
            throw new InvalidOperationException("The selected view type index is out of range.");
        if (dialogOptions.GetViewTypeNames().Count != dialogOptions.GetViewTypeIds().Count)
            throw new InvalidOperationException(
                "The number of view type names does not match the number of view type IDs.");
        if (dialogOptions.GetLevelNames().Count != dialogOptions.GetLevelIds().Count)
            throw new InvalidOperationException("The number of level names does not match the number of level IDs.");
    }

    private void InitializeOkButton()
    {
        _okButton.Execute += (sender, e) =>
        {
            // A null selection becomes an empty id list rather than null.
            var levelIds = _levelChoiceInput.Value?.Cast<NameAndId>().Select(l => l.Id).ToList()
                           ?? new List<DB.ElementId>();
            _options.SetSelectedLevelIds(levelIds);
            // With no scale selected, ViewScale is set to -1.
            _options.ViewScale = (_viewScaleChoiceInput.Value as Scale)?.Value ?? -1;
            Close(DialogResult.Ok);
        };
    }

    private void InitializeViewScale()
    {
        var viewScales = _options.GetViewScales();
        var viewScaleStrings = _options.GetViewScaleStrings();
        // Display strings are paired with scale values by index, so their counts must match.
        if (viewScales.Count != viewScaleStrings.Count)
            throw new InvalidOperationException(
                "The number of scale values does not match the number of scale display strings.");
        // Only visibility depends on the flag; the list is filled and the default applied either
        // way.
        _viewScaleChoiceInput.IsVisible = _options.BShowViewScaleDropdown;
        for (int i = 0; i < viewScales.Count; i++)
        {
            var scale = new Scale(viewScaleStrings[i], viewScales[i]);
            _viewScaleChoiceInput.AddOption(scale);
        }

        // Subscribed before the default is applied below, so applying the default also writes
        // ViewScale into the options.
        _viewScaleChoiceInput.ValueChanged += (sender, e) =>
        {
            if (_viewScaleChoiceInput.Value is Scale scale)
            {
                _options.ViewScale = scale.Value;
            }
        };

        // The default index is applied only when it is a valid index into the scale list just
        // filled; otherwise no scale is preselected.
        if (_options.DefaultViewScaleIndex >= 0 &&
            _options.DefaultViewScaleIndex < _viewScaleChoiceInput.ChoiceOptions.Count)
            _viewScaleChoiceInput.Value = _viewScaleChoiceInput.ChoiceOptions[_options.DefaultViewScaleIndex];
    }

    private void InitializeNotDuplicate()
    {
        // Set before subscribing, so loading the stored flag does not trigger UpdateLevels and
        // replaces the constructor's default of true.
        _notDuplicateInput.Value = _options.BDoNotDuplicate;
        _notDuplicateInput.ValueChanged += (sender, e) =>
        {
            _options.BDoNotDuplicate = _notDuplicateInput.Value;
            // Flipping the flag can change which levels the options report, so the list is
            // rebuilt.
            UpdateLevels();
        };
    }

    private void InitializeEditButton()
    {
        // Enabled state is read once and not refreshed afterwards.
        _areaPlanTypeEditButton.IsEnabled = _options.IsEditTypeEnabled();
        _areaPlanTypeEditButton.Execute += (sender, e) =>
        {
            // The type list is rebuilt only when OnEditType returns true. The options are
            // revalidated because the edit may have changed their lists. The value is cleared
            // before ClearOptions so no stale choice remains, and the handler ignores it because
            // it is not a NameAndId.
            if (_options.OnEditType())
            {
                ValidateDialogOptions(_options);
                _planTypeChoiceInput.Value = default;
                _planTypeChoiceInput.ClearOptions();
                SetupPlanType();
                UpdateLevels();
            }
        };
    }

    private void InitializeLevels()
    {
        var levelNameAndIds = new List<NameAndId>();
        // Pairs names and ids by index, relying on the count check in ValidateDialogOptions.
        for (int i = 0; i < _options.GetLevelNames().Count; i++)
        {
            levelNameAndIds.Add(new NameAndId(_options.GetLevelNames()[i], _options.GetLevelIds()[i]));
        }

        // Display order follows NaturalSortComparer on names, not the options' order, so
        // selections are mapped back by id rather than by position.
        var sortedLevels = levelNameAndIds.OrderBy(l => l.Name, new NaturalSortComparer());
        foreach (var level in sortedLevels)
        {
            _levelChoiceInput.AddOption(level);
        }

        if (_levelChoiceInput.ChoiceOptions.Count > 0)
        {
            // Preselects the first level in sorted order; with no levels, nothing is selected.
            _levelChoiceInput.Value = [_levelChoiceInput.ChoiceOptions[0]];
        }
    }

    private void InitializePlanType()
    {
        SetupPlanType();
        _planTypeChoiceInput.ValueChanged += (sender, e) =>
        {
            if (_planTypeChoiceInput.Value is NameAndId selected)
            {
                // Looks up the id because the sorted dropdown position says nothing about the
                // options' index. If the id is missing, the index is left unchanged, but the
                // levels are still refreshed.
                int newIndex = _options.GetViewTypeIds().IndexOf(selected.Id);
                if (newIndex != -1)
                {
                    _options.SelectedViewTypeIndex = newIndex;
                }

                UpdateLevels();
            }
        };
    }

    private void SetupPlanType()
    {
        var viewTypeNameAndIds = new List<NameAndId>();
        for (int i = 0; i < _options.GetViewTypeNames().Count; i++)
        {
            viewTypeNameAndIds.Add(new NameAndId(_options.GetViewTypeNames()[i], _options.GetViewTypeIds()[i]));
        }

        // Captured before sorting because SelectedViewTypeIndex refers to the options' unsorted
        // order.
        var selected = viewTypeNameAndIds[_options.SelectedViewTypeIndex];
        var sortedViewTypes = viewTypeNameAndIds.OrderBy(v => v.Name, new NaturalSortComparer());

        foreach (var viewType in sortedViewTypes)
        {
            _planTypeChoiceInput.AddOption(viewType);
        }

        _planTypeChoiceInput.Value = selected;
    }

    /// <summary>
    /// Refreshes the options' level lists, then rebuilds the level control while keeping as many
    /// earlier selections as possible.
    /// </summary>
    private void UpdateLevels()
    {
        _options.UpdateLevels();
        // Captured before the value is reset below, which would otherwise lose it.
        var previousSelections = _levelChoiceInput.Value?.Cast<NameAndId>().ToList();
        var updatedLevels = new List<NameAndId>();
        for (int i = 0; i < _options.GetLevelNames().Count; i++)
        {
            updatedLevels.Add(new NameAndId(_options.GetLevelNames()[i], _options.GetLevelIds()[i]));
        }

        _levelChoiceInput.Value = new List<object>();
        _levelChoiceInput.ClearOptions();
        var sortedLevels = updatedLevels.OrderBy(l => l.Name, new NaturalSortComparer());
        foreach (var level in sortedLevels)
        {
            _levelChoiceInput.AddOption(level);
        }

        // With no levels, the selection stays empty.
        if (_levelChoiceInput.ChoiceOptions.Count == 0)
            return;

        // When nothing was selected before, the first sorted level is chosen, as at startup.
        if (previousSelections == null || previousSelections.Count == 0)
        {
            _levelChoiceInput.Value = [_levelChoiceInput.ChoiceOptions[0]];
            return;
        }

        var newSelection = new List<object>();
        foreach (var previousSelection in previousSelections)
        {
            // Keeps an earlier entry only if ChoiceOptions.Contains finds it among the rebuilt
            // entries.
            if (_levelChoiceInput.ChoiceOptions.Contains(previousSelection))
            {
                newSelection.Add(previousSelection);
            }
        }

        // If no earlier selection survives, the value stays an empty list and nothing falls back
        // to the first level.
        if (newSelection.Count > 0)
        {
            _levelChoiceInput.Value = newSelection;
        }
    }

    public NewPlanViewDialog()
    {
        Title = "New Area Plan";
        Id = "Dialog_RoomAreaPlan_NewPlanDlg";
        HasTopPadding = HasBottomPadding = true;
        // Minimum size equals the default size, so the dialog cannot shrink below 452 by 330.
        Width = MinWidth = DefaultDialogWidth;
        Height = MinHeight = DefaultDialogHeight;
        _planTypeChoiceInput = new ChoiceInput { Id = "Control_RoomAreaPlan_NewplanTypeDropdown" };
        _areaPlanTypeEditButton = new SimpleCommand
            { Caption = Properties.Resource.NewPlanViewDialog_String_EditType, 
                Id = "Control_RoomAreaPlan_AreaplanTypeEdit" };
        _levelChoiceInput = new MultipleChoiceInput { Id = "Control_RoomAreaPlan_LevelListBox" };
        _levelChoiceInput.ValueChanged += (sender, e) =>
        {
            // OK is enabled only while at least one level is selected, and a null value counts as
            // none. _okButton is created further down, and this handler only runs on later value
            // changes.
            _okButton.IsEnabled = _levelChoiceInput.Value?.Count > 0;
        };
        var selectLevelsTitle = new Label(Properties.Resource.NewPlanViewDialog_String_SelectLevels,
                                            _levelChoiceInput.Id)
                                                { };
        _notDuplicateInput = new BooleanInput { Id = "Control_RoomAreaPlan_NewPlanChkbox", Value = true,
                                                Caption = Properties.Resource.NewPlanViewDialog_String_DoNotDuplicate };
        var areaPlanTypeRow = new Stack { Orientation = Orientation.Horizontal, Spacing = Spacing.Small }; 
        areaPlanTypeRow.AddItem(_planTypeChoiceInput);
        areaPlanTypeRow.AddItem(_areaPlanTypeEditButton);
        // The scale dropdown goes into the title bar row beside the buttons, not into the content
        // stack.
        _viewScaleChoiceInput = new() { Id = "Control_RoomAreaPlan_ViewScaleDropdown" };
        
        //Build the content portion of the dialog
        var content = new Stack { Spacing = Spacing.Unspecified };
        content.AddItem(new StaticText(Properties.Resource.NewPlanViewDialog_String_Type));
        content.AddItem(areaPlanTypeRow);
        content.AddItem(selectLevelsTitle);
        content.AddItem(_levelChoiceInput);
        content.AddItem(_notDuplicateInput);
        Content = content;

        _okButton = new SimpleCommand { Caption = Properties.Resource.General_OKString, IsDefault = true, Id = "IDOK"};
        var buttons = new Stack { Orientation = Orientation.Horizontal, Spacing = Spacing.Unspecified };
        buttons.AddItem(_okButton);
        buttons.AddItem(new SimpleCommand { Caption = Properties.Resource.General_CancelString, IsCancel = true, Id = "IDCANCEL" });
        //Build the title bar action portion of the dialog
        var titleBar = new Stack { Orientation = Orientation.Horizontal, Spacing = Spacing.Large };
        titleBar.AddItem(_viewScaleChoiceInput);
        titleBar.AddItem(buttons);
        ActionContent = titleBar;

        ContentRendered += (sender, e) => {
            // Focus goes to OK once the content has been rendered.
            SetFocus(_okButton.Id);
        };
    }
}
