namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This enum is an adapter for <see cref="Autodesk.Revit.DB.ElementReferenceType" />.
/// </summary>
public enum ElementReferenceType
{
    /// <summary>
    ///     This reference holds no element.
    /// </summary>
    REFERENCE_TYPE_NONE = 0,

    /// <summary>
    ///     The element reference is to a curve (or edge).
    /// </summary>
    /// <remarks>In this case GlobalPoint contains the projection of the element on the curve.</remarks>
    REFERENCE_TYPE_LINEAR,

    /// <summary>
    ///     The element reference is to a planar surface (or face).
    /// </summary>
    /// <remarks>In this case GlobalPoint contains the projection of the element onto the surface.</remarks>
    REFERENCE_TYPE_SURFACE,

    /// <summary>
    ///     This channel identifies a foreign element reference type.
    /// </summary>
    REFERENCE_TYPE_FOREIGN,

    /// <summary>
    ///     The element reference is to a FamilyInstance.
    /// </summary>
    REFERENCE_TYPE_INSTANCE,

    /// <summary>
    ///     The element reference is not an element but a cut-edge of another element.
    /// </summary>
    REFERENCE_TYPE_CUT_EDGE,

    /// <summary>
    ///     The element reference is a face on a 3D mesh element.
    /// </summary>
    REFERENCE_TYPE_MESH,

    /// <summary>
    ///     This reference channel identifies a subelement of an element.
    /// </summary>
    REFERENCE_TYPE_SUBELEMENT
}
