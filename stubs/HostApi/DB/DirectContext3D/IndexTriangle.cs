// Stand-in for the CAD host's direct 3D drawing API: IndexTriangle.
namespace Autodesk.Revit.DB.DirectContext3D
{
    public class IndexTriangle : APIObject
    {
        public IndexTriangle(int index0, int index1, int index2) => Indices = new[] { index0, index1, index2 };

        internal int[] Indices { get; }

        public static int GetSizeInShortInts() => 3;
    }
}
