/*
 * WPF multi-binding converters that turn several bound view-model values into either a bool that
 * enables a control or a Visibility that shows or hides a warning. Each converter returns a
 * fallback value when its inputs are missing: null, too few, or DependencyProperty.UnsetValue.
 * Each converter is one-way, and ConvertBack throws NotSupportedException. Once the inputs are
 * present, a numbering schema in use forces the disabled or hidden result in every converter. Only
 * the sequence converter inspects the template list, which it groups by category and output
 * parameter to decide whether the chosen output parameter is targeted within the current scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using Autodesk.Revit.DB;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;
using Properties = NumberingUI.Properties;
namespace Autodesk.NumberingUI.GUI
{
  /// <summary>
  /// Decides whether a sequence can be numbered from nine bound values, read in this order:
  /// identical-document flag, scope index, scope categories, schema-in-use flag, output parameter,
  /// output parameter warning, filter status, template collection and template status text.
  /// </summary>
  public class EnableNumberingSequenceConvertor : IMultiValueConverter
  {
    public Object Convert(Object[] values, System.Type targetType, Object parameter, System.Globalization.CultureInfo culture)
    {
      // Only the first nine slots are tested, so the binding must supply at least nine values, and
      // any null slot gives false.
      if (values == null || values[0] == null || values[1] == null || values[2] == null || values[3] == null || values[4] == null || values[5] == null || values[6] == null || values[7] == null || values[8] == null)
      {
        return false;
      }

      if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue || values[2] == DependencyProperty.UnsetValue
        || values[3] == DependencyProperty.UnsetValue || values[4] == DependencyProperty.UnsetValue || values[5] == DependencyProperty.UnsetValue
        || values[6] == DependencyProperty.UnsetValue || values[7] == DependencyProperty.UnsetValue || values[8] == DependencyProperty.UnsetValue)
      {
        return false;
      }

      bool documentIsIdentical = (bool)values[0];
      int scopeIndex = (int)values[1];
      // Copies of the bound lists are taken, so the LINQ queries below run over snapshots rather
      // than the live collections.
      List<BuiltInCategory> scope = new List<BuiltInCategory>((List<BuiltInCategory>)values[2]);
      bool isNumberingSchemaInUse = (bool)values[3];
      NumberingParameter outputParam = (NumberingParameter)values[4];
      string outputParamWarning = (string)values[5];
      string filterStatus = (string)values[6];
      List<NumberingTemplateInfo> templates = new List<NumberingTemplateInfo>((ObservableCollection<NumberingTemplateInfo>)values[7]);
      string templateStatus = (string)values[8];

      int emptyOutputParamPriority = int.MaxValue;

      // The first run of digits in the template status text is read as the current maximum
      // priority; for example, a status containing 3 gives 3, and zero disables the sequence.
      int CurrMaxPriority = int.Parse(Regex.Match(templateStatus, @"\d+").Value);
      if (CurrMaxPriority == 0)
      {
        return false;
      }

      if (isNumberingSchemaInUse)
      {
        return false;
      }

      if (!documentIsIdentical)
      {
        return false;
      }

      // A warning text equal to either of these two template status resources disables the
      // sequence.
      if (outputParamWarning == Properties.Resource1.String_NumberingDialogTemplateStatusEnabledNA
           || outputParamWarning == Properties.Resource1.String_NumberingDialogTemplateStatusDisabled)
      {
        return false;
      }

      // Keeps templates that share at least one category with the scope, then only the enabled
      // ones; both queries are deferred until the loop below enumerates them.
      var containingTemplates = templates.Where(
                  template => template.Categories.Intersect(scope).Any());
      var enabledContTemplates = containingTemplates.Where(
                  template => template.Enabled);

      // Maps each (category, output parameter id) pair to the lowest priority among the enabled
      // templates that write it.
      Dictionary<(BuiltInCategory category, ElementId paramId), int> PriorityMatrix = new Dictionary<(BuiltInCategory category, ElementId paramId), int>();

      foreach (var template in enabledContTemplates)
      {
        var param = template._NumberingOutputParameter.ParameterId;
        string scopes = template.Scopes;
        foreach (var category in template.Categories)
        {
          // A first sighting seeds the pair with int.MaxValue, so the comparison below always
          // replaces the seed with the template's own priority.
          if (!PriorityMatrix.TryGetValue((category, param), out var priority))
          {
            PriorityMatrix[(category, param)] = emptyOutputParamPriority;
          }
          // Keeps the smaller number: templates with priorities 3 and then 1 on the same pair
          // leave 1.
          if (template.Priority <= PriorityMatrix[(category, param)])
          {
            PriorityMatrix[(category, param)] = template.Priority;
          }
        }
      }

      bool HasConflict = false;
      // Returns true as soon as any scope category is paired with the chosen output parameter in
      // the table, and false when none is.
      foreach (var category in scope)
      {
        if (PriorityMatrix.ContainsKey((category, outputParam.ParameterId)))
        {
          HasConflict = true;
          break;
        }
      }
      return HasConflict;

    }

    public Object[] ConvertBack(Object value, System.Type[] targetTypes, Object parameter, System.Globalization.CultureInfo culture)
    {
      throw new System.NotSupportedException();
    }

  }

  /// <summary>
  /// Enables the rules button only when no schema is in use and both the bound parameter id and the
  /// output parameter id are valid; missing inputs leave the button enabled.
  /// </summary>
  public class EnableNumberingRulesButtonConvertor : IMultiValueConverter
  {
    public Object Convert(Object[] values, System.Type targetType, Object parameter, System.Globalization.CultureInfo culture)
    {
      if (values == null || values.Length < 3)
      {
        return true;
      }

      if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue || values[2] == DependencyProperty.UnsetValue)
      {
        return true;
      }

      bool isNumberingSchemaInUse = (bool)values[0];
      ElementId paramId = (ElementId)values[1];
      NumberingParameter outputParam = (NumberingParameter)values[2];

      if (isNumberingSchemaInUse)
      {
        return false;
      }
      if (paramId == ElementId.InvalidElementId)
      {
        return false;
      }
      if (outputParam == null || outputParam.ParameterId == ElementId.InvalidElementId)
      {
        return false;
      }
      return true;
    }

    public Object[] ConvertBack(Object value, System.Type[] targetTypes, Object parameter, System.Globalization.CultureInfo culture)
    {
      throw new System.NotSupportedException();
    }

  }

  /// <summary>
  /// Shows the invalid-template warning when the first bound flag is set or the maximum priority is
  /// non-zero, unless a schema is in use; missing inputs hide the warning.
  /// </summary>
  public class DisplayWarningInvalidTemplateConverter : IMultiValueConverter
  {
    public Object Convert(Object[] values, System.Type targetType, Object parameter, System.Globalization.CultureInfo culture)
    {
      if (values == null || values.Length < 3)
      {
        return (Visibility.Hidden);
      }
      if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue || values[2] == DependencyProperty.UnsetValue)
      {
        return (Visibility.Hidden);
      }
      bool BuiltIn_NumScheme = (bool)values[0];
      bool IsSchemaInUse = (bool)values[1];
      int maxPriority = (int)values[2];

      if (IsSchemaInUse)
      {
        return (Visibility.Hidden);
      }

      if (BuiltIn_NumScheme || maxPriority != 0)
      {
        return (Visibility.Visible);
      }

      return (Visibility.Hidden);
    }

    public Object[] ConvertBack(Object value, System.Type[] targetTypes, Object parameter, System.Globalization.CultureInfo culture)
    {
      throw new System.NotSupportedException();
    }
  }

  /// <summary>
  /// Shows the filter warning when the filter id is InvalidElementId or the maximum priority is
  /// non-zero, with the same in-use and missing-input handling.
  /// </summary>
  public class DisplayWarningFilterConverter : IMultiValueConverter
  {
    public Object Convert(Object[] values, System.Type targetType, Object parameter, System.Globalization.CultureInfo culture)
    {
      if (values == null || values.Length < 3)
      {
        return (Visibility.Hidden);
      }
      if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue || values[2] == DependencyProperty.UnsetValue)
      {
        return (Visibility.Hidden);
      }
      ElementId currentFilterId = (ElementId)values[0];
      bool IsSchemaInUse = (bool)values[1];
      int maxPriority = (int)values[2];

      if (IsSchemaInUse)
      {
        return (Visibility.Hidden);
      }

      if (currentFilterId == ElementId.InvalidElementId || maxPriority != 0)
      {
        return (Visibility.Visible);
      }

      return (Visibility.Hidden);
    }

    public Object[] ConvertBack(Object value, System.Type[] targetTypes, Object parameter, System.Globalization.CultureInfo culture)
    {
      throw new System.NotSupportedException();
    }
  }

  /// <summary>
  /// Shows the output parameter warning when no output parameter is set or its id is
  /// InvalidElementId, unless a schema is in use.
  /// </summary>
  public class DisplayWarningOutputParamConverter : IMultiValueConverter
  {
    public Object Convert(Object[] values, System.Type targetType, Object parameter, System.Globalization.CultureInfo culture)
    {
      if (values == null || values.Length < 2)
      {
        return (Visibility.Hidden);
      }
      if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
      {
        return (Visibility.Hidden);
      }
      NumberingParameter outputParam = (NumberingParameter)values[0];
      bool IsSchemaInUse = (bool)values[1];

      if (IsSchemaInUse)
      {
        return Visibility.Hidden;
      }
      if (outputParam == null || outputParam.ParameterId == ElementId.InvalidElementId)
      {
        return Visibility.Visible;
      }
      return Visibility.Hidden;
    }

    public Object[] ConvertBack(Object value, System.Type[] targetTypes, Object parameter, System.Globalization.CultureInfo culture)
    {
      throw new System.NotSupportedException();
    }
  }
}
