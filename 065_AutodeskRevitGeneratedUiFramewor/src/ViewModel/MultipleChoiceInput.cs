using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.GeneratedUi.Framework.ViewModel.Abstract;

namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel
{
  /// <summary>
  /// The class to provide multiple-selection input. In the generic type, the first type is the option "T"
  /// while the second one is for the listing.
  /// </summary>
  public class MultipleChoiceInput : ChoiceInputBase<object, List<object?>>
  {
    /// <summary>
    /// The default constructor of the class.
    /// </summary>
    public MultipleChoiceInput()
    {
      // Starts with an empty list so the value is never null after construction.
      Value = [];
    }

    /// <summary>
    /// For a complex definition of the "item", the value in List to be serialized/deserialized is in '[xx|xx]' format.
    /// To distinguish with the normal string individual, must to use a complex definition.
    /// </summary>
    private const string ArraySeparator = "&amp;";

    /// <inheritdoc />
    public override string ValueToString(List<object?>? values)
    {
      if (values is null || values.Count == 0)
      {
        return string.Empty;
      }

      var sb = new StringBuilder();
      // Plain text is used only if every option is a base type; one complex option switches all
      // entries to the "[index|text]" form.
      bool useBaseType = ChoiceOptions.All(option => IsBaseType(option));
      if (!useBaseType)
      {
        // Entries that are not among the options cannot be written in the index form.
        values = values.Where(v => ChoiceOptions.IndexOf(v) >= 0).ToList();
      }

      for (int i = 0; i < values.Count; i++)
      {
        var value = values[i];
        if (useBaseType)
        {
          sb.Append(value?.ToString());
        }
        else
        {
          // Values missing from the options were dropped above, so the index is valid.
          int index = ChoiceOptions.IndexOf(value);
          string itemStr = ChoiceOptions[index].ToString()!;
          sb.Append('[').Append(index).Append('|').Append(itemStr).Append(']');
        }

        if (i < values.Count - 1)
        {
          // Entries are joined with this separator and none comes after the last, e.g.
          // "[0|A]&amp;[2|C]".
          sb.Append(ArraySeparator);
        }
      }

      return sb.ToString();
    }

    /// <inheritdoc />
    public override bool TryStringToValue(string? text, out List<object?> value)
    {
      value = new List<object?>();
      // Null or empty text parses as an empty selection and counts as success.
      if (string.IsNullOrEmpty(text))
      {
        return true;
      }

      var parts = text.Split(ArraySeparator);
      foreach (var part in parts)
      {
        // Blank segments, such as those from a trailing separator, are skipped, not treated as
        // errors.
        if (string.IsNullOrWhiteSpace(part))
        {
          continue;
        }

        object? itemValue;        
        itemValue = IsComplexTypeFormat(part) ? ParseComplexType(part) : ParseBaseType(part);        
        if (itemValue is null)
        {
          // Any one unresolved entry fails the whole parse; the partly filled list is still what
          // is handed back.
          return false;
        }

        value.Add(itemValue);
      }

      return true;
    }

    /// <summary>
    /// Checks if the part comes from the complex type by its format.
    /// </summary>
    /// <param name="part">The string to represent value.</param>
    /// <return>True if the part represents a complex type rather than a string value.</return>
    private static bool IsComplexTypeFormat(string part)
    {
      // Only text wrapped in brackets uses the index form; anything else is matched by display
      // text.
      return part.StartsWith('[') && part.EndsWith(']');
    }

    private object? ParseComplexType(string part)
    {
      var content = part[1..^1]; 
      var contentSection = content.Split('|');
      // Content with extra '|' characters is rejected, so the text part cannot contain '|'.
      if (contentSection.Length != 2)
      {
        return null;
      }
      if (!int.TryParse(contentSection[0], out int idx))
      {
        return null;
      }

      if (idx < 0 || idx >= ChoiceOptions.Count)
      {
        // Out-of-range indices resolve to null, which makes the whole parse fail.
        return null;
      }

      return ChoiceOptions[idx];
    }

    private object? ParseBaseType(string part)
    {
      foreach (var item in ChoiceOptions)
      {
        // The first option whose text matches is returned.
        if (item.ToString() == part)
        {
          return item;
        }
      }
      return null;
    }
  }
}
