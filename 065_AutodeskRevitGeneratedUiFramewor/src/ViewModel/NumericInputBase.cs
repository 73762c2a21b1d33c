using System;
using Autodesk.Revit.GeneratedUi.Framework.Automation;
using Autodesk.Revit.GeneratedUi.Framework.DialogModel;

namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel
{
  /// <summary>
  /// The logic implementation for the numeric input.
  /// </summary>
  public abstract class NumericInputBase : Item, ITextInputUiAccessor
  {
    private string? _editingText;

    /// <summary>
    /// The event triggered if the editing text changes.
    /// </summary>
    public event EventHandler? EditingTextChanged;

    /// <summary>
    /// Gets the editing text of the input.
    /// </summary>
    public string? GetEditingText()
    {
      return _editingText;
    }

    string? ITextInputUiAccessor.EditingText
    {
      get => _editingText;
      set
      {
        // Notifications fire only on a real text change.
        if (_editingText != value)
        {
          _editingText = value;
          // The notification uses the interface member's name, which is the name the view binds to
          // and the error lookup checks.
          NotifyPropertyChanged(nameof(ITextInputUiAccessor.EditingText));
          EditingTextChanged?.Invoke(this, EventArgs.Empty);
        }
      }
    }

    /// <inheritdoc />
    protected override Type GetKnownType()
    {
      return typeof(NumericInputBase);
    }
  }
}
