// Stand-in for the visual-programming host's CAD-host geometry conversion: GeometryPrimitiveConverter, points and vectors between host (feet) and graph (metres) units.
using Autodesk.DesignScript.Geometry;
using Autodesk.Revit.DB;
using Point = Autodesk.DesignScript.Geometry.Point;

namespace Revit.GeometryConversion
{
    public static class GeometryPrimitiveConverter
    {
        /// <summary>
        /// A fixed factor here; Dynamo for Revit takes it from the document's length display units.
        /// </summary>
        internal const double MetresPerFoot = 0.3048;

        public static Point ToPoint(this XYZ xyz, bool convertUnits = true)
        {
            var f = convertUnits ? MetresPerFoot : 1;
            return Point.ByCoordinates(xyz.X * f, xyz.Y * f, xyz.Z * f);
        }

        /// <summary>Directions keep their length unless asked to convert.</summary>
        public static Vector ToVector(this XYZ xyz, bool convertUnits = false)
        {
            var f = convertUnits ? MetresPerFoot : 1;
            return Vector.ByCoordinates(xyz.X * f, xyz.Y * f, xyz.Z * f);
        }

        public static XYZ ToRevitType(this Point point, bool convertUnits = true) => point.ToXyz(convertUnits);

        public static XYZ ToRevitType(this Vector vector, bool convertUnits = false) => vector.ToXyz(convertUnits);

        public static BoundingBoxXYZ ToRevitType(this BoundingBox boundingBox, bool convertUnits = true) =>
            new BoundingBoxXYZ { Min = boundingBox.MinPoint.ToXyz(convertUnits), Max = boundingBox.MaxPoint.ToXyz(convertUnits) };

        public static XYZ ToXyz(this Point point, bool convertUnits = true)
        {
            var f = convertUnits ? 1 / MetresPerFoot : 1;
            return new XYZ(point.X * f, point.Y * f, point.Z * f);
        }

        public static XYZ ToXyz(this Vector vector, bool convertUnits = false)
        {
            var f = convertUnits ? 1 / MetresPerFoot : 1;
            return new XYZ(vector.X * f, vector.Y * f, vector.Z * f);
        }
    }
}
