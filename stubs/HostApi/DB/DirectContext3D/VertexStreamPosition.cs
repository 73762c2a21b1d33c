// Stand-in for the CAD host's direct 3D drawing API: VertexStreamPosition.
namespace Autodesk.Revit.DB.DirectContext3D
{
    public class VertexStreamPosition : APIObject
    {
        private readonly VertexBuffer m_buffer;

        internal VertexStreamPosition(VertexBuffer buffer) => m_buffer = buffer;

        public void AddVertex(VertexPosition vertex) => m_buffer.Write(VertexPosition.Floats(vertex.Position));
    }
}
