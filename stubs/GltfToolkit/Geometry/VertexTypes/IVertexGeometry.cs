// Stand-in for the glTF toolkit library: IVertexGeometry, the geometry part of a vertex.
using System.Numerics;

namespace SharpGLTF.Geometry.VertexTypes
{
    public interface IVertexGeometry
    {
        Vector3 GetPosition();
    }
}
