// Stand-in for the glTF toolkit library: IVertexBuilder, a vertex of any vertex types.
using SharpGLTF.Geometry.VertexTypes;

namespace SharpGLTF.Geometry
{
    public interface IVertexBuilder
    {
        IVertexGeometry GetGeometry();

        IVertexMaterial GetMaterial();
    }
}
