// Stand-in for the glTF toolkit library: VertexBuilder, a vertex made of geometry, material and skinning parts.
using SharpGLTF.Geometry.VertexTypes;

namespace SharpGLTF.Geometry
{
    public struct VertexBuilder<TvG, TvM, TvS> : IVertexBuilder
        where TvG : struct, IVertexGeometry
        where TvM : struct, IVertexMaterial
        where TvS : struct
    {
        public TvG Geometry;
        public TvM Material;
        public TvS Skinning;

        public VertexBuilder(TvG g)
        {
            Geometry = g;
            Material = default;
            Skinning = default;
        }

        public VertexBuilder(TvG g, TvM m)
        {
            Geometry = g;
            Material = m;
            Skinning = default;
        }

        public IVertexGeometry GetGeometry() => Geometry;

        public IVertexMaterial GetMaterial() => Material;
    }
}
