using System;
using System.Linq;
using System.Text;
using Autodesk.Revit.GeneratedUi.Framework.ViewModel.Abstract;

namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel
{
  /// <summary>
  /// The class that provides choice input.
  /// In the generic parameters, the first one is the item "T" while the second one is listing.
  /// </summary>
  public class ChoiceInput : ChoiceInputBase<object, object?>
  {
    private ChoiceInputKind _kind;

    /// <summary>
    /// The kind of the ChoiceInput which can be Dropdown, HorizontalRadioGroup or VerticalRadioGroup.
    /// </summary>
    public ChoiceInputKind Kind
    {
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

    /// <inheritdoc />
    public override string? ValueToString(object? value)
    {
      // Base-type values are written as plain text; other values are written as "index;text", e.g.
      // the third option named Wall becomes "2;Wall".
      if (IsBaseType(value))
      {
        return value?.ToString();
      }
      else
      {
        var valueStr = new StringBuilder();
        // IndexOf gives -1 for a value not among the options; such a value has no index to write.
        int index = ChoiceOptions.IndexOf(value);
        if (index < 0)
        {
          return null;
        }
        var itemStr = ChoiceOptions[index].ToString();
        valueStr.Append(index).Append(';').Append(itemStr);
        return valueStr.ToString();

      }
    }
 
    /// <inheritdoc />
    public override bool TryStringToValue(string? text, out object? value)
    {
      value = null;
      if (text is null)
      {
        return false;
      }

      var txtParts = text.Split(';');
      // Text without ';' is matched by option display text, and the first match wins when names
      // repeat.
      if (txtParts.Length == 1)
      {
        var str = txtParts[0];
        foreach (var item in ChoiceOptions)
        {
          if (item.ToString() == str)
          {
            value = item;
            return true;
          }
        }
      }
      else
      {
        // Only exactly two parts are accepted, and only the index is used; the text after ';' is
        // ignored. For example, "1;Door" selects option 1 whatever its name.
        if ((txtParts.Length == 2) && int.TryParse(txtParts[0], out int idx) && (idx >= 0) && (idx < ChoiceOptions.Count))
        {
          value = ChoiceOptions[idx];
          return true;
        }
      }
      return false;                 
    }

    /// <summary>
    /// The default constructor of the class.
    /// </summary>
    public ChoiceInput()
    {
    }
  }
}
