namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D
{
    /// <summary>
    /// Stream for vertices carrying position, normal and color together.
    /// </summary>
    public interface IVertexStreamPositionNormalColored
        : IRevitAdapter
    {
        /// <summary>
        /// Adds a single vertex.
        /// </summary>
        void AddVertex(IVertexPositionNormalColored vertexPositionNormalColored);
    }
}
