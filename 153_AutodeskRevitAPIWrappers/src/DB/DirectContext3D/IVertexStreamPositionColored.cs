namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D
{
    /// <summary>
    /// Stream for vertices that carry a position and a per-vertex color with transparency.
    /// </summary>
    public interface IVertexStreamPositionColored
        : IRevitAdapter
    {
        /// <summary>
        /// Adds a single vertex with an RGB color value.
        /// <param name="vertex">The value to add.</param>
        /// </summary>
        void AddVertex(IVertexPositionColored vertex);
    }
}
