// Stand-in for the glTF toolkit library: IPrimitiveReader, the material, vertices and triangles of a built primitive.
using System.Collections.Generic;

namespace SharpGLTF.Geometry
{
    public interface IPrimitiveReader<TMaterial>
    {
        TMaterial Material { get; }

        IReadOnlyList<IVertexBuilder> Vertices { get; }

        IReadOnlyList<(int A, int B, int C)> Triangles { get; }
    }
}
