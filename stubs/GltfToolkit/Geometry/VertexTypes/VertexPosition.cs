// Stand-in for the glTF toolkit library: VertexPosition, a vertex geometry of position only.
using System.Numerics;

namespace SharpGLTF.Geometry.VertexTypes
{
    public struct VertexPosition : IVertexGeometry
    {
        public Vector3 Position;

        public VertexPosition(Vector3 position) => Position = position;

        public VertexPosition(float px, float py, float pz) => Position = new Vector3(px, py, pz);

        public Vector3 GetPosition() => Position;
    }
}
