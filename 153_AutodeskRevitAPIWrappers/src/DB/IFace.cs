namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.Face" />
/// </summary>
public interface IFace : IGeometryObject
{
    /// <summary>
    ///     Calculates the area of this face.
    /// </summary>
    double Area { get; }

    /// <summary>
    ///     The id of the material in the project associated to this face.
    /// </summary>
    IElementId MaterialElementId { get; }

    /// <summary>
    ///     Computes the Normal vector of the face at the given point. 
    /// </summary>
    IXYZ ComputeNormal(IUV point);

    /// <summary>
    ///     Returns the bounding box describing the parameterization of the face. 
    /// </summary>
    IBoundingBoxUV GetBoundingBox();

    /// <summary>
    ///     This function takes the face as input and return a mesh to represent the shape defined by the face.
    ///     An error will be raised if an error occurs during triangulation. 
    /// </summary>
    IMesh Triangulate();
}
