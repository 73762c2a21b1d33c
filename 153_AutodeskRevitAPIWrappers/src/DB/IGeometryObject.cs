namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.GeometryObject" />
/// </summary>
public interface IGeometryObject : IRevitAdapter
{
}
