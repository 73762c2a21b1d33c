// Stand-in for the glTF toolkit library: IVertexMaterial, the material part of a vertex (its colours).
using System.Numerics;

namespace SharpGLTF.Geometry.VertexTypes
{
    public interface IVertexMaterial
    {
        int MaxColors { get; }

        Vector4 GetColor(int index);
    }
}
