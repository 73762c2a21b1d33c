// Stand-in for the CAD host's direct 3D drawing API: VertexStreamPositionNormalColored.
using System.Linq;

namespace Autodesk.Revit.DB.DirectContext3D
{
    public class VertexStreamPositionNormalColored : APIObject
    {
        private readonly VertexBuffer m_buffer;

        internal VertexStreamPositionNormalColored(VertexBuffer buffer) => m_buffer = buffer;

        public void AddVertex(VertexPositionNormalColored vertex) =>
            m_buffer.Write(VertexPosition.Floats(vertex.Position).Concat(VertexPosition.Floats(vertex.Normal))
                .Append(VertexPosition.Packed(vertex.Color)).ToArray());
    }
}
