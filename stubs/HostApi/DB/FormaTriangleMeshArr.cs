// Stand-in for the CAD host's data-model API: FormaTriangleMeshArr, the meshes of one terrain.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FormaTriangleMeshArr
    {
        public FormaTriangleMeshArr(IList<FormaTriangleMesh> meshes)
        {
            Meshes = new List<FormaTriangleMesh>(meshes);
        }

        public IList<FormaTriangleMesh> Meshes { get; }
    }
}
