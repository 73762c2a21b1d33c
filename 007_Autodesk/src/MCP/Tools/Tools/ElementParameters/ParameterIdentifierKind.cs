using System.ComponentModel;

namespace Autodesk.MCP.Tools.Tools.ElementParameters
{
    /// <summary>
    /// Set once in the ParameterIdentifier constructor. Only the getter matching the kind can be
    /// called.
    /// </summary>
    [Description("How the specific parameter identifier string was parsed.")]
    internal enum ParameterIdentifierKind
    {
        Name, // parameter name
        BuiltInParameter, // BuiltInParameter enum value name
        Guid // shared parameter GUID
    }
}
