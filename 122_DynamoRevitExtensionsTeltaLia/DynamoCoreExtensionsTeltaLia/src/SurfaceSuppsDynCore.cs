using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DesignScript.Geometry;

namespace DynamoCoreExtensionsTeltaLia.SuppsDynCore.Geometry
{
    /// <summary>A surface's boundaries: each face's external loop, and its holes.</summary>
    public class SurfaceSuppsDynCore : BaseSuppsDynCore<Surface>
    {
        private readonly bool _skipInvalid;

        public SurfaceSuppsDynCore(Surface surface, bool skipInvalid = false) : base(surface)
        {
            _skipInvalid = skipInvalid;
        }

        /// <summary>One polycurve per face, joined from the face's external loop.</summary>
        public List<PolyCurve> GetOuterPolyCurves()
        {
            var result = new List<PolyCurve>();
            if (Item == null)
                return result;
            foreach (var face in Item.Faces)
            {
                var loop = face.Loops.FirstOrDefault(l => l.IsExternal);
                if (loop == null)
                    continue;
                try
                {
                    result.Add(PolyCurve.ByJoinedCurves(loop.CoEdges.Select(c => c.Edge.CurveGeometry)));
                }
                catch (System.ArgumentException) when (_skipInvalid)
                {
                }
            }
            return result;
        }

        /// <summary>Per face, one polycurve for each of its holes (inner loops).</summary>
        public List<List<PolyCurve>> GetInnerPolyCurves()
        {
            var result = new List<List<PolyCurve>>();
            if (Item == null)
                return result;
            foreach (var face in Item.Faces)
                result.Add(face.Loops.Where(l => !l.IsExternal).Select(l => PolyCurve.ByJoinedCurves(l.CoEdges.Select(c => c.Edge.CurveGeometry))).ToList());
            return result;
        }

        /// <summary>True when the other surface covers the same region: the same area and the same corners.</summary>
        public bool IsEqual(Surface other)
        {
            if (Item == null || other == null || Math.Abs(Item.Area - other.Area) > 1e-6)
                return false;
            var mine = Item.Vertices.Select(v => v.PointGeometry).ToList();
            var theirs = other.Vertices.Select(v => v.PointGeometry).ToList();
            return mine.Count == theirs.Count && mine.All(p => theirs.Any(q => q.IsAlmostEqualTo(p))) && theirs.All(q => mine.Any(p => p.IsAlmostEqualTo(q)));
        }

        /// <summary>The holes of the face (by its place) as surfaces; none for a face it does not have.</summary>
        public List<Surface> GetInnerSurfaces(int faceIndex)
        {
            var inner = GetInnerPolyCurves();
            return faceIndex < inner.Count ? inner[faceIndex].Select(Surface.ByPatch).ToList() : new List<Surface>();
        }

        /// <summary>One surface per face, patched from its external loop.</summary>
        public List<Surface> GetOuterSurfaces()
        {
            var result = new List<Surface>();
            foreach (var polyCurve in GetOuterPolyCurves())
            {
                try
                {
                    result.Add(Surface.ByPatch(polyCurve));
                }
                catch (System.ArgumentException) when (_skipInvalid)
                {
                }
            }
            return result;
        }
    }
}
