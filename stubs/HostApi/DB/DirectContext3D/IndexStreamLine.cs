// Stand-in for the CAD host's direct 3D drawing API: IndexStreamLine.
namespace Autodesk.Revit.DB.DirectContext3D
{
    public class IndexStreamLine : APIObject
    {
        private readonly IndexBuffer m_buffer;

        internal IndexStreamLine(IndexBuffer buffer) => m_buffer = buffer;

        public void AddLine(IndexLine line) => m_buffer.Write(line.Indices);
    }
}
