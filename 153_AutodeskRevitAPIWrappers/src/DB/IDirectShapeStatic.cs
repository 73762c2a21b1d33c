namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for Autodesk.Revit.DB.DirectShape
/// </summary>
public interface IDirectShapeStatic
{
    /// <summary>
    ///     Create a new empty Autodesk.Revit.DB.DirectShape.DirectShapein a document for a given category.
    /// </summary>
    /// <param name="document">The document where the new DirectShape will be created.</param>
    /// <param name="elementId"> The Category ElementId (or BuiltInCategory) for the new DirectShapeelement. </param>
    IDirectShape CreateElement(IDocument document, IElementId elementId);
}
