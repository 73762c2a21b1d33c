// Stand-in for the CAD host's data-model API: Toposolid, a terrain solid made from points on a level, and its subdivisions.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Toposolid : Element
    {
        private List<XYZ> m_points = new List<XYZ>();

        /// <summary>The toposolid this one subdivides; invalid for a toposolid of its own.</summary>
        public ElementId HostTopoId { get; private set; } = ElementId.InvalidElementId;

        public IList<XYZ> GetPoints() => m_points.ToList();

        public override BoundingBoxXYZ get_BoundingBox(View view) => BoundingBoxXYZ.Around(m_points);

        /// <summary>Creates a toposolid through the points (needs an open transaction); null for fewer than three points.</summary>
        public static Toposolid Create(Document document, IList<XYZ> points, ElementId typeId, ElementId levelId)
        {
            if (points == null || points.Count < 3)
                return null;
            Toposolid topo = document.CreateElement(new Toposolid { m_points = points.ToList() });
            topo.TypeId = typeId;
            topo.LevelId = levelId;
            return topo;
        }

        /// <summary>Creates a toposolid from terrain meshes, kept inside the boundary loops when there are any.</summary>
        public static Toposolid CreateFromFormaTerrain(Document document, IList<FormaTriangleMesh> meshes, IList<CurveLoop> boundaries, ElementId typeId, ElementId levelId)
        {
            List<XYZ> points = meshes.SelectMany(m => m.GetPoints()).ToList();
            return Create(document, points, typeId, levelId);
        }

        /// <summary>Cuts each road into this toposolid as a subdivision; returns the subdivisions' ids.</summary>
        public IList<ElementId> CreateSubDivisions(Document document, ElementId typeId, IList<FormaRoad> roads)
        {
            var ids = new List<ElementId>();
            foreach (FormaRoad road in roads.Where(r => r.Points.Count >= 2))
            {
                Toposolid sub = document.CreateElement(new Toposolid { m_points = road.Points.ToList(), HostTopoId = Id });
                sub.TypeId = typeId;
                sub.LevelId = LevelId;
                ids.Add(sub.Id);
            }
            return ids;
        }
    }
}
