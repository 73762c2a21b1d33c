using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.MCP.Tools.Tools.ReadModel.Model;
using ModelContextProtocol;

namespace Autodesk.MCP.Tools.Tools.ElementParameters
{
    /// <summary>
    /// Which data get_element_data returns for each element.
    /// </summary>
    public class GetElementDataToolOutputOptions
    {
        [Description("Whether to include basic element info (name, category, family, type, level).")]
        public bool BasicElementInfo { get; set; }

        [Description("Whether to include the element's class name.")]
        public bool ElementClass { get; set; }

        [Description("Whether to include the element's model bounding box.")]
        public bool BoundingBox { get; set; }

        [Description("Which instance parameters to include: 'None' (default), 'KeyParameters', 'SpecificParameters' or 'AllParameters'.")]
        public ParametersOutputType ParametersOutputType { get; set; }

        [Description("Names, BuiltInParameter names or shared parameter Guids of the parameters to include; only used if ParametersOutputType is 'SpecificParameters'.")]
        public List<string>? SpecificParameters { get; set; }

        [Description("Whether to include the geometry of grids.")]
        public bool GridGeometry { get; set; }

        /// <summary>
        /// The identifiers parsed from SpecificParameters by Validate.
        /// </summary>
        internal List<ParameterIdentifier> SpecificParameterIdentifiers { get; private set; } = new List<ParameterIdentifier>();

        /// <summary>
        /// Rejects a request that asks for nothing, or whose parameter list does not fit its output type.
        /// </summary>
        internal void Validate()
        {
            // Grid geometry alone counts as selected data. This check runs first, so a request
            // that selects nothing fails here before the list checks.
            if (!BasicElementInfo && !ElementClass && !BoundingBox && !GridGeometry && ParametersOutputType == ParametersOutputType.None)
                throw new McpException("The output options select no element data.");
            // A null list and an empty list both count as "no list", so an empty list is accepted
            // with any output type.
            bool hasSpecific = SpecificParameters != null && SpecificParameters.Count > 0;
            if (ParametersOutputType == ParametersOutputType.SpecificParameters && !hasSpecific)
                throw new McpException("SpecificParameters must list at least one parameter when ParametersOutputType is 'SpecificParameters'.");
            if (ParametersOutputType != ParametersOutputType.SpecificParameters && hasSpecific)
                throw new McpException("SpecificParameters is only used when ParametersOutputType is 'SpecificParameters'.");
            // Whitespace entries are rejected before parsing, so ParameterIdentifier is never
            // built from a blank name.
            if (SpecificParameters != null && SpecificParameters.Any(string.IsNullOrWhiteSpace))
                throw new McpException("SpecificParameters cannot contain empty names.");
            // Always reassigned, so a later Validate replaces earlier identifiers. The result is
            // empty when no list was given.
            SpecificParameterIdentifiers = (SpecificParameters ?? new List<string>()).Select(p => new ParameterIdentifier(p)).ToList();
        }
    }
}
