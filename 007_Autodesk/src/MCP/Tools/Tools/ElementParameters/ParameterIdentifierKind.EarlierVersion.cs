namespace Autodesk.MCP.Tools.Tools.ElementParameters
{
    /// <summary>
    /// The kind decides how a ParameterName string is resolved: as a plain name, a BuiltInParameter
    /// or a shared parameter Guid.
    /// </summary>
    internal enum ParameterIdentifierKind
    {
        // Used to represent a Name property
        Name,

        // Used to represent an in-box BuiltInParameter
        BuiltInParameter,

        // Used to represent a parameter in a shared parameter file
        Guid,
    }
}
