using System;
using Autodesk.Revit.GeneratedUi.Framework.Automation;

namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel
{
  /// <summary>
  /// The definition of text hyperlink.
  /// The actual UIs is CommandLink.
  /// </summary>
  public class HyperlinkText : Item, ICommandUiAccessor
  {
    private string _text = string.Empty;

    /// <summary>
    /// The event triggered after the hyperlink text being clicked.
    /// </summary>
    public event EventHandler? Execute;

    /// <summary>
    /// The attribute to inform the data binding for the text command source.
    /// </summary>
    public string Text
    {
      get => _text;
      set
      {
        if (_text != value)
        {
          _text = value;
          NotifyPropertyChanged();
        }
      }
    }

    /// <inheritdoc />
    void ICommandUiAccessor.RaiseExecute(object? sender, EventArgs e)
    {
      // Clicks on a disabled link are dropped, so Execute handlers never run while IsEnabled is
      // false.
      if (!IsEnabled)
      {
        return;
      }

      // The original sender is passed on instead of this item.
      Execute?.Invoke(sender, e);
    }

    public override string ToString()
    {
      // An empty or whitespace Text falls back to the base display text.
      return !string.IsNullOrWhiteSpace(Text) ? Text : base.ToString()!;
    }

    /// <inheritdoc />
    protected sealed override Type GetKnownType()
    {
      return typeof(HyperlinkText);
    }
  }
}
