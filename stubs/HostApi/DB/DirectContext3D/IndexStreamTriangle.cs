// Stand-in for the CAD host's direct 3D drawing API: IndexStreamTriangle.
namespace Autodesk.Revit.DB.DirectContext3D
{
    public class IndexStreamTriangle : APIObject
    {
        private readonly IndexBuffer m_buffer;

        internal IndexStreamTriangle(IndexBuffer buffer) => m_buffer = buffer;

        public void AddTriangle(IndexTriangle triangle) => m_buffer.Write(triangle.Indices);
    }
}
