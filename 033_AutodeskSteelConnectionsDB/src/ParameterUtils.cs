using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// Reads a parameter's value as the type the caller expects.
  /// </summary>
  internal static class ParameterUtils
  {
    /// <summary>The value as a double, integer, text or element id; the type's default for a missing parameter or another type.</summary>
    internal static T GetParameterValue<T>(Parameter parameter)
    {
      if (parameter == null)
        return default(T);
      object value = null;
      if (typeof(T) == typeof(double))
        value = parameter.AsDouble();
      else if (typeof(T) == typeof(int))
        value = parameter.AsInteger();
      else if (typeof(T) == typeof(string))
        value = parameter.AsString();
      else if (typeof(T) == typeof(ElementId))
        value = parameter.AsElementId();
      return value is T typed ? typed : default(T);
    }
  }
}
