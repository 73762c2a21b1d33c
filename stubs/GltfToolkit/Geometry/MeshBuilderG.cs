// Stand-in for the glTF toolkit library: MeshBuilder<TvG>, a mesh of one vertex geometry type with material builders.
using SharpGLTF.Geometry.VertexTypes;
using SharpGLTF.Materials;

namespace SharpGLTF.Geometry
{
    public class MeshBuilder<TvG> : MeshBuilder<MaterialBuilder, TvG, VertexEmpty, VertexEmpty>
        where TvG : struct, IVertexGeometry
    {
        public MeshBuilder(string name = null) : base(name) { }
    }
}
