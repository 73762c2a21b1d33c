// Stand-in for the CAD host's data-model API: FormaTriangleMesh, a terrain or road triangle mesh that plan polylines are draped onto (heights found by the triangle under each point in plan).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FormaTriangleMesh
    {
        private readonly List<XYZ> m_points;
        private readonly List<int> m_triangles;

        public FormaTriangleMesh(IList<XYZ> points, IList<int> triangles)
        {
            m_points = new List<XYZ>(points);
            m_triangles = new List<int>(triangles);
        }

        public IList<XYZ> GetPoints() => m_points;

        public IList<int> GetTriangles() => m_triangles;

        /// <summary>The mesh's height under the plan point, or null when no triangle covers it.</summary>
        public double? HeightAt(double x, double y)
        {
            for (int t = 0; t + 2 < m_triangles.Count; t += 3)
            {
                XYZ a = m_points[m_triangles[t]], b = m_points[m_triangles[t + 1]], c = m_points[m_triangles[t + 2]];
                double d = (b.Y - c.Y) * (a.X - c.X) + (c.X - b.X) * (a.Y - c.Y);
                if (System.Math.Abs(d) < 1e-12)
                    continue;
                double l1 = ((b.Y - c.Y) * (x - c.X) + (c.X - b.X) * (y - c.Y)) / d;
                double l2 = ((c.Y - a.Y) * (x - c.X) + (a.X - c.X) * (y - c.Y)) / d;
                double l3 = 1 - l1 - l2;
                const double eps = -1e-9;
                if (l1 >= eps && l2 >= eps && l3 >= eps)
                    return l1 * a.Z + l2 * b.Z + l3 * c.Z;
            }
            return null;
        }

        internal static double? HeightAt(IEnumerable<FormaTriangleMesh> meshes, double x, double y) =>
            meshes.Select(m => m.HeightAt(x, y)).FirstOrDefault(h => h.HasValue);

        /// <summary>Every polyline point lifted onto the meshes (height 0 where no mesh covers it), in order.</summary>
        public static IList<XYZ> ClampPolylinesToTerrain(IList<IList<UV>> polylines, IList<FormaTriangleMesh> terrains)
        {
            var result = new List<XYZ>();
            foreach (IList<UV> polyline in polylines ?? new List<IList<UV>>())
                foreach (UV p in polyline)
                    result.Add(new XYZ(p.U, p.V, HeightAt(terrains, p.U, p.V) ?? 0.0));
            return result;
        }

        /// <summary>The index of the terrain covering the most polyline points, -1 when none covers any.</summary>
        public static int PickBestFormaTriangleMeshForPolylines(IList<IList<UV>> polylines, IList<FormaTriangleMeshArr> terrains)
        {
            int best = -1, bestCount = 0;
            for (int i = 0; i < terrains.Count; i++)
            {
                int count = polylines.SelectMany(p => p).Count(p => HeightAt(terrains[i].Meshes, p.U, p.V).HasValue);
                if (count > bestCount)
                {
                    best = i;
                    bestCount = count;
                }
            }
            return best;
        }
    }
}
