// Stand-in for the CAD host's data-model API: FormaRoad, drapes road regions and their lines onto terrain (the outer loop of each region is triangulated by ear clipping; holes are not cut).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FormaRoad
    {
        /// <summary>A road along the points of its centre line.</summary>
        public FormaRoad(IList<XYZ> points) => Points = points.ToList();

        public IList<XYZ> Points { get; }

        /// <summary>One mesh per region, its outer loop triangulated and lifted onto the terrain (height 0 where none covers it).</summary>
        public static IList<FormaTriangleMesh> ClampRegionsToTerrain(FormaRoadRegions regions, IList<FormaTriangleMesh> terrains)
        {
            var result = new List<FormaTriangleMesh>();
            for (int r = 0; r + 1 < regions.RegionStarts.Count; r++)
            {
                int start = regions.RegionStarts[r];
                if (start < 0 || start >= regions.Loops.Count)
                    continue;
                List<UV> loop = regions.Loops[start].ToList();
                if (loop.Count > 1 && loop[0].U == loop[loop.Count - 1].U && loop[0].V == loop[loop.Count - 1].V)
                    loop.RemoveAt(loop.Count - 1);
                List<int> triangles = Triangulate(loop);
                if (triangles.Count == 0)
                    continue;
                var points = loop.Select(p => new XYZ(p.U, p.V, FormaTriangleMesh.HeightAt(terrains, p.U, p.V) ?? 0.0)).ToList();
                result.Add(new FormaTriangleMesh(points, triangles));
            }
            return result;
        }

        /// <summary>Each group's polylines lifted onto its mesh, one point list per group.</summary>
        public static IList<IList<XYZ>> ClampPolylinesToClampedMeshes(IList<FormaRoadPolylineClampGroup> groups)
        {
            return groups.Select(g => FormaTriangleMesh.ClampPolylinesToTerrain(g.Polylines, new[] { g.Mesh })).ToList();
        }

        private static List<int> Triangulate(List<UV> loop)
        {
            var result = new List<int>();
            var idx = Enumerable.Range(0, loop.Count).ToList();
            double area = 0;
            for (int i = 0; i < loop.Count; i++)
            {
                UV a = loop[i], b = loop[(i + 1) % loop.Count];
                area += a.U * b.V - b.U * a.V;
            }
            if (area < 0)
                idx.Reverse();
            int guard = 0;
            while (idx.Count > 3 && guard++ < 10000)
            {
                bool clipped = false;
                for (int i = 0; i < idx.Count; i++)
                {
                    int ia = idx[(i + idx.Count - 1) % idx.Count], ib = idx[i], ic = idx[(i + 1) % idx.Count];
                    if (Cross(loop[ia], loop[ib], loop[ic]) <= 0)
                        continue;
                    if (idx.Any(j => j != ia && j != ib && j != ic && Inside(loop[j], loop[ia], loop[ib], loop[ic])))
                        continue;
                    result.AddRange(new[] { ia, ib, ic });
                    idx.RemoveAt(i);
                    clipped = true;
                    break;
                }
                if (!clipped)
                    break;
            }
            if (idx.Count == 3)
                result.AddRange(idx);
            return result;
        }

        private static double Cross(UV a, UV b, UV c) => (b.U - a.U) * (c.V - a.V) - (b.V - a.V) * (c.U - a.U);

        private static bool Inside(UV p, UV a, UV b, UV c) => Cross(a, b, p) >= 0 && Cross(b, c, p) >= 0 && Cross(c, a, p) >= 0;
    }
}
