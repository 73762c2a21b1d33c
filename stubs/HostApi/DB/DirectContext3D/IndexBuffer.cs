// Stand-in for the CAD host's direct 3D drawing API: IndexBuffer.
namespace Autodesk.Revit.DB.DirectContext3D
{
    public class IndexBuffer : Buffer<int>
    {
        public IndexBuffer(int sizeInShortInts) : base(sizeInShortInts)
        {
        }

        public IndexStreamLine GetIndexStreamLine() => new IndexStreamLine(this);

        public IndexStreamTriangle GetIndexStreamTriangle() => new IndexStreamTriangle(this);
    }
}
