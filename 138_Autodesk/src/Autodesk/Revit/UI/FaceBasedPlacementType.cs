namespace Autodesk.Revit.UI {
    /// <summary>
    /// Indicates the placement type on regular, vertical or sloped faces.
    /// </summary>
    public enum FaceBasedPlacementType {
        /// <summary>
        /// Averages all appropriate face normals, and  uses the product of this normal and the vertical vector as the cutting plane.
        /// </summary>
        Default,
        /// <summary>
        /// Places the cutting plane on a vertical face.
        /// </summary>
        PlaceOnVerticalFace,
        /// <summary>
        /// Places the cutting plane on any kind of face in different ways: if the face is vertical, uses its normal; if the face is both vertical and planar, uses a cross product of its normal and the vertical vector as the cutting plane; otherwise, the averaged face normals are used as a cross product of the vertical vector.  If Ctrl+Space is pressed during preview before placement, the system not only places the cutting plane at a highlighted position on one face, but also places it at all highlighted positions in a group of faces that satisfy the same criteria and can be connected one by one.
        /// </summary>
        PlaceOnFace,
        /// <summary>
        /// Places the cutting plane on a horizontal plane associated with the filter plane.
        /// </summary>
        PlaceOnWorkPlane,

    }
}
