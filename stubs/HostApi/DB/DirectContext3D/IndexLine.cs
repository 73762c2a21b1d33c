// Stand-in for the CAD host's direct 3D drawing API: IndexLine.
namespace Autodesk.Revit.DB.DirectContext3D
{
    public class IndexLine : APIObject
    {
        public IndexLine(int index0, int index1) => Indices = new[] { index0, index1 };

        internal int[] Indices { get; }
    }
}
