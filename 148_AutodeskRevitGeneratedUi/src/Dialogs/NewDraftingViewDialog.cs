/*
 * Builds a fixed-size dialog for entering a view name and choosing a scale, and writes the user's
 * entries back into a NewDraftingViewDialogOptions object. The parameterless constructor creates
 * the controls, lays them out and wires the text-change handlers. The options constructor runs it
 * first, then fills the name, the scale list and the starting selection from the options. Choosing
 * a scale either copies its number into the value box or, for the -1 entry, unlocks the box for
 * typing. OK pushes both texts into the options, calls ValidateAndSave, and then closes the dialog
 * or moves focus depending on the returned error type.
 */
using Autodesk.Revit.DB.DialogOptions;

namespace Autodesk.Revit.GeneratedUi.Dialogs;

using Autodesk.Revit.GeneratedUi.Framework.DialogModel;
using Autodesk.Revit.GeneratedUi.Framework.ViewModel;
using System;
using Resource = Properties.Resource;

internal class NewDraftingViewDialog : Dialog
{
    /// <summary>
    /// All three fields pass this same group name, and _contentRoot is marked as the shared-size
    /// scope that the group belongs to.
    /// </summary>
    private const string SharedSizeGroup = "LabelGroup";
    private readonly TextInput _nameInput;
    private readonly TextInput _viewScaleValueInput;
    private readonly ChoiceInput _viewScaleChoiceInput;
    private readonly SimpleCommand _okButton;
    private readonly SimpleCommand _cancelButton;
    private readonly Stack _contentRoot;
    private readonly Stack _actionContentRoot;

    /// <summary>
    /// Set only by the public constructor, which is also the only place the OK handler that reads
    /// and writes it gets attached.
    /// </summary>
    private NewDraftingViewDialogOptions _dialogOptions;
    
    public NewDraftingViewDialog(NewDraftingViewDialogOptions dialogOptions) : this()
    {
        if (dialogOptions == null)
        {
            throw new ArgumentNullException(nameof(dialogOptions));
        }
        
        _dialogOptions = dialogOptions;

        Title = dialogOptions.Title;
        _nameInput.Value = dialogOptions.Name;
        
        var scaleValues = dialogOptions.GetViewScales();
        var scaleStrings = dialogOptions.GetViewScaleStrings();
        // Value i and string i are paired into one Scale, so the two lists must have the same
        // length.
        if (scaleValues.Count != scaleStrings.Count)
        {
            throw new InvalidOperationException("The number of scale values does not match the number of scale display strings.");
        }
        for (int i = 0; i < scaleValues.Count; i++)
        {
            var scale = new Scale(scaleStrings[i], scaleValues[i]);
            _viewScaleChoiceInput.AddOption(scale);
        }
        // Subscribing before setting Value lets the initial selection run the handler, which sets
        // up the value box and the OK state straight away.
        _viewScaleChoiceInput.ValueChanged += _viewScaleChoiceInput_ValueChanged;
        // ViewScaleIndex indexes ChoiceOptions in the order the scales were added, so it must lie
        // in 0 to Count-1.
        _viewScaleChoiceInput.Value = _viewScaleChoiceInput.ChoiceOptions[dialogOptions.ViewScaleIndex];

        _okButton.Execute += _okButton_Execute;
    }

    private void _viewScaleChoiceInput_ValueChanged(object sender, System.EventArgs e)
    {
        var scale = _viewScaleChoiceInput.Value as Scale;
        if (scale != null)
        {
            // -1 marks free entry: the box is unlocked and keeps any text it already has, and OK
            // is disabled only if that text is empty. For any other scale, such as 50, the box is
            // locked and shows "50", and OK is enabled.
            if (scale.Value == -1)
            {
                _viewScaleValueInput.IsEnabled = true;
                if (string.IsNullOrEmpty(_viewScaleValueInput.Value))
                {
                    _okButton.IsEnabled = false;
                }
            }
            else
            {
                _viewScaleValueInput.IsEnabled = false;
                _viewScaleValueInput.Value = scale.Value.ToString();
                _okButton.IsEnabled = true;
            }
        }
    }
    
    private void _okButton_Execute(object sender, System.EventArgs e)
    {
        // Null is replaced with an empty string so the options always receive a string.
        _dialogOptions.Name = _nameInput.Value ?? "";
        _dialogOptions.Scale = _viewScaleValueInput.Value ?? "";
        
        var errorType = _dialogOptions.ValidateAndSave();
        // None leaves the dialog open unchanged. Success closes it with result 1. Each validation
        // error focuses the control at fault. Any other value falls through and does nothing.
        switch(errorType)
        {
            case NewDraftingViewDialogOptions.ErrorType.None:
                return;
            case NewDraftingViewDialogOptions.ErrorType.Success:
                Close(1);
                return;
            case NewDraftingViewDialogOptions.ErrorType.ViewNameDuplicate:
                SetFocus(_nameInput.Id);
                return;
            case NewDraftingViewDialogOptions.ErrorType.ScaleNotNumericValue:
                SetFocus(_viewScaleValueInput.Id);
                return;
        }
    }

    internal NewDraftingViewDialog()
    {
        _contentRoot = new Stack
        {
            IsSharedSizeScope = true,
            Spacing = Spacing.Window
        };
        _actionContentRoot = new Stack
        {
            Orientation = Orientation.Horizontal,
            HorizontalAlignment = HorizontalAlignment.Right,
            Spacing = Spacing.Button
        };
        ResizeMode = DialogResizeMode.NoResize;
        HasBottomPadding = HasTopPadding = true;
        Id = "Dialog_Essentials_NewDraftingView";
        Title = Resource.NewDraftingViewDialog_String_WindowTitle;
        _okButton = new SimpleCommand
        {
            Id = "IDOK",
            Caption = Resource.General_OKString,
            IsDefault = true,
        };
        _cancelButton = new SimpleCommand
        {
            Id = "IDCANCEL",
            Caption = Resource.General_CancelString,
            IsCancel = true,
        };
        _nameInput = new TextInput
        {
            Id = "Control_Essentials_NewDraftingViewName",
        };
        _viewScaleValueInput = new TextInput
        {
            Id = "Control_Essentials_NewDraftingViewScaleValue",
        };
        _viewScaleChoiceInput = new ChoiceInput
        {
            Id = "Control_Essentials_NewDraftingViewScale",
        };
        // OK stays enabled while either box holds non-whitespace text. The box being edited is
        // checked by its live editing text and the other by its committed Value, so an empty name
        // with the value "50" still enables OK.
        _nameInput.EditingTextChanged += delegate
        {
            _okButton.IsEnabled = !string.IsNullOrWhiteSpace(_nameInput.GetEditingText()) || !string.IsNullOrWhiteSpace(_viewScaleValueInput.Value);
        };
        _viewScaleValueInput.EditingTextChanged += delegate
        {
            _okButton.IsEnabled = !string.IsNullOrWhiteSpace(_viewScaleValueInput.GetEditingText()) || !string.IsNullOrWhiteSpace(_nameInput.Value);
        };
        _contentRoot.AddItem(new Field(Resource.NewDraftingViewDialog_String_Name, _nameInput, SharedSizeGroup));
        _contentRoot.AddItem(new Field(Resource.NewDraftingViewDialog_String_Scale, _viewScaleChoiceInput, SharedSizeGroup));
        _contentRoot.AddItem(new Field(Resource.NewDraftingViewDialog_String_ScaleValue, _viewScaleValueInput, SharedSizeGroup));
        _actionContentRoot.AddItem(_okButton);
        _actionContentRoot.AddItem(_cancelButton);
        Content = _contentRoot;
        ActionContent = _actionContentRoot;
        // Focus is set after rendering so the name box receives the initial keyboard focus.
        ContentRendered += delegate
        {
            SetFocus(_nameInput.Id);
        };
    }

    /// <summary>
    /// Pairs the display text with its numeric scale. ToString returns DisplayName, so anything
    /// that renders the option as text shows that string.
    /// </summary>
    public class Scale
    {
        public string DisplayName { get; set; }
    
        public int Value { get; set; }

        public Scale(string name, int value)
        {
            DisplayName = name;
            Value = value;
        }
    
        public override string ToString()
        {
            return DisplayName;
        }
    }
}
