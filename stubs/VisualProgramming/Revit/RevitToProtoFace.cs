// Stand-in for the visual-programming host's CAD-host geometry conversion: RevitToProtoFace, a host planar face to a graph surface with its holes.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Revit.GeometryConversion
{
    public static class RevitToProtoFace
    {
        /// <summary>The face's outer loop and holes (its edge loops, the largest first) as one planar region.</summary>
        public static IEnumerable<Autodesk.DesignScript.Geometry.Surface> ToProtoType(this Face revitFace, bool performHostUnitConversion = true, Reference referenceOverride = null)
        {
            var loops = revitFace.EdgeLoops.Cast<EdgeArray>()
                .Select(loop => Autodesk.DesignScript.Geometry.PolyCurve.ByJoinedCurves(loop.Cast<Edge>().Select(e => e.AsCurve().ToProtoType(performHostUnitConversion))).Curves())
                .OrderByDescending(curves => Autodesk.DesignScript.Geometry.Surface.ByPatch(Autodesk.DesignScript.Geometry.PolyCurve.ByJoinedCurves(curves)).Area)
                .ToArray();
            return new[] { new Autodesk.DesignScript.Geometry.Surface(loops) };
        }
    }
}
