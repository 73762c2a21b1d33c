// Stand-in for the CAD host's data-model API: FormaRoadPolylineClampGroup, polylines to drape onto one clamped road mesh.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FormaRoadPolylineClampGroup
    {
        public FormaRoadPolylineClampGroup(IList<IList<UV>> polylines, FormaTriangleMesh mesh)
        {
            Polylines = polylines;
            Mesh = mesh;
        }

        public IList<IList<UV>> Polylines { get; }
        public FormaTriangleMesh Mesh { get; }
    }
}
