using System;
using Autodesk.Revit.GeneratedUi.Framework.Automation;

namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel
{
  /// <summary>
  /// The model of a hotkey label.
  /// </summary>
  public class Label : Item
  {
    private string _accessKeyTarget;
    private string _caption = string.Empty;

    /// <summary>
    /// Initializes a new instance of the <see cref="Label" /> class.
    /// </summary>
    /// <param name="caption">The caption of the label.</param>
    /// <param name="accessKeyTarget">The item which this label is applied to.</param>
    public Label(string caption, string? accessKeyTarget = null)
    {
      Caption = caption;
      // A null target is stored as given even though the property is declared non-nullable.
      AccessKeyTarget = accessKeyTarget;
    }

    /// <summary>
    /// Gets or sets the item which this label is applied to.
    /// </summary>
    public string AccessKeyTarget
    {
      get => _accessKeyTarget;
      set
      {
        if (_accessKeyTarget != value)
        {
          _accessKeyTarget = value;
          NotifyPropertyChanged();
        }
      }
    }

    /// <summary>
    /// Gets or sets the caption of the UI.
    /// </summary>
    public string Caption
    {
      get => _caption;
      set
      {
        if (_caption != value)
        {
          _caption = value;
          NotifyPropertyChanged();
        }
      }
    }

    public override string ToString()
    {
      // A whitespace caption falls back to the base display text.
      return !string.IsNullOrWhiteSpace(Caption) ? Caption : base.ToString()!;
    }

    /// <inheritdoc />
    protected sealed override Type GetKnownType()
    {
      return typeof(Label);
    }
  }
}
