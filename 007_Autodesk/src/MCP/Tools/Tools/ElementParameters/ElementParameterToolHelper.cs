/*
 * Static helpers shared by the parameter tools for reading, writing and selecting Revit
 * parameters. Reading comes in three forms: a raw string for copying, a unit-formatted display
 * string, and a boxed value object. Writing goes through SetParameterValue, which parses a string
 * back by the target's storage type, so GetParameterValueString and SetParameterValue together
 * form the round trip used for copying. GetKeyParams picks a fixed list of built-in parameters
 * from an element and passes them through PruneParams, which drops parameters that repeat the same
 * information. The remaining helpers change an element's type, find the level an element stands
 * on, and give the name of a parameter's built-in enum.
 */
using Autodesk.Revit.DB;

namespace Autodesk.MCP.Tools.Tools.ElementParameters
{
    internal class ElementParameterToolHelper
    {
        /// <summary>
        /// One source parameter's value, as produced by GetParameterValueString, together with the
        /// storage type it was read from.
        /// </summary>
        internal class ParameterData
        {
            public string Value { get; set; }
            public StorageType StorageType { get; set; }
        }

        /// <summary>
        /// The built-in parameters GetKeyParams looks for, in this order. Any that an element lacks
        /// or that have no value are skipped, so one list serves door, window, view and link
        /// elements alike.
        /// </summary>
        internal static readonly BuiltInParameter[] s_commonlyImportantBuiltInParameters = new BuiltInParameter[]
        {
            BuiltInParameter.DOOR_WIDTH,
            BuiltInParameter.DOOR_HEIGHT,
            BuiltInParameter.WINDOW_WIDTH,
            BuiltInParameter.WINDOW_HEIGHT,
            BuiltInParameter.EDGE_TOP_OFFSET,
            BuiltInParameter.DOOR_SHOW_GLASS,
            BuiltInParameter.DOOR_LEAFTYPE,
            BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM,
            BuiltInParameter.INSTANCE_FREE_HOST_OFFSET_PARAM,
            BuiltInParameter.INSTANCE_SILL_HEIGHT_PARAM,
            BuiltInParameter.SECTION_COARSER_SCALE_PULLDOWN_METRIC,
            BuiltInParameter.VIEW_SCALE_PULLDOWN_METRIC,
            BuiltInParameter.VIEW_DETAIL_LEVEL,
            BuiltInParameter.VIEW_DISCIPLINE,

            BuiltInParameter.RVT_LINK_INSTANCE_IMPORT_PARAM
        };

        /// <summary>
        /// get_Parameter returns at most one parameter per built-in id. Null or valueless results
        /// are left out before the set is pruned.
        /// </summary>
        internal static ParameterSet GetKeyParams(Element element)
        {
            ParameterSet instanceParams = new ParameterSet();

            foreach (BuiltInParameter bip in s_commonlyImportantBuiltInParameters)
            {
                Parameter parameter = element.get_Parameter(bip);
                if (parameter is { HasValue: true })
                {
                    instanceParams.Insert(parameter);
                }
            }

            return PruneParams(instanceParams);
        }

        /// <summary>
        /// Works in two passes. The first pass records whether category, type and level built-ins
        /// are present. The second pass copies every parameter except the family-and-type name
        /// parameters, which are always dropped, and except the category, family or schedule-level
        /// parameters whose counterpart was seen. Example: a set holding both
        /// INSTANCE_REFERENCE_LEVEL_PARAM and SCHEDULE_LEVEL_PARAM keeps only the first.
        /// </summary>
        private static ParameterSet PruneParams(ParameterSet instanceParams)
        {
            bool hasCategoryParam = false;
            bool hasTypeParam = false;
            bool hasLevelParam = false;
            // Check which of the overlapping built-in parameters are present
            foreach (Parameter parameter in instanceParams)
            {
                var internalDefinition = parameter.Definition as InternalDefinition;
                if (internalDefinition is null) continue;

                BuiltInParameter builtInParam = internalDefinition.BuiltInParameter;
                if (builtInParam == BuiltInParameter.ELEM_CATEGORY_PARAM) hasCategoryParam = true;
                if (builtInParam == BuiltInParameter.ELEM_TYPE_PARAM) hasTypeParam = true;
                if (builtInParam == BuiltInParameter.FAMILY_LEVEL_PARAM ||
                    builtInParam == BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM) hasLevelParam = true;
            }

            // Filter out unnecessary parameters
            ParameterSet newParams = new ParameterSet();
            foreach (Parameter parameter in instanceParams)
            {
                var internalDefinition = parameter.Definition as InternalDefinition;
                // Parameters without an internal definition carry no built-in id and are always
                // kept.
                if (internalDefinition is not null)
                {
                    BuiltInParameter builtInParam = internalDefinition.BuiltInParameter;

                    if (builtInParam == BuiltInParameter.ELEM_FAMILY_AND_TYPE_PARAM ||
                        builtInParam == BuiltInParameter.SYMBOL_FAMILY_AND_TYPE_NAMES_PARAM) continue;

                    if (builtInParam == BuiltInParameter.ELEM_CATEGORY_PARAM_MT && hasCategoryParam) continue;

                    if ((builtInParam == BuiltInParameter.ELEM_FAMILY_PARAM ||
                         builtInParam == BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM) && hasTypeParam) continue;

                    if (builtInParam == BuiltInParameter.SCHEDULE_LEVEL_PARAM && hasLevelParam) continue;
                }

                newParams.Insert(parameter);
            }

            return newParams;
        }

        /// <summary>
        /// Produces the string that SetParameterValue parses back. Doubles are written in Revit's
        /// internal units with G15, so about 15 significant digits survive, and both this
        /// formatting and the later parsing use the current culture. Integers and element id values
        /// are written as plain numbers, and strings as they are. A null string or id gives empty
        /// text, and so does any exception.
        /// </summary>
        internal static string GetParameterValueString(Parameter parameter)
        {
            try
            {
                switch (parameter.StorageType)
                {
                    case StorageType.Double:
                        double doubleValue = parameter.AsDouble();
                        return doubleValue.ToString("G15");
                    case StorageType.Integer:
                        return parameter.AsInteger().ToString();
                    case StorageType.String:
                        return parameter.AsString() ?? "";
                    case StorageType.ElementId:
                        var elemId = parameter.AsElementId();
                        return elemId?.Value.ToString() ?? "";
                    default:
                        return parameter.AsValueString() ?? "";
                }
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Meant for display rather than round trips, since AsValueString applies the document's
        /// unit formatting. Returns null, never empty text, for a null parameter, a null or invalid
        /// element id, an empty formatted value, or any exception, so callers can test a single
        /// value for "nothing to show".
        /// </summary>
        internal static string GetFormattedParameterValue(Parameter parameter)
        {
            if (parameter == null) return null;

            try
            {
                // Handle ElementId that is null or invalid - we'll return null in these cases
                if (parameter.StorageType == StorageType.ElementId)
                {
                    ElementId elementId = parameter.AsElementId();
                    if (elementId == null || elementId == ElementId.InvalidElementId)
                        return null;
                }

                // For most parameters, AsValueString gives us formatted values including units
                // This works for string, double, integer, yes/no, time, and other parameter types
                string valueString = parameter.AsValueString();
                return string.IsNullOrEmpty(valueString) ? null : valueString;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the raw value boxed by storage type, with an element id reduced to its numeric
        /// Value. Unlike the two string readers, it catches no exceptions, and a null parameter
        /// throws.
        /// </summary>
        internal static object GetParameterValueObj(Parameter parameter)
        {
            // Handle most common parameter storage types
            switch (parameter.StorageType)
            {
                case StorageType.Double:
                    return parameter.AsDouble();
                case StorageType.Integer:
                    return parameter.AsInteger();
                case StorageType.String:
                    return parameter.AsString();
                case StorageType.ElementId:
                    return parameter.AsElementId()?.Value;
                default:
                    return parameter.AsValueString();
            }
        }

        /// <summary>
        /// Wraps ChangeTypeId in a result tuple. Only Revit's ArgumentException and
        /// InvalidOperationException become a false result; other exceptions propagate to the
        /// caller. On failure the returned id is InvalidElementId.
        /// </summary>
        internal static (bool Success, string Message, ElementId NewElemId) ChangeType(Element element, long newTypeId)
        {
            try
            {
                ElementId newElemId = element.ChangeTypeId(new ElementId(newTypeId));
                return (true, $"Change type to '{newTypeId}'", newElemId);
            }
            catch (Autodesk.Revit.Exceptions.ApplicationException ex) when (ex is Autodesk.Revit.Exceptions.ArgumentException or Autodesk.Revit.Exceptions.InvalidOperationException)
            {
                return (false, $"Unexpected error changing type: {ex.Message}", ElementId.InvalidElementId);
            }
        }

        /// <summary>
        /// Writes a string value by parsing it for the matching parameter's storage type. Every
        /// failure comes back as a false result with a message rather than an exception. The cases
        /// are: no parameter by that name, all matches read-only, unparsable text, an unsupported
        /// storage type, a Revit InvalidOperationException, Set returning false, or any other
        /// exception caught by the outer handler.
        /// </summary>
        internal static (bool Success, string Message) SetParameterValue(Element element, string parameterName, string value)
        {
            try
            {
                // Get parameters and check if there is any
                IList<Parameter> parameters = element.GetParameters(parameterName);
                if (parameters.Count == 0)
                {
                    return (false, $"Parameter '{parameterName}' not found");
                }

                // Select the first non-read-only parameter
                Parameter param = parameters.Where(p => !p.IsReadOnly).FirstOrDefault();
                if (param == null)
                {
                    return (false, $"Parameter '{parameterName}' is read-only");
                }

                // Set the value based on storage type
                bool success = false;
                try
                {
                    switch (param.StorageType)
                    {
                        case StorageType.Double:
                            // Parsing uses the current culture, matching GetParameterValueString's
                            // formatting. A value such as "1.5" therefore only parses where the
                            // dot is the decimal separator.
                            if (double.TryParse(value, out double doubleValue))
                            {
                                success = param.Set(doubleValue);
                            }
                            else
                            {
                                return (false, $"Invalid numeric value '{value}' for parameter '{parameterName}'");
                            }
                            break;

                        case StorageType.Integer:
                            if (int.TryParse(value, out int intValue))
                            {
                                success = param.Set(intValue);
                            }
                            else
                            {
                                return (false, $"Invalid integer value '{value}' for parameter '{parameterName}'");
                            }
                            break;

                        case StorageType.String:
                            // String parameters take the text unchanged, including empty text.
                            success = param.Set(value);
                            break;

                        case StorageType.ElementId:
                            // GetParameterValueString writes an element id as its numeric Value,
                            // which parses back here as a long.
                            if (long.TryParse(value, out long elementIdValue))
                            {
                                success = param.Set(new ElementId(elementIdValue));
                            }
                            else
                            {
                                return (false, $"Invalid element Id '{value}' for parameter '{parameterName}'.");
                            }
                            break;

                        default:
                            return (false, $"Unsupported parameter storage type '{param.StorageType}' for parameter '{parameterName}'");
                    }
                }
                catch (Autodesk.Revit.Exceptions.InvalidOperationException ex)
                {
                    return (false, $"Failed to set parameter '{parameterName}': {ex.Message}");
                }

                // Return results
                if (success)
                {
                    return (true, $"Set parameter '{parameterName}' to '{value}'");
                }
                else
                {
                    // Set returned false without throwing. The rejected value is reported and not
                    // retried.
                    return (false, $"Parameter '{parameterName}' rejected the value '{value}'. The parameter may have constraints or the value may be out of range.");
                }
            }
            catch (Exception ex)
            {
                return (false, $"Unexpected error setting parameter '{parameterName}': {ex.Message}");
            }
        }

        /// <summary>
        /// The level an element stands on: its own level, else the level its level parameter names;
        /// null for an element without one.
        /// </summary>
        internal static Level? GetElementLevel(Element element)
        {
            // The element's own LevelId is tried first. After that come FAMILY_LEVEL_PARAM,
            // INSTANCE_REFERENCE_LEVEL_PARAM and SCHEDULE_LEVEL_PARAM, in that order. The first id
            // that resolves to a Level wins, and ids pointing at anything else are passed over.
            if (element.Document.GetElement(element.LevelId) is Level level)
                return level;
            foreach (BuiltInParameter builtIn in new[] { BuiltInParameter.FAMILY_LEVEL_PARAM, BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM, BuiltInParameter.SCHEDULE_LEVEL_PARAM })
            {
                if (element.get_Parameter(builtIn) is Parameter parameter && parameter.StorageType == StorageType.ElementId &&
                    element.Document.GetElement(parameter.AsElementId()) is Level parameterLevel)
                    return parameterLevel;
            }
            return null;
        }

        /// <summary>
        /// Returns the BuiltInParameter enum name, such as "DOOR_WIDTH". Returns null when the
        /// definition is not internal or its built-in id is INVALID.
        /// </summary>
        internal static string GetBuiltInParam(Parameter parameter)
        {
            var internalDefinition = parameter.Definition as InternalDefinition;
            var builtInParameter = internalDefinition?.BuiltInParameter;
            return builtInParameter == null || builtInParameter == BuiltInParameter.INVALID ? null : builtInParameter.ToString();
        }
    }
}
