// Stand-in for the glTF toolkit library: MeshBuilder<TvG, TvM>, a mesh of vertex geometry and material types with material builders.
using SharpGLTF.Geometry.VertexTypes;
using SharpGLTF.Materials;

namespace SharpGLTF.Geometry
{
    public class MeshBuilder<TvG, TvM> : MeshBuilder<MaterialBuilder, TvG, TvM, VertexEmpty>
        where TvG : struct, IVertexGeometry
        where TvM : struct, IVertexMaterial
    {
        public MeshBuilder(string name = null) : base(name) { }
    }
}
