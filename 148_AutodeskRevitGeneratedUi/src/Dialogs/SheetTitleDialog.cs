/*
 * Shows a two-field dialog for editing a sheet's number and name. The parameterless constructor
 * builds the layout, with both labelled text inputs stacked above right-aligned OK and Cancel
 * commands. The options constructor then copies the incoming values into the inputs. It also
 * attaches the OK handler, which writes trimmed text back into the same options object and closes
 * the dialog with Ok.
 */
using Autodesk.Revit.DB.DialogOptions;
using Autodesk.Revit.GeneratedUi.Framework.DialogModel;
using Autodesk.Revit.GeneratedUi.Framework.ViewModel;
using Autodesk.Revit.GeneratedUi.Properties;

namespace Autodesk.Revit.GeneratedUi.Dialogs;

internal class SheetTitleDialog : Dialog
{
    private const string Control_Revit_NewNumberId = "Control_Revit_SheetTitleNumber";
    private const string Control_Revit_NewNameId = "Control_Revit_SheetTitleName";
    /// <summary>
    /// Both fields pass this same group name and sit inside a stack marked as a shared size scope,
    /// so the layout can give the Number and Name labels one common width.
    /// </summary>
    private const string SharedSizeGroup = "LabelGroup";

    private readonly TextInput _newNumberInput;
    private readonly TextInput _newNameInput;
    private readonly SimpleCommand _okButton;
    private readonly SimpleCommand _cancelButton;
    private readonly Stack _contentRoot;
    private readonly Stack _actionContentRoot;

    internal SheetTitleDialog()
    {
        _contentRoot = new Stack
        {
            IsSharedSizeScope = true,
            Spacing = Spacing.Small
        };

        _actionContentRoot = new Stack
        {
            Orientation = Orientation.Horizontal,
            HorizontalAlignment = HorizontalAlignment.Right,
            Spacing = Spacing.Small
        };

        ResizeMode = DialogResizeMode.CanResize;
        HasBottomPadding = HasTopPadding = true;

        Id = "Dialog_Revit_SheetTitle";
        Title = Resource.SheetTitleDialog_String_WindowTitle;

        _okButton = new SimpleCommand
        {
            Id = "IDOK",
            Caption = Resource.General_OKString,
            IsDefault = true
        };

        _cancelButton = new SimpleCommand
        {
            Id = "IDCANCEL",
            Caption = Resource.General_CancelString,
            IsCancel = true
        };

        _newNumberInput = new TextInput { Id = Control_Revit_NewNumberId };
        var numberField = new Field(Resource.SheetTitleDialog_String_Number, _newNumberInput, SharedSizeGroup);

        _newNameInput = new TextInput { Id = Control_Revit_NewNameId };
        var nameField = new Field(Resource.SheetTitleDialog_String_Name, _newNameInput, SharedSizeGroup);

        _contentRoot.AddItem(numberField);
        _contentRoot.AddItem(nameField);

        _actionContentRoot.AddItem(_okButton);
        _actionContentRoot.AddItem(_cancelButton);

        Content = _contentRoot;
        ActionContent = _actionContentRoot;

        // Focus moves to the number input only after the content has rendered; a focus request
        // made in the constructor would come before any control exists on screen.
        ContentRendered += (sender, e) => { SetFocus(Control_Revit_NewNumberId); };
    }

    public SheetTitleDialog(SheetTitleDialogOptions sheetTitleOptions)
        : this()
    {
        // With null options the inputs stay empty and no OK handler is attached, so OK writes
        // nothing back.
        if (sheetTitleOptions is null)
            return;

        // Null values are shown as empty text, so the inputs never hold null on first display.
        _newNumberInput.Value = sheetTitleOptions.NewNumber ?? string.Empty;
        _newNameInput.Value = sheetTitleOptions.NewName ?? string.Empty;

        _okButton.Execute += (sender, e) =>
        {
            // Blank input is stored as an empty string and other input is trimmed; for example "
            // A-101 " is stored as "A-101" and "   " as "".
            sheetTitleOptions.NewNumber = string.IsNullOrWhiteSpace(_newNumberInput.Value) 
                ? string.Empty 
                : _newNumberInput.Value.Trim();
                
            sheetTitleOptions.NewName = string.IsNullOrWhiteSpace(_newNameInput.Value) 
                ? string.Empty 
                : _newNameInput.Value.Trim();

            Close(DialogResult.Ok);
        };
    }
}
