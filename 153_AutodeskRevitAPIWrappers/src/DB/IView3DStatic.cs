namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.View3D" />
/// </summary>
public interface IView3DStatic
{
    /// <summary>
    ///     Creates one instance of parallel (axonometric) 3D view either default or oriented to a certain direction.
    /// </summary>
    /// <param name="document">The document where the view will be created.</param>
    /// <param name="viewFamilyType">The ViewFamily.ThreeDimensional ViewFamilyType.</param>
    IView3D CreateIsometric(IDocument document, IElementId viewFamilyType);
}
