// Stand-in for the glTF toolkit library: VertexColor1, a vertex material of one RGBA colour.
using System;
using System.Numerics;

namespace SharpGLTF.Geometry.VertexTypes
{
    public struct VertexColor1 : IVertexMaterial
    {
        public Vector4 Color;

        public VertexColor1(Vector4 color) => Color = color;

        public int MaxColors => 1;

        public Vector4 GetColor(int index) => index == 0 ? Color : throw new ArgumentOutOfRangeException(nameof(index));
    }
}
