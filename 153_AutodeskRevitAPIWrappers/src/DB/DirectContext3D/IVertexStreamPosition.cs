namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D
{
    /// <summary>
    /// Stream that takes position-only vertices, one call per vertex.
    /// </summary>
    public interface IVertexStreamPosition
        : IRevitAdapter
    {
        /// <summary>
        /// Adds a single vertex.
        /// <param name="vertex">The value to add.</param>
        /// </summary>
        void AddVertex(IVertexPosition vertex);
    }
}
