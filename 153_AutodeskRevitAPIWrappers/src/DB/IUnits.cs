using Autodesk.Revit.API.Wrappers.DB.Impl;

namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.Units" />
/// </summary>
public interface IUnits : IRevitAdapter
{
    /// <summary>
    ///     Returns the IFormatOptions object associated with the given UnitType.
    /// </summary>
    IFormatOptions GetFormatOptions(IForgeTypeId unitType);
}
