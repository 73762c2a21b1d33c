// Stand-in for the CAD host's data-model API: GeometryCreationUtilities, solids made from profiles.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class GeometryCreationUtilities
    {
        /// <summary>The convex polygon of the first profile loop (of lines) swept along the direction: its two caps and its sides.</summary>
        public static Solid CreateExtrusionGeometry(IList<CurveLoop> profileLoops, XYZ extrusionDir, double extrusionDist)
        {
            List<XYZ> bottom = profileLoops[0].Select(c => c.GetEndPoint(0)).ToList();
            // Wind the profile counter-clockwise about the direction, so that the caps and sides face outwards.
            XYZ winding = Enumerable.Range(0, bottom.Count).Aggregate(XYZ.Zero, (sum, i) => sum.Add(bottom[i].CrossProduct(bottom[(i + 1) % bottom.Count])));
            if (winding.DotProduct(extrusionDir) < 0) bottom.Reverse();
            XYZ shift = extrusionDir.Normalize().Multiply(extrusionDist);
            List<XYZ> top = bottom.Select(p => p.Add(shift)).ToList();
            int n = bottom.Count;
            var faces = new List<Face>
            {
                new PlanarFace(new Mesh(bottom, Enumerable.Range(1, n - 2).SelectMany(i => new[] { 0, i + 1, i }).ToList())),
                new PlanarFace(new Mesh(top, Enumerable.Range(1, n - 2).SelectMany(i => new[] { 0, i, i + 1 }).ToList()))
            };
            for (int i = 0; i < n; i++)
                faces.Add(new PlanarFace(new Mesh(new[] { bottom[i], bottom[(i + 1) % n], top[(i + 1) % n], top[i] }, new[] { 0, 1, 2, 0, 2, 3 })));
            return new Solid(faces, faces.SelectMany(f => f.EdgeLoops.SelectMany(l => l)));
        }
    }
}
