using Autodesk.AdvanceSteel.Geometry;

namespace ZalviRo
{
    /// <summary>
    /// Extension forms of the point and vector helpers of Geometry.
    /// </summary>
    public static class Utilities
    {
        /// <summary>A new point Distance away along Direction (normalised).</summary>
        public static Point3d GetPointInDirection(this Point3d OriginPoint, Vector3d Direction, double Distance)
        {
            return Geometry.GetPointInDirection(OriginPoint, new Vector3d(Direction), Distance);
        }

        /// <summary>A new vector pointing the other way, normalised when asked.</summary>
        public static Vector3d GetVectorInverse(this Vector3d RefVector, bool Normalise = false)
        {
            return Geometry.GetVectorInverse(RefVector, Normalise);
        }
    }
}
