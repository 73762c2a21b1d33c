// Stand-in for the CAD host's direct 3D drawing API: VertexStreamPositionColored.
using System.Linq;

namespace Autodesk.Revit.DB.DirectContext3D
{
    public class VertexStreamPositionColored : APIObject
    {
        private readonly VertexBuffer m_buffer;

        internal VertexStreamPositionColored(VertexBuffer buffer) => m_buffer = buffer;

        public void AddVertex(VertexPositionColored vertex) =>
            m_buffer.Write(VertexPosition.Floats(vertex.Position).Append(VertexPosition.Packed(vertex.Color)).ToArray());
    }
}
