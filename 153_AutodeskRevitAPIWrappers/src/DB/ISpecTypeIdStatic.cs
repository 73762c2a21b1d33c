using Autodesk.Revit.API.Wrappers.DB.Impl;

namespace Autodesk.Revit.API.Wrappers.DB;
/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.SpecTypeId" />.
/// </summary>
public interface ISpecTypeIdStatic
{
    /// <summary>
    /// Spec id for length values, usable as the key for IUnits.GetFormatOptions.
    /// </summary>
    IForgeTypeId Length { get; }
}
