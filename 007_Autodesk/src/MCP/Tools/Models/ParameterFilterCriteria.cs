/*
 * Describes a parameter filter as it arrives from a tool call and turns it into an internal form
 * keyed by a ParameterIdentifier. The public criteria hold the parameter as a raw string.
 * ToParameterIdentifierFilterCriteria runs Validate first and only then wraps the name, so the
 * internal criteria are built only from input that passed the checks. Value and ComparisonType
 * come from the shared abstract base.
 */
using System.ComponentModel;
using Autodesk.MCP.Tools.Tools.ElementParameters;
using ModelContextProtocol;

namespace Autodesk.MCP.Tools.Models
{
    public abstract class ParameterFilterCriteriaBase
    {
        [Description("Value to compare against. For element parameters like LEVEL_PARAM, it's the id; floating value parameters (like WINDOW_HEIGHT) are in feet")]
        public string? Value { get; set; } = default;

        [Description("Comparison type: value of ComparisonOperator enum")]
        public ComparisonOperator ComparisonType { get; set; } = ComparisonOperator.Contains;
    }

    public class ParameterFilterCriteria : ParameterFilterCriteriaBase
    {
        [Description("Exact name of the parameter to filter on, e.g. Level, or BuiltInParameter, e.g. DESIGN_OPTION_ID, or a shared parameter Guid")]
        public string? ParameterName { get; set; } = default;

        internal void Validate()
        {
            // IsDefined rejects integers outside the declared operators, for example a
            // ComparisonType cast from 6 or -1.
            if (!Enum.IsDefined(typeof(ComparisonOperator), ComparisonType))
            {
                throw new McpException($"Invalid {nameof(ParameterFilterCriteria)}.{nameof(ComparisonType)}: {ComparisonType}");
            }

            // A value that is empty or only whitespace counts as missing, so this type cannot
            // express a filter on an empty string.
            if (string.IsNullOrWhiteSpace(Value))
            {
                throw new McpException($"{nameof(ParameterFilterCriteria)}.{nameof(Value)} must not be null or whitespace.");
            }

            if (string.IsNullOrWhiteSpace(ParameterName))
            {
                throw new McpException($"{nameof(ParameterFilterCriteria)}.{nameof(ParameterName)} must not be null or whitespace.");
            }
        }

        internal ParameterIdentifierFilterCriteria ToParameterIdentifierFilterCriteria()
        {
            Validate();

            return new ParameterIdentifierFilterCriteria
            {
                ParameterIdentifier = new ParameterIdentifier(ParameterName!),
                ComparisonType = ComparisonType,
                Value = Value,
            };
        }
    }

    internal class ParameterIdentifierFilterCriteria : ParameterFilterCriteriaBase
    {
        internal ParameterIdentifier ParameterIdentifier { get; set; }
    }
}
