/*
 * Builds and drives the synchronize-with-central dialog. The parameterless constructor calls
 * helper methods that lay out a central-model path with a Browse command and a compact checkbox,
 * five relinquish checkboxes, and a comment box with a save-local checkbox; those helpers store
 * the controls in fields. The options constructor fills the controls from a sync-options value and
 * a matching enable-options value, then wires OK and Browse. On OK, the checkbox states, comment
 * and compact flag are written back into the sync-options object obtained at construction, and the
 * dialog closes with Ok.
 */
using System;
using Autodesk.Revit.DB.DialogOptions;
using Autodesk.Revit.GeneratedUi.Framework.DialogModel;
using Autodesk.Revit.GeneratedUi.Framework.ViewModel;
using Autodesk.Revit.GeneratedUi.Properties;

namespace Autodesk.Revit.GeneratedUi.Dialogs;

internal class SynchronizeWithCentralDialog : Dialog
{
    private const double WINDOW_WIDTH = 640.0;

    /// <summary>
    /// The control fields are nullable because the helper methods assign them rather than the
    /// constructor body; the later null-forgiving operators rely on the parameterless constructor
    /// having run first.
    /// </summary>
    private TextInput? _centralModelLocationInput;
    private SimpleCommand? _browseButton;
    private BooleanInput? _compactCentralModelInput;
    private BooleanInput? _projectStandardWorkSetsInput;
    private BooleanInput? _familyWorksetsInput;
    private BooleanInput? _borrowedElementsInput;
    private BooleanInput? _viewWorksetsInput;
    private BooleanInput? _userCreatedWorksetsInput;
    private TextInput? _commentInput;
    private BooleanInput? _saveLocalFileInput;
    private SimpleCommand? _okButton;

    internal SynchronizeWithCentralDialog()
    {
        // Setting Width and MinWidth to the same 640 starts the window at its minimum, so resizing
        // can only widen it.
        Width = MinWidth = WINDOW_WIDTH;
        ResizeMode = DialogResizeMode.CanResize;
        HasBottomPadding = HasTopPadding = true;

        var centralModelLocationField = CreateCentralModelLocationField();
        var afterSyncElementsField = CreateAfterSyncElementsField();
        var commentContainer = CreateCommentContainer();

        var content = new Stack { Spacing = Spacing.Medium };
        content.AddItem(centralModelLocationField);
        content.AddItem(afterSyncElementsField);
        content.AddItem(commentContainer);

        var actionBar = CreateActionBar();

        Id = "Dialog_Revit_PartitionsSaveToCentral";
        Title = Resource.SynchronizeWithCentralDialog_Caption;
        Content = content;
        ActionContent = actionBar;
    }

    public SynchronizeWithCentralDialog(SynchronizeWithCentralDialogOptions syncOptions)
        : this()
    {
        // Unlike the sheet-title dialog, this dialog rejects null options outright, because every
        // later step reads from them.
        ArgumentNullException.ThrowIfNull(syncOptions);

        // A custom title replaces the resource caption only when it has visible text; null, "" or
        // "   " keep the default.
        if (!string.IsNullOrWhiteSpace(syncOptions.WindowTitle))
        {
            Title = syncOptions.WindowTitle;
        }

        // The first value holds the settings being edited and is the object OK writes into. The
        // second uses the same type only to say which controls may be enabled.
        var syncOption = syncOptions.GetSyncOptions();
        var syncEnableOption = syncOptions.GetSyncEnableOptions();
        LoadOptions(syncOptions, syncOption, syncEnableOption);

        // Each lambda captures the options it needs, so the handlers act on the same objects
        // LoadOptions read from.
        _okButton!.Execute += (sender, e) => OkButtonExecute(syncOption);
        _browseButton!.Execute += (sender, e) => BrowseButtonExecute(syncOptions);
    }

    private Field CreateCentralModelLocationField()
    {
        var line = new Stack { Spacing = Spacing.Small };

        _centralModelLocationInput = new TextInput { Id = "Control_Revit_CentralProjectLocation" };
        _browseButton = new SimpleCommand
        {
            Id = "Control_Revit_PartitionsSetCentralPath",
            Caption = Resource.SynchronizeWithCentralDialog_BrowseButtonCaption
        };

        var inputWithBrowse = new Stack { Orientation = Orientation.Horizontal, Spacing = Spacing.Small };
        // The path box is stretched so it takes the row's spare width, and the Browse button keeps
        // its natural size at the end.
        inputWithBrowse.AddItem(_centralModelLocationInput, isStretched: true);
        inputWithBrowse.AddItem(_browseButton);

        line.AddItem(inputWithBrowse);

        _compactCentralModelInput = new BooleanInput
        {
            Id = "Control_Revit_ForceCompactCentralModel",
            Caption = Resource.SynchronizeWithCentralDialog_CompactCentralModelLabel,
            HorizontalAlignment = HorizontalAlignment.Left
        };

        line.AddItem(_compactCentralModelInput);

        // A null group name keeps these labels out of any shared width; the vertical orientation
        // puts each label above its controls.
        var field = new Field(Resource.SynchronizeWithCentralDialog_CentralModelLocationLabel, line, null)
        {
            Orientation = Orientation.Vertical
        };

        return field;
    }

    private Field CreateAfterSyncElementsField()
    {
        var displayedValues = new Stack { Spacing = Spacing.Tiny };

        _projectStandardWorkSetsInput = new BooleanInput
        {
            Id = "Control_Revit_RelinqProjStandards",
            Caption = Resource.SynchronizeWithCentralDialog_ProjStandardWorkSetsLabel,
            HorizontalAlignment = HorizontalAlignment.Left
        };
        displayedValues.AddItem(_projectStandardWorkSetsInput);

        _familyWorksetsInput = new BooleanInput
        {
            Id = "Control_Revit_RelinqFamilies",
            Caption = Resource.SynchronizeWithCentralDialog_FamilyWorksetsLabel,
            HorizontalAlignment = HorizontalAlignment.Left
        };
        displayedValues.AddItem(_familyWorksetsInput);

        _borrowedElementsInput = new BooleanInput
        {
            Id = "Control_Revit_ReturnBorrowedElements",
            Caption = Resource.SynchronizeWithCentralDialog_BorrowedElementsLabel,
            HorizontalAlignment = HorizontalAlignment.Left
        };
        displayedValues.AddItem(_borrowedElementsInput);

        _viewWorksetsInput = new BooleanInput
        {
            Id = "Control_Revit_RelinqViewWorksets",
            Caption = Resource.SynchronizeWithCentralDialog_ViewWorksetsLabel,
            HorizontalAlignment = HorizontalAlignment.Left
        };
        displayedValues.AddItem(_viewWorksetsInput);

        _userCreatedWorksetsInput = new BooleanInput
        {
            Id = "Control_Revit_RelinqUserCreatedPartitions",
            Caption = Resource.SynchronizeWithCentralDialog_UserCreatedWorksetsLabel,
            HorizontalAlignment = HorizontalAlignment.Left
        };
        displayedValues.AddItem(_userCreatedWorksetsInput);

        var field = new Field(Resource.SynchronizeWithCentralDialog_AfterSyncLabel, displayedValues, null)
        {
            Orientation = Orientation.Vertical
        };

        return field;
    }

    private Field CreateCommentContainer()
    {
        var commentValues = new Stack { Spacing = Spacing.Small };

        _commentInput = new TextInput { Id = "Control_Revit_Comment" };

        _saveLocalFileInput = new BooleanInput
        {
            Id = "Control_Revit_SavePartitionsToLocal",
            Caption = Resource.SynchronizeWithCentralDialog_SaveLocalFileLabel,
            HorizontalAlignment = HorizontalAlignment.Left
        };

        commentValues.AddItem(_commentInput);
        commentValues.AddItem(_saveLocalFileInput);

        var field = new Field(Resource.SynchronizeWithCentralDialog_CommentLabel, commentValues, null)
        {
            Orientation = Orientation.Vertical
        };

        return field;
    }

    /// <summary>
    /// Returns the bottom bar: a help link on the left and the OK and Cancel row. The row is
    /// stretched and right-aligned, which pushes the buttons to the right edge. Cancel gets no
    /// handler here.
    /// </summary>
    private Layout CreateActionBar()
    {
        var helpButton = new HyperlinkText
        {
            Id = "Control_Revit_HelpSwc",
            Text = Resource.SynchronizeWithCentralDialog_HyperlinkText
        };
        helpButton.Execute += (sender, e) => ShowContextHelp();

        var buttonRow = new Stack
        {
            Orientation = Orientation.Horizontal,
            Spacing = Spacing.Small,
            HorizontalAlignment = HorizontalAlignment.Right
        };

        _okButton = new SimpleCommand
        {
            Caption = Resource.General_OKString,
            IsDefault = true,
            Id = "IDOK"
        };
        buttonRow.AddItem(_okButton);

        var cancelButton = new SimpleCommand
        {
            Caption = Resource.General_CancelString,
            IsCancel = true,
            Id = "IDCANCEL"
        };
        buttonRow.AddItem(cancelButton);

        var actionBar = new Stack { Orientation = Orientation.Horizontal };
        actionBar.AddItem(helpButton);
        actionBar.AddItem(buttonRow, isStretched: true);

        return actionBar;
    }

    private void LoadOptions(
        SynchronizeWithCentralDialogOptions syncOptions,
        SynchronizeWithCentralOptions syncOption,
        SynchronizeWithCentralOptions syncEnableOption)
    {
        // Whether the path box and Browse can be used comes from separate checks on the dialog
        // options, so either can be disabled while the other stays enabled.
        _centralModelLocationInput!.Value = syncOptions.GetCentralLocation();
        _centralModelLocationInput.IsEnabled = syncOptions.IsCurrentProjectCentralModel();
        _browseButton!.IsEnabled = syncOptions.IsUpdatePartitionsSetCentralPath();

        _commentInput!.Value = syncOption.Comment;

        var optionRelinquish = syncOption.GetRelinquishOptions();
        // If there are no relinquish settings, the five checkboxes keep their default values, and
        // OkButtonExecute likewise writes none of them back.
        if (optionRelinquish is not null)
        {
            _projectStandardWorkSetsInput!.Value = optionRelinquish.StandardWorksets;
            _familyWorksetsInput!.Value = optionRelinquish.FamilyWorksets;
            _borrowedElementsInput!.Value = optionRelinquish.CheckedOutElements;
            _viewWorksetsInput!.Value = optionRelinquish.ViewWorksets;
            _userCreatedWorksetsInput!.Value = optionRelinquish.UserWorksets;
        }

        // A single checkbox stands for two flags. It is checked when either is set; for example,
        // before = true and after = false shows as checked.
        _saveLocalFileInput!.Value = syncOption.SaveLocalBefore || syncOption.SaveLocalAfter;
        _compactCentralModelInput!.Value = syncOption.Compact;

        // Enabled states come from the enable-options value, field by field; when it has no
        // relinquish settings, the checkboxes keep their default enabled state.
        var optionEnableRelinquish = syncEnableOption.GetRelinquishOptions();
        if (optionEnableRelinquish is not null)
        {
            _projectStandardWorkSetsInput!.IsEnabled = optionEnableRelinquish.StandardWorksets;
            _familyWorksetsInput!.IsEnabled = optionEnableRelinquish.FamilyWorksets;
            _borrowedElementsInput!.IsEnabled = optionEnableRelinquish.CheckedOutElements;
            _viewWorksetsInput!.IsEnabled = optionEnableRelinquish.ViewWorksets;
            _userCreatedWorksetsInput!.IsEnabled = optionEnableRelinquish.UserWorksets;
        }

        // The label changes depending on whether saving locally happens both before and after
        // synchronizing, because the one checkbox covers both flags.
        if (!syncOptions.IsSaveLocalBeforeAndAfterSTC())
        {
            _saveLocalFileInput.Caption = Resource.SynchronizeWithCentralDialog_SaveLocalFileSTCLabel;
        }

        _saveLocalFileInput.IsEnabled = syncEnableOption.SaveLocalBefore || syncEnableOption.SaveLocalAfter;
    }

    /// <summary>
    /// The path box is refreshed from the options only when the path-setting call returns true;
    /// otherwise the current text stays.
    /// </summary>
    private void BrowseButtonExecute(SynchronizeWithCentralDialogOptions syncOptions)
    {
        if (syncOptions.PartitionsSetCentralPath())
        {
            _centralModelLocationInput!.Value = syncOptions.GetCentralLocation();
        }
    }

    private void OkButtonExecute(SynchronizeWithCentralOptions syncOption)
    {
        var optionRelinquish = syncOption.GetRelinquishOptions();
        if (optionRelinquish is not null)
        {
            optionRelinquish.StandardWorksets = _projectStandardWorkSetsInput!.Value;
            optionRelinquish.FamilyWorksets = _familyWorksetsInput!.Value;
            optionRelinquish.CheckedOutElements = _borrowedElementsInput!.Value;
            optionRelinquish.ViewWorksets = _viewWorksetsInput!.Value;
            optionRelinquish.UserWorksets = _userCreatedWorksetsInput!.Value;
        }

        // Both flags get the checkbox value. A checkbox loaded from before = true and after =
        // false therefore comes back with both set to true if OK is pressed unchanged.
        var partitionsFileSaveEnabled = _saveLocalFileInput!.Value;
        syncOption.SaveLocalBefore = partitionsFileSaveEnabled;
        syncOption.SaveLocalAfter = partitionsFileSaveEnabled;
        syncOption.Compact = _compactCentralModelInput!.Value;
        // The comment is copied as typed, with no trimming, unlike the sheet-title inputs.
        syncOption.Comment = _commentInput!.Value;

        Close(DialogResult.Ok);
    }
}
