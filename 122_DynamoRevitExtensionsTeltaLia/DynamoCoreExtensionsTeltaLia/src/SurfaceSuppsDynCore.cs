using System.Collections.Generic;
using System.Linq;
using Autodesk.DesignScript.Geometry;

namespace DynamoCoreExtensionsTeltaLia.SuppsDynCore.Geometry
{
    /// <summary>A surface's outer boundaries: each face's external loop, without its holes.</summary>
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
