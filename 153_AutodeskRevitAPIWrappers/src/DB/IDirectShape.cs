namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for Autodesk.Revit.DB.DirectShape
/// </summary>
public interface IDirectShape : IRevitAdapter
{
    /// <summary>
    ///     This method appends a shape from a given list of geometry objects to the contents of this DirectShape internal element.
    /// </summary>
    /// <param name="pGeomArr"> An array of geometry objects to be appended to the any existing shape in this DirectShape. </param>
    void AppendShape(System.Collections.Generic.IList<IGeometryObject> pGeomArr);
}
