/*
 * Shows a single-field dialog for entering a name, with OK and Cancel. The parameterless
 * constructor builds the controls, keeps OK enabled only while the typed text is not blank, and
 * focuses the input once the content is rendered. The options constructor runs it first, then
 * prefills title, help id and name, and wires OK to write the trimmed name back into the options
 * before validating it.
 */
using Autodesk.Revit.DB.DialogOptions;
using Autodesk.Revit.GeneratedUi.Framework.DialogModel;
using Autodesk.Revit.GeneratedUi.Framework.ViewModel;
using Autodesk.Revit.GeneratedUi.Properties;
using System;

namespace Autodesk.Revit.GeneratedUi.Dialogs
{
    internal class NameDialog : Dialog
    {
        /// <summary>
        /// Used as the input's Id and as the target of both SetFocus calls, so all three stay in
        /// step.
        /// </summary>
        private const string Control_NameInput_Id = "Control_Revit_Name";

        private SimpleCommand _okButton;
        private SimpleCommand _cancelButton;
        private TextInput _nameInput;
        private readonly Stack _actionContentRoot;

        internal NameDialog()
        {
            Stack actionContentRoot = new Stack() { Orientation = Orientation.Vertical, HorizontalAlignment = HorizontalAlignment.Right, Spacing = Spacing.Large };
            _actionContentRoot = actionContentRoot;

            ResizeMode = DialogResizeMode.CanResize;
            HasBottomPadding = HasTopPadding = true;

            Id = "Dialog_Revit_Name";
            Title = Revit.GeneratedUi.Properties.Resource.NameDialog_String_Title;
            _okButton = new SimpleCommand() { Id = "IDOK", Caption = Revit.GeneratedUi.Properties.Resource.General_OKString, IsDefault = true };
            _cancelButton = new SimpleCommand() { Id = "IDCANCEL", Caption = Revit.GeneratedUi.Properties.Resource.General_CancelString, IsCancel = true };
            _nameInput = new TextInput() { Id = Control_NameInput_Id };
            // This re-checks the live editing text on every change. For example, "   " disables OK
            // and "A" enables it again.
            _nameInput.EditingTextChanged += (sender, e) =>
            {
                if (string.IsNullOrWhiteSpace(_nameInput.GetEditingText()))
                    _okButton.IsEnabled = false;
                else
                    _okButton.IsEnabled = true;
            };

            Field nameStack = new Field(Revit.GeneratedUi.Properties.Resource.NameDialog_String_Name, _nameInput);

            _actionContentRoot.AddItem(_okButton);
            _actionContentRoot.AddItem(_cancelButton);
            Content = nameStack;
            ActionContent = actionContentRoot;
            ContentRendered += (sender, e) => SetFocus(Control_NameInput_Id);
        }

        public NameDialog(NameDialogOptions nameOptions) : this()
        {
            // With null options the dialog keeps its defaults, and OK gets no Execute handler
            // here.
            if (nameOptions == null)
                return;

            HelpId = nameOptions.DialogIdDescriptor;

            if (!string.IsNullOrWhiteSpace(nameOptions.WindowTitle))
                Title = nameOptions.WindowTitle;

            // A null name becomes empty. A blank prefill disables OK until the user types a
            // non-blank name.
            _nameInput.Value = nameOptions.Name ?? string.Empty;
            if (string.IsNullOrWhiteSpace(_nameInput.Value))
                _okButton.IsEnabled = false;

            _okButton.Execute += (sender, e) =>
            {
                // For example, "  Level 2  " is stored as "Level 2", and whitespace-only input is
                // stored as empty.
                nameOptions.Name = string.IsNullOrWhiteSpace(_nameInput.Value) ? string.Empty : _nameInput.Value.Trim();
                // On success the dialog closes with result 1. Otherwise it stays open and focus
                // returns to the name input so the user can correct it.
                if (Autodesk.Revit.UI.DialogHelper.NameDialogHelper.TrySaveAndValidate(nameOptions))
                    Close(1);
                else
                    SetFocus(Control_NameInput_Id);
            };
        }
    }
}
