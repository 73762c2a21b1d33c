/*
 * Builds a dialog with two text fields for workset names, fills them from a
 * WorksharingDialogOptions object and writes them back to it when OK is pressed. The parameterless
 * constructor lays out the controls and wires up focus and validation. The options constructor
 * chains to it, copies the option values into the inputs and then attaches the OK handler. While
 * the user types, the OK button is disabled if either name is blank. The dialog closes with Ok
 * only when the options report themselves valid after the new values are copied in.
 */
using System;
using Autodesk.Revit.DB.DialogOptions;
using Autodesk.Revit.GeneratedUi.Framework.DialogModel;
using Autodesk.Revit.GeneratedUi.Framework.ViewModel;
using Autodesk.Revit.GeneratedUi.Properties;

namespace Autodesk.Revit.GeneratedUi.Dialogs {
    /// <summary>
    /// Provides options regarding worksharing.
    /// </summary>
    internal class WorksharingDialog : Dialog {
        private readonly WorksharingDialogOptions _worksharingOptions;
        private const double WINDOW_WIDTH = 480;
        private const double WINDOW_HEIGHT = 268;

        // Text boxes
        private TextInput _levelsGridsViewsNameInput;
        private TextInput _otherNameInput;

        // Buttons
        private SimpleCommand _okButton;

        // Id strings
        private const string OthersInputId = "Control_Revit_PartitionsEnableOthersEdit";
        private const string LevelsInputId = "Control_Revit_PartitionsEnableLevelsGridsViewsEdit";
		private const string SharedSizeGroup = "LabelGroup";

        /// <summary>
        /// Chaining to this() first makes sure the inputs and the OK button exist before their
        /// values and handler are set here. A null options object throws before anything is read.
        /// </summary>
        public WorksharingDialog(WorksharingDialogOptions worksharingOptions) : this() {

            if (worksharingOptions == null) {
                throw new ArgumentNullException(nameof(worksharingOptions));
            }
            _worksharingOptions = worksharingOptions;

            // These values replace the placeholder defaults set by the parameterless constructor.
            _levelsGridsViewsNameInput.Value = worksharingOptions.LevelsGridsViewsName;
            _otherNameInput.Value = worksharingOptions.OtherName;

            _okButton.Execute += _okButton_Execute;
        }

        /// <summary>
        /// Values are copied into the options before IsValid is checked. If validation fails, the
        /// dialog stays open but the options object already holds the entered text.
        /// </summary>
        void _okButton_Execute(object sender, EventArgs e) {
            _worksharingOptions.LevelsGridsViewsName = _levelsGridsViewsNameInput.Value;
            _worksharingOptions.OtherName = _otherNameInput.Value;
            if (_worksharingOptions.IsValid()) {
                Close(DialogResult.Ok);
            }
        }

        public WorksharingDialog() {

	        this.Title = Resource.WorksharingDialog_String_Worksharing;

	        this.Id = "Dialog_Revit_PartitionsEnable";
	
	        // Width and height also become the minimums, so the window can grow but cannot shrink
	        // below its starting size.
	        this.Width = this.MinWidth = WINDOW_WIDTH;
	        this.Height = this.MinHeight = WINDOW_HEIGHT;
	        this.HasTopPadding = this.HasBottomPadding = true;
            
            // Main part of the dialog box
            StaticText staticText1 = new StaticText(Resource.WorksharingDialog_String_Text1);
            StaticText staticText2 = new StaticText(Resource.WorksharingDialog_String_Text2){ TruncationType = TruncationType.Truncated };

            _levelsGridsViewsNameInput = new TextInput() { Id = LevelsInputId, Value = @"Selected Levels and Grids" };
	        Field field1 = new Field(Resource.WorksharingDialog_String_Label1, _levelsGridsViewsNameInput, SharedSizeGroup);

            _otherNameInput = new TextInput() { Id = OthersInputId, Value = @"Workset1" };
	        Field field2 = new Field(Resource.WorksharingDialog_String_Label2, _otherNameInput, SharedSizeGroup);

	        Stack stack2 = new Stack() { Spacing = Spacing.Normal };
		    stack2.AddItem(field1);
		    stack2.AddItem(field2);

	        // Both fields are built with the same shared size group name, and this stack is marked
	        // as the scope for that group.
	        Stack stack = new Stack() { IsSharedSizeScope=true, Spacing = Spacing.Wide };
		    stack.AddItem(staticText1);
		    stack.AddItem(staticText2);
		    stack.AddItem(stack2);
	        this.Content = stack;

            // Buttons
	        Stack actionStack = new Stack() { HorizontalAlignment = HorizontalAlignment.Right, Orientation = Orientation.Horizontal, Spacing = Spacing.Wide };
	        actionStack.AddItem(_okButton = new SimpleCommand()
	        {
		        Caption = Resource.General_OKString,
		        IsDefault = true,
		        Id = "IDOK"
	        });

	        actionStack.AddItem(new SimpleCommand()
	        {
		        Caption = Resource.General_CancelString,
		        IsCancel = true,
		        Id = "IDCANCEL"
	        });
	        this.ActionContent = actionStack;

	        // Event triggers to set focus when the dialog loads
	        ContentRendered += ((sender, e) => SetFocus(_okButton.Id));

            // Validation runs on every edit of either field and receives the field that raised the
            // event.
            _levelsGridsViewsNameInput.EditingTextChanged += (sender, e) => ValidateInput(sender);
		    _otherNameInput.EditingTextChanged += (sender, e) => ValidateInput(sender);
        }

        private void ValidateInput(object sender) {
            var showWarning = false;

            // The field being edited is checked through its in-progress editing text, and the
            // other field through its stored Value. For example, clearing the first field disables
            // OK even when the second field still reads Workset1.
            if (sender == _levelsGridsViewsNameInput) {
                showWarning = string.IsNullOrWhiteSpace(_levelsGridsViewsNameInput.GetEditingText())
                              || string.IsNullOrWhiteSpace(_otherNameInput.Value);
            } else if (sender == _otherNameInput) {
                showWarning = string.IsNullOrWhiteSpace(_otherNameInput.GetEditingText())
                              || string.IsNullOrWhiteSpace(_levelsGridsViewsNameInput.Value);
            }

            // Only the OK button is toggled, so Cancel stays available while a name is blank.
            this._okButton.IsEnabled = !showWarning;
        }
    }
}
