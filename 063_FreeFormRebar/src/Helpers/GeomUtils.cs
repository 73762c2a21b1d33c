using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace FreeFormRebar
{
    /// <summary>
    /// Points against lines, curves and faces; the solids of host elements.
    /// </summary>
    public static class GeomUtils
    {
        /// <summary>The element's solids, those of its instances placed where they are.</summary>
        public static List<Solid> GetElementSolids(Element element)
        {
            List<Solid> solids = new List<Solid>();
            GeometryElement geometry = element == null ? null : element.get_Geometry(new Options { ComputeReferences = true });
            if (geometry != null)
                Collect(geometry, Transform.Identity, solids);
            return solids;
        }

        private static void Collect(GeometryElement geometry, Transform transform, List<Solid> solids)
        {
            foreach (GeometryObject geometryObject in geometry)
            {
                Solid solid = geometryObject as Solid;
                GeometryInstance instance = geometryObject as GeometryInstance;
                if (solid != null && solid.Faces.Size > 0)
                    solids.Add(solid);
                else if (instance != null)
                    Collect(instance.SymbolGeometry, transform.Multiply(instance.Transform), solids);
            }
        }

        public static bool IsOnCurve(XYZ point, Curve curve)
        {
            double parameter;
            return IsOnCurve(point, curve, out parameter);
        }

        /// <summary>Whether the point lies on the curve, with its normalized parameter there.</summary>
        public static bool IsOnCurve(XYZ point, Curve curve, out double normalizedParameter)
        {
            IntersectionResult result = curve.Project(point);
            normalizedParameter = curve.ComputeNormalizedParameter(result.Parameter);
            return result.Distance <= DoubleUtils.drawTolerance;
        }

        /// <summary>
        /// For a point off the face: the face's edge nearest to it (its tangent and the nearest
        /// point on it), the face normal there, and the direction in the face's plane square to the
        /// edge, along which the face is extended to reach the point. Null when the face has no edge.
        /// </summary>
        public static XYZ getDataForFaceExtension(FreeFormFace face, XYZ pointTrf, out XYZ tangentTrf, out XYZ normalTrf, out XYZ edgeOriginTrf)
        {
            tangentTrf = normalTrf = edgeOriginTrf = null;
            Curve nearest = null;
            double best = double.MaxValue;
            foreach (Curve edgeTrf in face.GetAllCurvesFromFreeFormFace())
            {
                double distance = edgeTrf.Distance(pointTrf);
                if (distance < best)
                {
                    best = distance;
                    nearest = edgeTrf;
                }
            }
            if (nearest == null)
                return null;
            IntersectionResult onEdge = nearest.Project(pointTrf);
            edgeOriginTrf = onEdge.XYZPoint;
            tangentTrf = nearest.ComputeDerivatives(onEdge.Parameter, false).BasisX.Normalize();
            normalTrf = face.getPlanarFaceNormal();
            if (normalTrf == null)
                return null;
            XYZ across = normalTrf.CrossProduct(tangentTrf).Normalize();
            return (pointTrf - edgeOriginTrf).DotProduct(across) < 0 ? -across : across;
        }

        /// <summary>The point's foot on the line through the origin along the direction; null without a direction.</summary>
        public static XYZ projectOnLine(XYZ point, XYZ direction, XYZ origin)
        {
            if (direction == null || origin == null || direction.IsZeroLength())
                return null;
            XYZ unit = direction.Normalize();
            return origin + unit * (point - origin).DotProduct(unit);
        }

        /// <summary>Where the two lines meet (the point of the first nearest the second); null when they are parallel.</summary>
        public static XYZ getIntersectionPoint(XYZ point1, XYZ direction1, XYZ point2, XYZ direction2)
        {
            XYZ cross = direction1.CrossProduct(direction2);
            if (cross.IsZeroLength())
                return null;
            double t = (point2 - point1).CrossProduct(direction2).DotProduct(cross) / cross.DotProduct(cross);
            return point1 + direction1 * t;
        }

        /// <summary>The first point is below or at the second on every axis.</summary>
        public static bool isSmallerOrEqualThen(XYZ first, XYZ second)
        {
            return DoubleUtils.IsLessOrAlmostEqual(first.X, second.X) && DoubleUtils.IsLessOrAlmostEqual(first.Y, second.Y) && DoubleUtils.IsLessOrAlmostEqual(first.Z, second.Z);
        }

        /// <summary>The first point comes first by X, then Y, then Z.</summary>
        public static bool isSmallerThen(XYZ first, XYZ second)
        {
            if (!DoubleUtils.AreEqual(first.X, second.X, DoubleUtils.drawTolerance)) return first.X < second.X;
            if (!DoubleUtils.AreEqual(first.Y, second.Y, DoubleUtils.drawTolerance)) return first.Y < second.Y;
            return DoubleUtils.IsLessThan(first.Z, second.Z, DoubleUtils.drawTolerance);
        }

        /// <summary>The direction turned round for a negative value (an offset to the other side).</summary>
        public static XYZ switchDirIfNegativeValue(XYZ direction, double value)
        {
            return value < 0 ? -direction : direction;
        }
    }
}
