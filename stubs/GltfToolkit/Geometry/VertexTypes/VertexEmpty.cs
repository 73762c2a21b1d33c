// Stand-in for the glTF toolkit library: VertexEmpty, an empty vertex material or skinning part.
using System;
using System.Numerics;

namespace SharpGLTF.Geometry.VertexTypes
{
    public struct VertexEmpty : IVertexMaterial
    {
        public int MaxColors => 0;

        public Vector4 GetColor(int index) => throw new ArgumentOutOfRangeException(nameof(index));
    }
}
