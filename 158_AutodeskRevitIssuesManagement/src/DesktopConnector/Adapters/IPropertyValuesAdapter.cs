using System.Collections.Generic;

namespace Autodesk.Revit.Issues.Management.DesktopConnector.Adapters;

/// <summary>
/// Abstraction of the <see cref="Autodesk.DesktopConnector.API.PropertyValues"/>.
/// </summary>
internal interface IPropertyValuesAdapter
{
    /// <summary>
    /// Values for the requested property definitions.
    /// </summary>
    IEnumerable<IPropertyValueAdapter> Values { get; }
}
