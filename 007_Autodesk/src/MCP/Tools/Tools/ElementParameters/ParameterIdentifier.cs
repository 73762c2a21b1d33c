/*
 * Parses a text identifier into one of three kinds (GUID, BuiltInParameter name, or parameter
 * name) and uses it to fetch or recognise a Revit parameter. The constructor decides the kind once
 * and sets only the field for that kind. The getters keep this rule by throwing when asked for
 * another kind. GetParameter looks a parameter up on an element, while Matches tests a parameter
 * already in hand.
 */
using System;
using Autodesk.Revit.DB;
using ModelContextProtocol;

namespace Autodesk.MCP.Tools.Tools.ElementParameters
{
    /// <summary>
    /// Represents a parameter identifier that can be either:
    /// - a Name
    /// - a BuiltInParameter
    /// - a Guid
    /// 
    /// It is parsed from string using the constructor taking a string value.
    /// </summary>
    internal class ParameterIdentifier
    {
        internal ParameterIdentifierKind Kind { get; }
        private readonly string m_name;
        private readonly BuiltInParameter m_builtInParameter;
        private readonly Guid m_guid;

        internal ParameterIdentifier(string value)
        {
            // Null, empty and whitespace-only input is rejected; any other input is trimmed before
            // parsing.
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new ArgumentException("Parameter identifier cannot be null or whitespace.", nameof(value));
            }

            string trimmed = value.Trim();
            Guid guid;
            BuiltInParameter builtInParameter;
            // GUID parsing is tried first, so a GUID-shaped string is never treated as a name.
            if (Guid.TryParse(trimmed, out guid))
            {
                Kind = ParameterIdentifierKind.Guid;
                m_guid = guid;
            }
            else if (Enum.TryParse(trimmed, true, out builtInParameter) && Enum.IsDefined(typeof(BuiltInParameter), builtInParameter))
            {
                // Enum names match case-insensitively. A numeric string also parses, and IsDefined
                // keeps it only when that number is a defined member; otherwise the input falls
                // back to a name.
                Kind = ParameterIdentifierKind.BuiltInParameter;
                m_builtInParameter = builtInParameter;
            }
            else
            {
                // Any other input is taken as a parameter name; for example, " Width " becomes the
                // Name "Width".
                Kind = ParameterIdentifierKind.Name;
                m_name = trimmed;
            }
        }

        internal string GetName()
        {
            if (Kind != ParameterIdentifierKind.Name)
            {
                throw new InvalidOperationException("Parameter identifier is not a Name.");
            }
            return m_name;
        }

        internal BuiltInParameter GetBuiltInParameter()
        {
            if (Kind != ParameterIdentifierKind.BuiltInParameter)
            {
                throw new InvalidOperationException("Parameter identifier is not a BuiltInParameter.");
            }
            return m_builtInParameter;
        }

        internal Guid GetGuid()
        {
            if (Kind != ParameterIdentifierKind.Guid)
            {
                throw new InvalidOperationException("Parameter identifier is not a Guid.");
            }
            return m_guid;
        }

        internal Parameter GetParameter(Element element)
        {
            switch (Kind)
            {
                case ParameterIdentifierKind.Name:
                    // This lookup goes through LookupParameter, whereas Matches compares names
                    // ignoring case.
                    return element.LookupParameter(GetName());
                case ParameterIdentifierKind.BuiltInParameter:
                    return element.get_Parameter(GetBuiltInParameter());
                case ParameterIdentifierKind.Guid:
                    return element.get_Parameter(GetGuid());
                default:
                    throw new McpException($"Invalid {nameof(ParameterIdentifierKind)}: {Kind}");
            }
        }

        internal bool Matches(Parameter parameter)
        {
            switch (Kind)
            {
                case ParameterIdentifierKind.Name:
                    // The comparison is ordinal and case-insensitive, so "width" matches "Width";
                    // a null definition never matches.
                    return string.Equals(
                        parameter.Definition?.Name,
                        GetName(),
                        StringComparison.OrdinalIgnoreCase);
                case ParameterIdentifierKind.BuiltInParameter:
                    // Only internal definitions carry a BuiltInParameter, so a parameter with any
                    // other definition never matches this kind.
                    return parameter.Definition is InternalDefinition internalDefinition
                        && internalDefinition.BuiltInParameter == GetBuiltInParameter();
                case ParameterIdentifierKind.Guid:
                    // A non-shared parameter is rejected before its GUID is read.
                    return parameter.IsShared && parameter.GUID == GetGuid();
                default:
                    throw new McpException($"Invalid {nameof(ParameterIdentifierKind)}: {Kind}");
            }
        }
    }
}
