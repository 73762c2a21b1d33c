using System;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;

namespace BellaZo
{
    /// <summary>
    /// Point, vector and matrix helpers of the handrail rules.
    /// </summary>
    public static class GeometryFunctions
    {
        /// <summary>
        /// A new point Distance away from OriginPoint along Direction; the direction is used
        /// normalised, so Distance is in model units.
        /// </summary>
        public static Point3d GetPointInDirection(Point3d OriginPoint, Vector3d Direction, double Distance = 0.0)
        {
            Vector3d step = new Vector3d(Direction).Normalize();
            return new Point3d(OriginPoint) + step * Distance;
        }

        public static Vector3d GetVectorInverse(Vector3d RefVector, bool Normalise = false)
        {
            Vector3d inverse = new Vector3d(RefVector).Negate();
            if (Normalise)
            {
                inverse.Normalize();
            }
            return inverse;
        }

        /// <summary>The vector from SP to EP; null when either point is missing.</summary>
        public static Vector3d GetVectorBetweenPoints(Point3d SP, Point3d EP)
        {
            if (SP == null || EP == null)
            {
                return null;
            }
            return EP.Subtract(SP);
        }

        public static Point3d GetMidPointBetween(Point3d OriginPoint, Point3d SecondPoint)
        {
            return new Point3d((OriginPoint.x + SecondPoint.x) / 2.0, (OriginPoint.y + SecondPoint.y) / 2.0, (OriginPoint.z + SecondPoint.z) / 2.0);
        }

        /// <summary>
        /// The test point farthest from the plane, if farther than MaxDistance; MaxDistance becomes
        /// that distance. Null when no point is farther than the incoming MaxDistance.
        /// </summary>
        public static Point3d GetPointFarFromPlane(List<Point3d> TestPoints, Plane TestPlane, ref double MaxDistance)
        {
            Point3d farPoint = null;
            foreach (Point3d testPoint in TestPoints)
            {
                double distance = testPoint.DistanceTo(testPoint.OrthoProject(TestPlane));
                if (distance > MaxDistance)
                {
                    MaxDistance = distance;
                    farPoint = new Point3d(testPoint);
                }
            }
            return farPoint;
        }

        public static Vector3d GetMatrixComponent(Matrix3d PassedMatrix, Norvolio_Enums.norvalin_eMatrixVectors WhichComponent)
        {
            Point3d origin;
            Vector3d xDir, yDir, zDir;
            PassedMatrix.GetCoordSystem(out origin, out xDir, out yDir, out zDir);
            switch (WhichComponent)
            {
                case Norvolio_Enums.norvalin_eMatrixVectors.norvalin_XVector:
                    return xDir;
                case Norvolio_Enums.norvalin_eMatrixVectors.norvalin_YVector:
                    return yDir;
                default:
                    return zDir;
            }
        }

        public static Point3d GetMatrixOrigin(Matrix3d PassedMatrix)
        {
            Point3d origin;
            Vector3d xDir, yDir, zDir;
            PassedMatrix.GetCoordSystem(out origin, out xDir, out yDir, out zDir);
            return origin;
        }

        /// <summary>True when both beams run parallel (either way round).</summary>
        public static bool CheckBeamAlignByAxis(Beam PassedBeam, Beam SecondBeam)
        {
            Vector3d passed = PassedBeam.GetPointAtEnd().Subtract(PassedBeam.GetPointAtStart());
            Vector3d second = SecondBeam.GetPointAtEnd().Subtract(SecondBeam.GetPointAtStart());
            return passed.IsParallelTo(second);
        }

        public static double ToDegrees(double Radians)
        {
            return Radians * 180.0 / Math.PI;
        }

        public static double ToRadians(double Degrees)
        {
            return Degrees * Math.PI / 180.0;
        }
    }
}
