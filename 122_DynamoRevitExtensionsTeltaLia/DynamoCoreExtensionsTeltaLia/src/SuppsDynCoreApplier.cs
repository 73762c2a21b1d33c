using Autodesk.DesignScript.Geometry;
using DynamoCoreExtensionsTeltaLia.SuppsDynCore.Geometry;

namespace DynamoCoreExtensionsTeltaLia
{
    public static class SuppsDynCoreApplier
    {
        /// <summary>The surface's helpers; with skipInvalid a face whose boundary does not join or patch is left out instead of failing.</summary>
        public static SurfaceSuppsDynCore SuppsDynCore(this Surface surface, bool skipInvalid = false)
        {
            return new SurfaceSuppsDynCore(surface, skipInvalid);
        }

        /// <summary>A unit vector perpendicular to the vector: horizontal unless the vector is vertical.</summary>
        public static Vector GetPerpendicular(this Vector vector)
        {
            var n = vector.Normalized();
            return (System.Math.Abs(n.Z) > 0.9 ? Vector.YAxis() : Vector.ZAxis()).Cross(n).Normalized();
        }
    }
}
