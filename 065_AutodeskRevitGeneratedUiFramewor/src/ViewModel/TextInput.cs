using Autodesk.Revit.GeneratedUi.Framework.ViewModel.Abstract;
using System;

namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel;

public class TextInput : ValueInput<string>, ITextInputUiAccessor
{
    private string _editingText;

    /// <summary>
    /// When true, the UI replicates WPF TextBox's "select all on focus" behaviour.
    /// The actual selection call is made by the UI (WPF factory) — this flag simply
    /// carries the intent through the view model so the UI can act on it.
    /// Defaults to true.
    /// </summary>
    public bool SelectAllOnFocus { get; init; } = true;

#if !GENERATEDUI_INTERNAL
    /// <summary>
    /// The editing text for this text input. This is the text being typed in the textbox
    /// and it replays into this object if it's a simple text input from the UI player
    /// rather than the `Value` property which is the actual value of the input control.
    /// </summary>
    public event EventHandler EditingTextChanged;

    /// <summary>
    /// Gets the editing text for this text input. This is the text being typed in the textbox
    /// and it replays into this object if it's a simple text input from the UI player
    /// rather than the `Value` property which is the actual value of the input control.
    /// </summary>
    public string GetEditingText()
    {
        return _editingText;
    }
#endif

    string ITextInputUiAccessor.EditingText
    {
        get => _editingText;
        set
        {
            if (_editingText != value)
            {
                _editingText = value;
                NotifyPropertyChanged(nameof(ITextInputUiAccessor.EditingText));
#if !GENERATEDUI_INTERNAL
            // Tell any UI watcher that the editing text changed.
            EditingTextChanged?.Invoke(this, EventArgs.Empty);
#endif
            }
        }
    }

    protected sealed override Type GetKnownType() { return typeof(TextInput); }
}
