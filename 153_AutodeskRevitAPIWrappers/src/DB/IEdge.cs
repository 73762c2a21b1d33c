namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.Edge" />
/// </summary>
public interface IEdge : IGeometryObject
{
    /// <summary>
    ///     Allows to get a polyline approximation of the edge.
    /// </summary>
    System.Collections.Generic.IList<IXYZ> Tessellate();
}
