using System;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using Autodesk.Revit.GeneratedUi.Framework.Automation;
using Autodesk.Revit.GeneratedUi.Framework.DialogModel;

namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel
{
  /// <summary>
  /// The definition of the general boolean input.
  /// The actual UIs are CheckBox (for boolean input) and BistateCheckBox (for boolean and nullable input).
  /// </summary>
  public class BooleanInput : ValueInput<bool>
  {
    private BooleanInputKind _kind;
    private string _caption = "";

    /// <summary>
    /// The kind of the BooleanInput either for Boolean input or Nullable&lt;Boolean&gt; input.
    /// </summary>
    public BooleanInputKind Kind
    {
      // The same bool value type hosts both two-state and three-state check boxes; Kind picks the
      // UI.
      get => _kind;
      set
      {
        if (_kind != value)
        {
          _kind = value;
          NotifyPropertyChanged();
        }
      }
    }

    /// <summary>
    /// Gets or sets a caption of the widget.
    /// </summary>
    public string Caption
    {
      get => _caption;
      set
      {
        // Caption starts as an empty string rather than null.
        if (_caption != value)
        {
          _caption = value;
          NotifyPropertyChanged();
        }
      }
    }

    /// <inheritdoc />
    protected override Type GetKnownType()
    {
      return typeof(BooleanInput);
    }
  }
}
