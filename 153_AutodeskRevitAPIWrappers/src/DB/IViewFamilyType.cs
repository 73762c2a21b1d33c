namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     An interface representing an element that defines the family as well as certain properties for views created for it
///     in Revit.
/// </summary>
public interface IViewFamilyType : IElement
{
    /// <summary>
    ///     Whether this ViewFamilyType is three dimensional or two dimensional.
    /// </summary>
    bool IsThreeDimensional { get; }
}
