using Autodesk.Revit.API.Wrappers.DB.Impl;

namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     FormatOption contains all options for display units of a ForgeTypeId.
///     This is an adapter for <see cref="Autodesk.Revit.DB.FormatOptions" />
/// </summary>
public interface IFormatOptions
{
    /// <summary>
    ///     Returns the unit type.
    /// </summary>
    IForgeTypeId GetUnitTypeId();
}
