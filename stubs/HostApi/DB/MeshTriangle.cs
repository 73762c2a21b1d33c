// Stand-in for the CAD host's data-model API: MeshTriangle.
namespace Autodesk.Revit.DB
{
    public class MeshTriangle : APIObject
    {
        private readonly Mesh m_mesh;
        private readonly uint[] m_indices;

        internal MeshTriangle(Mesh mesh, uint i0, uint i1, uint i2)
        {
            m_mesh = mesh;
            m_indices = new[] { i0, i1, i2 };
        }

        public uint get_Index(int index) => m_indices[index];

        public XYZ get_Vertex(int index) => m_mesh.Vertices[(int)m_indices[index]];
    }
}
