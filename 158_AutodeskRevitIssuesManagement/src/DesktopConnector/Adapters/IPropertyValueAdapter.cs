namespace Autodesk.Revit.Issues.Management.DesktopConnector.Adapters;

/// <summary>
/// Abstraction of the <see cref="Autodesk.DesktopConnector.API.PropertyValue"/>.
/// </summary>
internal interface IPropertyValueAdapter
{
    /// <summary>
    /// Matches the Id of the requested property definition.
    /// </summary>
    string PropertyDefinitionId { get; }

    /// <summary>
    /// Cannot be typed as the API uses "string, double, bool" for the value, hence typed as "object".
    /// </summary>
    object Value { get; }
}
