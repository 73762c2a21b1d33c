// Stand-in for the glTF toolkit library: PrimitiveBuilder, the triangles of one material; equal vertices are shared.
using System.Collections.Generic;
using System.Numerics;
using SharpGLTF.Geometry.VertexTypes;

namespace SharpGLTF.Geometry
{
    public class PrimitiveBuilder<TMaterial, TvG, TvM, TvS> : IPrimitiveReader<TMaterial>
        where TvG : struct, IVertexGeometry
        where TvM : struct, IVertexMaterial
        where TvS : struct
    {
        private readonly List<IVertexBuilder> _vertices = new List<IVertexBuilder>();
        private readonly Dictionary<(Vector3, Vector4), int> _vertexIndex = new Dictionary<(Vector3, Vector4), int>();
        private readonly List<(int A, int B, int C)> _triangles = new List<(int A, int B, int C)>();

        internal PrimitiveBuilder(TMaterial material) => Material = material;

        public TMaterial Material { get; }

        public IReadOnlyList<IVertexBuilder> Vertices => _vertices;

        public IReadOnlyList<(int A, int B, int C)> Triangles => _triangles;

        /// <summary>Adds a triangle; a triangle with two equal vertices is degenerate and is skipped (-1, -1, -1).</summary>
        public (int A, int B, int C) AddTriangle(IVertexBuilder a, IVertexBuilder b, IVertexBuilder c)
        {
            int ia = UseVertex(a), ib = UseVertex(b), ic = UseVertex(c);
            if (ia == ib || ib == ic || ia == ic) return (-1, -1, -1);
            _triangles.Add((ia, ib, ic));
            return (ia, ib, ic);
        }

        private int UseVertex(IVertexBuilder v)
        {
            IVertexMaterial m = v.GetMaterial();
            Vector4 color = m != null && m.MaxColors > 0 ? m.GetColor(0) : Vector4.One;
            // Unlike SharpGLTF, which keeps whole vertices, this stub keeps only the position and
            // first colour (white if none), so vertices differing only in normals, texture
            // coordinates or skinning merge and lose them.
            var key = (v.GetGeometry().GetPosition(), color);
            if (!_vertexIndex.TryGetValue(key, out int index))
            {
                index = _vertices.Count;
                _vertexIndex[key] = index;
                _vertices.Add(new VertexBuilder<VertexPosition, VertexColor1, VertexEmpty>(new VertexPosition(key.Item1), new VertexColor1(color)));
            }
            return index;
        }
    }
}
