/*
 * Holds the string conversion shared by the parameter tools. GetParameterValue turns any parameter
 * into text, and SetParameterValue parses text back according to the storage type of the target
 * parameter. Both report problems as return values rather than exceptions, so callers can loop
 * over many elements and keep going. SetParameterValue writes to the document, so callers open a
 * Revit transaction before calling it.
 */
using System;
using Autodesk.Revit.DB;

namespace Autodesk.Assistant.Tools.Tools.ElementParameters
{
    /// <summary>
    /// Shared utility methods for parameter tools
    /// </summary>
    internal class ElementParameterToolHelper
    {
        #region Internal Classes

        /// <summary>
        /// This is a snapshot of a source parameter used by CopyParametersTool: the text value plus
        /// the storage type it was read from.
        /// </summary>
        internal class ParameterData
        {
            public string Value { get; set; }
            public StorageType StorageType { get; set; }
        }

        #endregion

        #region Parameter-related Methods

        /// <summary>
        /// Gets parameter value as string regardless of storage type
        /// </summary>
        internal static string GetParameterValue(Parameter parameter)
        {
            try
            {
                switch (parameter.StorageType)
                {
                    // A Double is returned as the raw AsDouble number, not the display-formatted
                    // string.
                    case StorageType.Double:
                        double doubleValue = parameter.AsDouble();
                        return doubleValue.ToString();

                    case StorageType.Integer:
                        return parameter.AsInteger().ToString();

                    case StorageType.String:
                        // A null string value becomes "", so "no value" and an empty string look
                        // the same to callers.
                        return parameter.AsString() ?? "";

                    case StorageType.ElementId:
                        ElementId elementId = parameter.AsElementId();
                        // An ElementId is written as its numeric Value, which is the form
                        // SetParameterValue parses back with long.TryParse.
                        return elementId?.Value.ToString() ?? "";

                    case StorageType.None:
                    default:
                        // StorageType.None and any other type fall back to the display string.
                        return parameter.AsValueString() ?? "";
                }
            }
            catch
            {
                // Any read failure yields "" instead of throwing, so one bad parameter does not
                // stop a caller that is listing many.
                return "";
            }
        }

        /// <summary>
        /// Sets a parameter value on an element
        /// </summary>
        internal static string SetParameterValue(Element element, string parameterName, string value, bool isTypeParameter, Document doc)
        {
            // Every return starts with "Success" or "Error", and callers test only that prefix, so
            // any new message must keep one of the two.
            try
            {
                Parameter param = null;

                // Get the parameter (instance or type)
                if (isTypeParameter)
                {
                    // A type parameter is looked up on the element's type, and changing it affects
                    // every element of that type. An element without a type gives a null param and
                    // the "not found" error below.
                    ElementType elementType = doc.GetElement(element.GetTypeId()) as ElementType;
                    param = elementType?.LookupParameter(parameterName);
                }
                else
                {
                    param = element.LookupParameter(parameterName);
                }

                if (param == null)
                {
                    return $"Error: Parameter '{parameterName}' not found";
                }

                // A read-only parameter is refused before any parsing, so the value is never
                // checked for it.
                if (param.IsReadOnly)
                {
                    return $"Error: Parameter '{parameterName}' is read-only";
                }

                bool setResult = false;

                try
                {
                    switch (param.StorageType)
                    {
                        case StorageType.Double:
                            // For example, "12.5" parses and is passed on as 12.5, while "abc"
                            // returns the invalid numeric error without touching the parameter.
                            if (double.TryParse(value, out double doubleValue))
                            {
                                setResult = param.Set(doubleValue);
                            }
                            else
                            {
                                return $"Error: Invalid numeric value '{value}' for parameter '{parameterName}'";
                            }
                            break;

                        case StorageType.Integer:
                            // "3" sets 3, but "3.0" fails int.TryParse and returns an error.
                            if (int.TryParse(value, out int intValue))
                            {
                                setResult = param.Set(intValue);
                            }
                            else
                            {
                                return $"Error: Invalid integer value '{value}' for parameter '{parameterName}'";
                            }
                            break;

                        case StorageType.String:
                            // String parameters take the value exactly as given, with no parsing.
                            setResult = param.Set(value);
                            break;

                        case StorageType.ElementId:
                            if (long.TryParse(value, out long elementIdValue))
                            {
                                setResult = param.Set(new ElementId(elementIdValue));
                            }
                            else
                            {
                                return $"Error: Invalid element ID '{value}' for parameter '{parameterName}'";
                            }
                            break;

                        case StorageType.None:
                        default:
                            // No parser exists for this storage type, so an error is returned and
                            // no write is attempted.
                            return $"Error: Unsupported parameter storage type '{param.StorageType}' for parameter '{parameterName}'";
                    }
                }
                catch (Exception ex)
                {
                    // An exception from Set becomes an Error message, so it does not reach the
                    // caller's transaction handling.
                    return $"Error: Failed to set parameter '{parameterName}': {ex.Message}";
                }

                // Set can return false without throwing; that case is reported as a rejected
                // value.
                if (setResult)
                {
                    return $"Success: Set parameter '{parameterName}' to '{value}'";
                }
                else
                {
                    return $"Error: Parameter '{parameterName}' rejected the value '{value}'. The parameter may have constraints or the value may be out of range.";
                }
            }
            catch (Exception ex)
            {
                return $"Error: Unexpected error setting parameter '{parameterName}': {ex.Message}";
            }
        }

        #endregion
    }
}
