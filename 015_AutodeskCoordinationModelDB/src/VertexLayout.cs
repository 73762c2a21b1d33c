using Autodesk.Revit.DB;

namespace Autodesk.CoordinationModelDB
{
    /// <summary>
    /// A labeling type for which fields are filled in a given vertex.
    /// </summary>
    internal enum VertexLayout
    {
        /// <summary>
        /// Only position and color are filled; there is no normal.
        /// </summary>
        PositionColor,
        /// <summary>
        /// Position, normal and color are all filled.
        /// </summary>
        PositionNormalColor,
    }
}
