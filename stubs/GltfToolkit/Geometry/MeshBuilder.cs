// Stand-in for the glTF toolkit library: MeshBuilder, a named mesh of primitives, one per material.
using System.Collections.Generic;
using System.Linq;
using SharpGLTF.Geometry.VertexTypes;

namespace SharpGLTF.Geometry
{
    public class MeshBuilder<TMaterial, TvG, TvM, TvS> : IMeshBuilder<TMaterial>
        where TvG : struct, IVertexGeometry
        where TvM : struct, IVertexMaterial
        where TvS : struct
    {
        private readonly Dictionary<(TMaterial, int), PrimitiveBuilder<TMaterial, TvG, TvM, TvS>> _primitives =
            new Dictionary<(TMaterial, int), PrimitiveBuilder<TMaterial, TvG, TvM, TvS>>();

        public MeshBuilder(string name = null) => Name = name;

        public string Name { get; set; }

        public IReadOnlyCollection<IPrimitiveReader<TMaterial>> Primitives => _primitives.Values.ToList();

        /// <summary>Only triangle primitives (3 vertices) are supported.</summary>
        public PrimitiveBuilder<TMaterial, TvG, TvM, TvS> UsePrimitive(TMaterial material, int primitiveVertexCount = 3)
        {
            // This stub throws for any count but 3, while SharpGLTF also accepts 1 for points and
            // 2 for lines.
            if (primitiveVertexCount != 3) throw new System.NotSupportedException("Only triangle primitives are supported.");
            if (!_primitives.TryGetValue((material, primitiveVertexCount), out var primitive))
            {
                primitive = new PrimitiveBuilder<TMaterial, TvG, TvM, TvS>(material);
                _primitives[(material, primitiveVertexCount)] = primitive;
            }
            return primitive;
        }
    }
}
