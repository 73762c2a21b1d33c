namespace Autodesk.Revit.Issues.Management.DesktopConnector.Adapters;

/// <summary>
/// Abstraction of the <see cref="Autodesk.DesktopConnector.API.PropertyDefinition"/>.
/// </summary>
internal interface IPropertyDefinitionAdapter
{
    /// <summary>
    /// Identifier used when requesting property values.
    /// </summary>
    string Id { get; }
}
