/*
 * Shows a rename dialog with the previous name read-only and an editable new name. OK is enabled
 * only while the new name has non-whitespace text. When options are supplied, OK writes the
 * trimmed name back to them and closes only if RenameDialogHelper.TrySaveAndValidate accepts it.
 */
namespace Autodesk.Revit.GeneratedUi.Dialogs;

internal class RenameDialog : Framework.DialogModel.Dialog
{
    private const string Control_Revit_OldNameId = "Control_Revit_OldName";
    private const string Control_Revit_NewNameId = "Control_Revit_NewName";
    private const string SharedSizeGroup = "LabelGroup";

    private readonly TextInput _oldNameInput;
    private readonly TextInput _newNameInput;
    private readonly SimpleCommand _okButton;
    private readonly SimpleCommand _cancelButton;

    private readonly Stack _contentRoot;
    private readonly Stack _actionContentRoot;
    /// <summary>
    /// Builds the layout only. Both fields share one size group inside a shared size scope so their
    /// labels line up.
    /// </summary>
    internal RenameDialog()
    {
        _contentRoot = new Stack { IsSharedSizeScope = true, Spacing = Spacing.Small };
        _actionContentRoot = new Stack { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Spacing = Spacing.Unspecified };

        ResizeMode = Framework.DialogModel.DialogResizeMode.NoResize;
        HasBottomPadding = HasTopPadding = true;
        Id = "Dialog_Revit_Rename";
        Title = Properties.Resource.RenameDialog_String_WindowTitle;

        _okButton = new SimpleCommand { Id = "IDOK", Caption = Properties.Resource.General_OKString, IsDefault = true };
        _cancelButton = new SimpleCommand { Id = "IDCANCEL", Caption = Properties.Resource.General_CancelString, IsCancel = true };

        _oldNameInput = new TextInput { IsEnabled = false, Id = Control_Revit_OldNameId };
        var oldNameField = new Field(Properties.Resource.RenameDialog_String_PreviousName, _oldNameInput, SharedSizeGroup);

        _newNameInput = new TextInput { Id = Control_Revit_NewNameId };
        var newNameField = new Field(Properties.Resource.RenameDialog_String_NewName, _newNameInput, SharedSizeGroup);
        // Reacts to the text being edited rather than to the committed Value, so OK follows each
        // keystroke.
        _newNameInput.EditingTextChanged += (_, _) =>
        {
            if (string.IsNullOrWhiteSpace(_newNameInput.GetEditingText()))
            {
                _okButton.IsEnabled = false;
            }
            else
            {
                _okButton.IsEnabled = true;
            }
        };

        _contentRoot.AddItem(oldNameField);
        _contentRoot.AddItem(newNameField);

        _actionContentRoot.AddItem(_okButton);
        _actionContentRoot.AddItem(_cancelButton);

        Content = _contentRoot;
        ActionContent = _actionContentRoot;

        ContentRendered += (_, _) => SetFocus(Control_Revit_NewNameId);
    }
    
    public RenameDialog(DB.DialogOptions.RenameDialogOptions renameOptions) : this()
    {
        // With null options the dialog keeps its default title and no OK handler is attached.
        if (renameOptions == null)
            return;

        HelpId = renameOptions.DialogIdDescriptor;
        if (!string.IsNullOrWhiteSpace(renameOptions.WindowTitle))
        {
            Title = renameOptions.WindowTitle;
        }
        _oldNameInput.Value = renameOptions.OldName ?? string.Empty;
        _newNameInput.Value = renameOptions.NewName ?? string.Empty;

        // Needed because EditingTextChanged has not fired yet for the starting text.
        if (string.IsNullOrWhiteSpace(_newNameInput.Value))
        {
            _okButton.IsEnabled = false;
        }
        _okButton.Execute += (_, _) =>
        {
            // Whitespace-only input becomes an empty string; otherwise surrounding spaces are
            // removed, so "  Roof " becomes "Roof".
            renameOptions.NewName = string.IsNullOrWhiteSpace(_newNameInput.Value) ? string.Empty : _newNameInput.Value.Trim();
            if(UI.DialogHelper.RenameDialogHelper.TrySaveAndValidate(renameOptions))
            {
                Close(DialogResult.Ok);
            }
            else
            {
                // On a failed save the dialog stays open and focus returns to the new name box.
                SetFocus(Control_Revit_NewNameId);
            }
        };      
    }
}
