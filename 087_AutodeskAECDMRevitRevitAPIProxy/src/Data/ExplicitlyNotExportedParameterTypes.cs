using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace Autodesk.AECDM.Revit.RevitAPIProxy.Data
{
  /// <summary>
  /// These are being knowingly excluded due to their current limitations. We cannot export
  /// all data into the ADR Schema until the schema has caught up with the Revit data, and
  /// the work is still in progress at this time.
  /// 
  /// These identified categories will be included when they cause export failures when
  /// attempting to caputre the ADR Schema in memory from a Revit element.
  /// </summary>
  internal static class ExplicitlyNotExportedParameterTypes
  {
    /// <summary>
    /// Every entry is negative, so only built-in parameter ids can match. Positive ids, such as
    /// those of shared or project parameters, are never excluded by this list. The entries are raw
    /// integers cast to the enum, and the cast does not check that each value is defined.
    /// </summary>
    static readonly List<BuiltInParameter> ParameterTypes = [
      (BuiltInParameter)(-1114801),
      (BuiltInParameter)(-1114800),
      (BuiltInParameter)(-1114819),
      (BuiltInParameter)(-1114802),
      (BuiltInParameter)(-1153103),
      (BuiltInParameter)(-1153104),
      (BuiltInParameter)(-1013405),
      (BuiltInParameter)(-1114116),
      (BuiltInParameter)(-1114108),
      (BuiltInParameter)(-1114128),
      (BuiltInParameter)(-1114107),
      (BuiltInParameter)(-1114121),
      (BuiltInParameter)(-1114142),
      (BuiltInParameter)(-1140208),
      (BuiltInParameter)(-1153106),
      (BuiltInParameter)(-1140285),
      (BuiltInParameter)(-1140213),
      (BuiltInParameter)(-1140209),
      (BuiltInParameter)(-1140206),
      (BuiltInParameter)(-1140205),
      (BuiltInParameter)(-1140211),
      (BuiltInParameter)(-1140207),
      (BuiltInParameter)(-1114125),
      (BuiltInParameter)(-1140210),
      (BuiltInParameter)(-1140242),
      (BuiltInParameter)(-1140257),
      (BuiltInParameter)(-1140253),
      (BuiltInParameter)(-1012603),
      (BuiltInParameter)(-1012604),
      (BuiltInParameter)(-1012611)
    ];

    /// <summary>
    /// Filters the parameters results to ensure we're not including parameter types that
    /// aren't currently supported.
    /// </summary>
    /// <param name="parameter">The parameter to exclude.</param>
    /// <returns>Identifies whether the parameter is explcitly not exported.</returns>
    public static bool IsExplicitlyNotExportedParameter(IParameterProxy parameter)
    {
      // The check is a linear scan of 30 entries, called once for each parameter. A null parameter
      // throws NullReferenceException here instead of returning false.
      return ParameterTypes.Contains((BuiltInParameter) parameter.GetId());
    }
  }
}
