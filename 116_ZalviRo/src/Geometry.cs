/*
 * Static geometry helpers for Advance Steel modelling, built on the library's Point3d, Vector3d,
 * Plane, Matrix3d and Curve3d types. They move points along directions, pick the point farthest
 * from or nearest to a plane, intersect curves with a plane, and derive beam axis vectors, nearest
 * ends and web or flange planes. Other helpers read or rebuild a matrix's coordinate system and
 * reorder or offset point grids laid out in groups of YCount. Most point work goes through
 * GetPointInDirection and GetMidPointBetween, and the matrix helpers go through GetCoordSystem.
 * The class keeps no fields, so calls share no state and may come in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace ZalviRo
{

    /// <summary>
    /// Marked as a Visual Basic standard module; every member below is static or a nested type, so
    /// the class is used only through its type name.
    /// </summary>
    [StandardModule()]
    internal sealed class Geometry
    {
        /// <summary>
        /// Selects one axis of a matrix's coordinate system in GetMatrixComponent; values outside 1
        /// to 3 make that method return null.
        /// </summary>
        public enum norvalin_eMatrixVectors
        {
            norvalin_XVector = 1,
            norvalin_YVector = 2,
            norvalin_ZVector = 3
        }


        /// <summary>
        /// Selects which beam face plane GetPlaneFromBeam builds: the web uses the beam CS Y axis
        /// and the flange uses the Z axis.
        /// </summary>
        public enum norvalin_eBeamPlanes
        {
            norvalin_BeamWeb = 1,
            norvalin_BeamFlange = 2
        }

        /// <summary>
        /// Tells GetStraightsFromList whether to keep the straights whose midpoints lie farthest
        /// from the reference point or nearest to it.
        /// </summary>
        public enum WhichStraights
        {
            OuterStraights = 1,
            InnerStraights = 2
        }

        /// <summary>
        /// Returns OriginPoint moved exactly Distance along Direction, whatever Direction's length,
        /// because the direction is normalised first; a negative Distance moves backwards.
        /// </summary>
        public static Autodesk.AdvanceSteel.Geometry.Point3d GetPointInDirection(Autodesk.AdvanceSteel.Geometry.Point3d OriginPoint, Autodesk.AdvanceSteel.Geometry.Vector3d Direction, double Distance)
        {
            // Builds a separate point from the origin's coordinates, so the result is a new object
            // and not OriginPoint itself.
            var TestPoint = new Autodesk.AdvanceSteel.Geometry.Point3d();
            TestPoint.Set(OriginPoint.x, OriginPoint.y, OriginPoint.z);
            var TestDir = Direction;
            TestDir.Normalize();
            return TestPoint + TestDir * Distance;
        }

        /// <summary>
        /// Moves Distance along XDirection and then the same Distance along YDirection; for example
        /// origin (0,0,0), X (1,0,0), Y (0,1,0) and Distance 5 give (5,5,0).
        /// </summary>
        public static Autodesk.AdvanceSteel.Geometry.Point3d GetPointAroundBend(Autodesk.AdvanceSteel.Geometry.Point3d OriginPoint, Autodesk.AdvanceSteel.Geometry.Vector3d XDirection, Autodesk.AdvanceSteel.Geometry.Vector3d YDirection, double Distance)
        {

            return Geometry.GetPointInDirection(Geometry.GetPointInDirection(new Autodesk.AdvanceSteel.Geometry.Point3d(OriginPoint), XDirection, Distance), YDirection, Distance);
        }

        /// <summary>
        /// MaxDistance is both the threshold and the output: a point wins only if its distance to
        /// the plane is strictly greater than the incoming value, and the winner's distance is
        /// written back.
        /// </summary>
        public static Autodesk.AdvanceSteel.Geometry.Point3d GetPointFarFromPlane(List<Autodesk.AdvanceSteel.Geometry.Point3d> TestPoints, Autodesk.AdvanceSteel.Geometry.Plane TestPlane, ref double MaxDistance)
        {
            // Stays null when no point beats the starting MaxDistance, or when the list is empty.
            Autodesk.AdvanceSteel.Geometry.Point3d ReturnPoint = null;

            foreach (Autodesk.AdvanceSteel.Geometry.Point3d myCurrentPoint in TestPoints)
            {
                var TestProj = myCurrentPoint.OrthoProject(TestPlane);

                if (!Information.IsNothing(TestProj))
                {
                    var TestDistance = myCurrentPoint.DistanceTo(TestProj);
                    // Strict comparison keeps the first of equally far points; with MaxDistance 0
                    // and distances 3, 7, 7, the second point is returned and MaxDistance ends at
                    // 7.
                    if (TestDistance > MaxDistance)
                    {
                        MaxDistance = TestDistance;
                        ReturnPoint = new Autodesk.AdvanceSteel.Geometry.Point3d(myCurrentPoint);
                    }
                }
            }
            return ReturnPoint;
        }

        /// <summary>
        /// Collects every intersection point of each curve with the plane, curve by curve in list
        /// order; curves that miss the plane add nothing, so the result may be empty.
        /// </summary>
        public static List<Autodesk.AdvanceSteel.Geometry.Point3d> GetPointsAtPlane(Autodesk.AdvanceSteel.Geometry.Plane MyPlane, List<Autodesk.AdvanceSteel.Geometry.Curve3d> MyListOfCurves)
        {
            var ReturnList = new List<Autodesk.AdvanceSteel.Geometry.Point3d>();

            foreach (Autodesk.AdvanceSteel.Geometry.Curve3d myCurItem in MyListOfCurves)
            {
                Autodesk.AdvanceSteel.Geometry.Point3d[] TestArrayOfIntersections = null;

                // Both tolerance values are 0.0001, the margin used to decide that a curve meets
                // the plane.
                if (MyPlane.IntersectWith(myCurItem, ref TestArrayOfIntersections, new Autodesk.AdvanceSteel.Geometry.Tol(0.0001d, 0.0001d)))
                {
                    foreach (Autodesk.AdvanceSteel.Geometry.Point3d curItem in TestArrayOfIntersections)
                        ReturnList.Add(curItem);

                }

            }

            return ReturnList;
        }

        /// <summary>
        /// Without RelationalEndPoint, returns the beam's start-to-end vector. With it, returns the
        /// vector from RelationalEndPoint to the beam end that lies farther from that point.
        /// </summary>
        public static Vector3d AsVector(StraightBeam CurrentBeam,
                                               Point3d RelationalEndPoint = null)
        {
            Vector3d ReturnVector = null;

            if (!Information.IsNothing(RelationalEndPoint))
            {
                Point3d ChosenPoint = null;
                // TestStart holds the distance to the end point and TestEnd the distance to the
                // start point, so the branch below picks the start when the end is nearer.
                var TestStart = CurrentBeam.GetPointAtEnd().DistanceTo(RelationalEndPoint);
                var TestEnd = CurrentBeam.GetPointAtStart().DistanceTo(RelationalEndPoint);

                // Example: start (0,0,0), end (10,0,0), reference (9,0,0) give TestStart 1 and
                // TestEnd 9, so the start is chosen and the vector is (-9,0,0); equal distances
                // choose the end.
                if (TestStart < TestEnd)
                    ChosenPoint = CurrentBeam.GetPointAtStart();
                else
                    ChosenPoint = CurrentBeam.GetPointAtEnd();

                ReturnVector = ChosenPoint.Subtract(RelationalEndPoint);


            }
            else
            {
                ReturnVector = CurrentBeam.GetPointAtEnd().Subtract(CurrentBeam.GetPointAtStart());
            }

            return ReturnVector;
        }

        /// <summary>
        /// Returns whichever beam end is nearer RefPoint and reports it through ReturnEnd as kEnd
        /// or kStart; when both ends are equally far, the start wins.
        /// </summary>
        public static Point3d GetCloesetEndPoint(StraightBeam CurrentBeam,
                                                        Point3d RefPoint,
                                                        ref Beam.eEnd ReturnEnd)

        {
            Point3d ReturnPoint = null;
            var TestStart = CurrentBeam.GetPointAtEnd().DistanceTo(RefPoint);
            var TestEnd = CurrentBeam.GetPointAtStart().DistanceTo(RefPoint);

            if (TestStart < TestEnd)
            {
                ReturnPoint = CurrentBeam.GetPointAtEnd();
                ReturnEnd = Beam.eEnd.kEnd;
            }
            else
            {
                ReturnPoint = CurrentBeam.GetPointAtStart();
                ReturnEnd = Beam.eEnd.kStart;
            }
            return ReturnPoint;
        }

        /// <summary>
        /// Mirror of GetPointFarFromPlane: a point wins only if its plane distance is strictly
        /// below the incoming MinDistance, so a starting value of 0 always yields null; ties keep
        /// the first point.
        /// </summary>
        public static Point3d GetPointClosestFromPlane(List<Point3d> TestPoints,
                                                       Plane TestPlane,
                                                       ref double MinDistance)
        {
            Point3d ReturnPoint = null;

            foreach (Point3d myCurrentPoint in TestPoints)
            {
                var TestProj = myCurrentPoint.OrthoProject(TestPlane);
                if (!Information.IsNothing(TestProj))
                {
                    var TestDistance = myCurrentPoint.DistanceTo(TestProj);
                    if (TestDistance < MinDistance)
                    {
                        MinDistance = TestDistance;
                        ReturnPoint = new Point3d(myCurrentPoint);
                    }
                }
            }
            return ReturnPoint;

        }

        /// <summary>
        /// Finds the midpoint by stepping half the point-to-point distance along the unit
        /// direction; for (0,0,0) and (4,2,0), half of about 4.472 along (0.894,0.447,0) gives
        /// (2,1,0).
        /// </summary>
        public static Point3d GetMidPointBetween(Point3d OriginPoint,
                                                        Point3d SecondPoint)
        {
            Point3d MyMidPoint = new Point3d();
            Vector3d TestDir = SecondPoint.Subtract(OriginPoint);

            TestDir.Normalize();

            return OriginPoint + (OriginPoint.DistanceTo(SecondPoint) / 2d) * TestDir;
        }

        #region Matrix Helper Functions

        /// <summary>
        /// Splits the matrix into origin and three axes with GetCoordSystem and returns the
        /// requested axis; any enum value other than the three defined ones returns null.
        /// </summary>
        public static Vector3d GetMatrixComponent(Matrix3d passedMatrix,
                                                         norvalin_eMatrixVectors WhichComponent)

        {
            Vector3d ReturnVector;
            Point3d Origin = new Point3d();
            Vector3d XDir = new Vector3d();
            Vector3d YDir = new Vector3d();
            Vector3d ZDir = new Vector3d();

            passedMatrix.GetCoordSystem(out Origin,
                                        out XDir,
                                        out YDir,
                                        out ZDir);

            switch (WhichComponent)
            {
                case norvalin_eMatrixVectors.norvalin_XVector:
                    ReturnVector = XDir;
                    break;

                case norvalin_eMatrixVectors.norvalin_YVector:
                    ReturnVector = YDir;
                    break;

                case norvalin_eMatrixVectors.norvalin_ZVector:
                    ReturnVector = ZDir;
                    break;

                default:
                    ReturnVector = null;
                    break;
            }
            return ReturnVector;
        }

        /// <summary>
        /// Rotates each of the three axes by RotateValueRad radians about RotationVec and leaves
        /// the origin where it was.
        /// </summary>
        public static Matrix3d RotateAroundAxisByValue(Matrix3d CurrentMatrix,
                                               Vector3d RotationVec,
                                               double RotateValueRad)

        {
            // The rotated system is written into a fresh matrix, so CurrentMatrix is only read.
            Matrix3d ReturnMat = new Matrix3d();
            Point3d MyOrigin = new Point3d();
            Vector3d XDir = new Vector3d();
            Vector3d YDir = new Vector3d();
            Vector3d ZDir = new Vector3d();

            CurrentMatrix.GetCoordSystem(out MyOrigin,
                                         out XDir,
                                         out YDir,
                                         out ZDir);

            XDir = XDir.RotateBy(RotateValueRad, RotationVec);
            YDir = YDir.RotateBy(RotateValueRad, RotationVec);
            ZDir = ZDir.RotateBy(RotateValueRad, RotationVec);
            ReturnMat.SetCoordSystem(MyOrigin,
                                     XDir,
                                     YDir,
                                     ZDir);
            return ReturnMat;
        }


        #region Gets / Sets

        /// <summary>
        /// Returns only the origin of the matrix's coordinate system; the three axes read alongside
        /// it are discarded.
        /// </summary>
        public static Point3d GetMatrixOrigin(Matrix3d passedMatrix)
        {
            var ReturnValue = new Point3d();

            Vector3d XDir = new Vector3d();
            Vector3d YDir = new Vector3d();
            Vector3d ZDir = new Vector3d();

            passedMatrix.GetCoordSystem(out ReturnValue,
                                        out XDir,
                                        out YDir,
                                        out ZDir);
            return ReturnValue;
        }

        /// <summary>
        /// Keeps the matrix's three axes and replaces only its origin; each axis comes from its own
        /// GetMatrixComponent call, so the matrix is decomposed three times.
        /// </summary>
        public static Matrix3d SetMatrixOrigin(Matrix3d passedMatrix,
                                                      Point3d NewOrigin)

        {
            Point3d MyOrigin = NewOrigin;
            Vector3d XDir = GetMatrixComponent(passedMatrix,
                                               norvalin_eMatrixVectors.norvalin_XVector);

            Vector3d YDir = GetMatrixComponent(passedMatrix,
                                               norvalin_eMatrixVectors.norvalin_YVector);

            Vector3d ZDir = GetMatrixComponent(passedMatrix,
                                               norvalin_eMatrixVectors.norvalin_ZVector);
            // SetCoordSystem is called on passedMatrix itself and its result is returned, unlike
            // RotateAroundAxisByValue, which builds a new matrix.
            return passedMatrix.SetCoordSystem(MyOrigin, XDir, YDir, ZDir);

        }

        #endregion

        #endregion

        #region "Alignment Helpers"

        /// <summary>
        /// Compares the two beams' start-to-end vectors with IsParallelTo; their positions and
        /// lengths play no part, only the axis directions.
        /// </summary>
        public static bool CheckBeamAlignByAxis(Beam PassedBeam,
                                                       Beam SecondBeam)
        {
            bool ReturnValue = false;
            Vector3d Passed = PassedBeam.GetPointAtEnd().Subtract(PassedBeam.GetPointAtStart());
            Vector3d Base = SecondBeam.GetPointAtEnd().Subtract(SecondBeam.GetPointAtStart());
            if (Passed.IsParallelTo(Base))
                ReturnValue = true;
            return ReturnValue;
        }

        /// <summary>
        /// Negates a copy of RefVector and, on request, scales it to unit length.
        /// </summary>
        public static Vector3d GetVectorInverse(Vector3d RefVector,
                                                      bool Normalise = false)

        {
            var InverseVector = new Vector3d(RefVector).Negate();

            if (Normalise)
                InverseVector.Normalize();

            return InverseVector;
        }

        /// <summary>
        /// Returns the vector from SP to EP, or null when either point is null, so callers must
        /// handle a null result.
        /// </summary>
        public static Vector3d GetVectorBetweenPoints(Point3d SP, Point3d EP)
        {
            bool TestStatus = true;
            Vector3d ReturnValue = null;

            if (SP == null)
                TestStatus = false;

            if (EP == null)
                TestStatus = false;

            if (TestStatus)
                ReturnValue = EP.Subtract(SP);
            return ReturnValue;
        }


        #endregion

        #region Face Planes

        /// <summary>
        /// Builds a plane through the beam's CS origin, with the CS Y axis as normal for the web
        /// and the Z axis for the flange; any other enum value returns null.
        /// </summary>
        public static Plane GetPlaneFromBeam(Beam passedBeam,
                                                    norvalin_eBeamPlanes WhichPlane)

        {
            Plane MyBeamPlane = null;

            switch (WhichPlane)
            {
                case norvalin_eBeamPlanes.norvalin_BeamWeb:
                    MyBeamPlane = new Plane(Geometry.GetMatrixOrigin(((ActiveConstructionElement)passedBeam).CS),
                                            Geometry.GetMatrixComponent(((ActiveConstructionElement)passedBeam).CS,
                                            Geometry.norvalin_eMatrixVectors.norvalin_YVector));

                    break;
                case norvalin_eBeamPlanes.norvalin_BeamFlange:
                    MyBeamPlane = new Plane(Geometry.GetMatrixOrigin(((ActiveConstructionElement)passedBeam).CS),
                                            Geometry.GetMatrixComponent(((ActiveConstructionElement)passedBeam).CS,
                                            Geometry.norvalin_eMatrixVectors.norvalin_ZVector));
                    break;
            }
            return MyBeamPlane;
        }

        #endregion

        #region Construction Helpers

        /// <summary>
        /// Takes points 10 units along each leg from the intersection, so both lie at the same
        /// distance and leg lengths do not matter.
        /// </summary>
        public static Vector3d GetBisectingPerpendicularVector(Point3d IntersectingPoint,
                                                              Point3d PointOnCurrentObject,
                                                              Point3d PointOnNextObject)

        {
            var VectorOnCurrentObject = PointOnCurrentObject.Subtract(IntersectingPoint);
            var VectorOnNextObject = PointOnNextObject.Subtract(IntersectingPoint);
            var PointAlongCurrentObject = GetPointInDirection(IntersectingPoint, VectorOnCurrentObject, 10d);
            var PointAlongNextObject = GetPointInDirection(IntersectingPoint, VectorOnNextObject, 10d);
            var MidPointBetweenInter = GetMidPointBetween(PointAlongCurrentObject, PointAlongNextObject);
            // The unit vector from their midpoint to the point on the next leg is perpendicular to
            // the angle's bisector; legs along +X and +Y give midpoint (5,5,0) and result
            // (-0.707,0.707,0).
            return PointAlongNextObject.Subtract(MidPointBetweenInter).Normalize();
        }
        #endregion


        #region Cage Helpers

        /// <summary>
        /// Projects onto the Y plane and then onto the Z plane; when the planes are perpendicular
        /// the second step stays in the first plane, so the result lies on their line of
        /// intersection.
        /// </summary>
        public static Point3d GetPointOnCentreOfplaneIntersection(Point3d TestPoint,
                                                                        Plane MyPlaneY,
                                                                        Plane MyPlaneZ)

        {

            return TestPoint.OrthoProject(MyPlaneY).OrthoProject(MyPlaneZ);
        }


        #endregion

        /// <summary>
        /// Orders points as the first point, then odd indices going up, then even indices from the
        /// top down to 2; six points give 0,1,3,5,4,2. Points[0] throws on an empty list.
        /// </summary>
        public static List<Point3d> GetPointsSortedForPerimeter(List<Point3d> Points)
        {

            var TestForNotOdd = true;
            var ReturnList = new List<Point3d>();

            ReturnList.Add(Points[0]);

            for (int MyIndex = 1, loopTo = Points.Count - 1; MyIndex <= loopTo; MyIndex++)
            {
                var MyCheck = IsOdd(MyIndex);
                if (MyCheck == TestForNotOdd)
                    ReturnList.Add(Points[MyIndex]);

            }
            for (int MyIndex = Points.Count - 1; MyIndex >= 1; MyIndex -= 1)
            {
                var MyCheck = IsOdd(MyIndex);
                if (!MyCheck)
                    ReturnList.Add(Points[MyIndex]);
            }
            return ReturnList;
        }

        /// <summary>
        /// Returns the grid's corner points, with the indices assuming XCount groups of YCount
        /// points each. IgnoreInner 1 assumes the inner (XCount-2)*(YCount-2) points are already
        /// gone from the list. Any other IgnoreInner value gives an empty list.
        /// </summary>
        public static List<Point3d> GetPointsSortedForPerimeter(List<Point3d> Points,
                                                                       int XCount,
                                                                       int YCount,
                                                                       int IgnoreInner)
        {

            var ReturnList = new List<Point3d>();

            // A single row or column has no four corners: it gives the first point, plus the last
            // point when the other count exceeds 1.
            if (((XCount == 1)) | ((YCount == 1)))
            {
                ReturnList.Add(Points.First());
                if ((XCount > 1) | (YCount > 1))
                    ReturnList.Add(Points.Last());
            }
            else
            {
                switch (IgnoreInner)
                {
                    // Full grid: first point, end of the first group, last point, start of the
                    // last group; X 3 and Y 4 give indices 0, 3, 11, 8.
                    case 0:
                        ReturnList.Add(Points.First());
                        ReturnList.Add(Points[YCount - 1]);
                        ReturnList.Add(Points[XCount * YCount - 1]);
                        ReturnList.Add(Points[XCount * YCount - YCount]);
                        break;
                    // Perimeter-only list: 3 by 4 with 2 inner points removed leaves 10 points, so
                    // the indices become 0, 3, 9, 6.
                    case 1:
                        ReturnList.Add(Points.First());
                        ReturnList.Add(Points[YCount - 1]);
                        ReturnList.Add(Points[XCount * YCount - (YCount - 2) * (XCount - 2) - 1]);
                        ReturnList.Add(Points[XCount * YCount - (YCount - 2) * (XCount - 2) - 1 - (YCount - 1)]);
                        break;
                }
            }

            return ReturnList;

        }

        /// <summary>
        /// For each inner group 1 to XCount-2, pairs its first and last point; X 4 and Y 3 give
        /// pairs of indices (3,5) and (6,8). Grids with either count below 3 return an empty list.
        /// </summary>
        public static List<List<Point3d>> GetPointsMiddlePerimeter(List<Point3d> Points,
                                                                          int XCount,
                                                                          int YCount)

        {

            var ReturnList = new List<List<Point3d>>();

            if (XCount > 2 & YCount > 2)
            {

                List<Point3d> MyListItems = null;

                for (int MyIndex = 1, loopTo = XCount - 2; MyIndex <= loopTo; MyIndex++)
                {
                    MyListItems = new List<Point3d>();
                    var MyCalc = YCount * MyIndex;
                    MyListItems.Add(Points[MyCalc]);
                    MyListItems.Add(Points[MyCalc + (YCount - 1)]);
                    ReturnList.Add(MyListItems);
                    MyListItems = null;
                }
            }
            return ReturnList;
        }

        /// <summary>
        /// Moves every point the same Distance along Direction into a new list, keeping the order.
        /// </summary>
        public static List<Point3d> GetPointsAdjustedByVector(List<Point3d> Points,
                                                                     Vector3d Direction,
                                                                     double Distance)
        {

            var ReturnList = new List<Point3d>();

            for (int Index = 0, loopTo = Points.Count - 1; Index <= loopTo; Index++)
                ReturnList.Add(GetPointInDirection(Points[Index], Direction, Distance));
            return ReturnList;
        }

        /// <summary>
        /// Moves the first and middle points by Distance and returns the last point unmoved; a
        /// one-point list matches case 0 first, so that point is moved.
        /// </summary>
        public static List<Point3d> GetPointsAdjustedByVectorCircUp(List<Point3d> Points,
                                                                           Vector3d Direction,
                                                                           double Distance)
        {

            var ReturnList = new List<Point3d>();

            for (int Index = 0, loopTo = Points.Count - 1; Index <= loopTo; Index++)
            {
                switch (Index)
                {

                    case 0:
                        {
                            ReturnList.Add(GetPointInDirection(Points[Index], Direction, Distance));
                            break;
                        }

                    case var @case when @case == Points.Count - 1:
                        {
                            ReturnList.Add(GetPointInDirection(Points[Index], Direction, 0d));
                            break;
                        }

                    default:
                        {
                            ReturnList.Add(GetPointInDirection(Points[Index], Direction, Distance));
                            break;
                        }
                }
            }
            return ReturnList;
        }

        /// <summary>
        /// Moves the first and last points by twice Distance and the middle points by Distance; one
        /// point is moved by twice Distance.
        /// </summary>
        public static List<Point3d> GetPointsAdjustedByVectorCircDn(List<Point3d> Points,
                                                                           Vector3d Direction,
                                                                           double Distance)
        {

            var ReturnList = new List<Point3d>();

            for (int Index = 0, loopTo = Points.Count - 1; Index <= loopTo; Index++)
            {
                switch (Index)
                {

                    case 0:
                        {
                            ReturnList.Add(GetPointInDirection(Points[Index], Direction, 2d * Distance));
                            break;
                        }

                    case var @case when @case == Points.Count - 1:
                        {
                            ReturnList.Add(GetPointInDirection(Points[Index], Direction, 2d * Distance));
                            break;
                        }

                    default:
                        {
                            ReturnList.Add(GetPointInDirection(Points[Index], Direction, Distance));
                            break;
                        }
                }
            }
            return ReturnList;
        }

        /// <summary>
        /// Only indices 0 to 2 have a case, so any fourth or later point is dropped from the
        /// result. The first point moves by Distance and the second and third by twice Distance.
        /// </summary>
        public static List<Point3d> GetPointsAdjustedByVectorTriUp(List<Point3d> Points,
                                                                          Vector3d Direction,
                                                                          double Distance)

        {
            var ReturnList = new List<Point3d>();

            for (int Index = 0, loopTo = Points.Count - 1; Index <= loopTo; Index++)
            {
                switch (Index)
                {
                    case 0:
                        {
                            ReturnList.Add(GetPointInDirection(Points[Index], Direction, Distance));
                            break;
                        }

                    case 1:
                        {
                            ReturnList.Add(GetPointInDirection(Points[Index], Direction, 2d * Distance));
                            break;
                        }

                    case 2:
                        {
                            ReturnList.Add(GetPointInDirection(Points[Index], Direction, 2d * Distance));
                            break;
                        }
                }
            }
            return ReturnList;
        }

        /// <summary>
        /// Also handles only the first three points: the outer two move by Distance and the middle
        /// one stays in place; any further points are dropped.
        /// </summary>
        public static List<Point3d> GetPointsAdjustedByVectorTriDn(List<Point3d> Points,
                                                                          Vector3d Direction,
                                                                          double Distance)
        {

            var ReturnList = new List<Point3d>();

            for (int Index = 0, loopTo = Points.Count - 1; Index <= loopTo; Index++)
            {
                switch (Index)
                {

                    case 0:
                        {
                            ReturnList.Add(GetPointInDirection(Points[Index], Direction, Distance));
                            break;
                        }

                    case 1:
                        {
                            ReturnList.Add(GetPointInDirection(Points[Index], Direction, 0d));
                            break;
                        }

                    case 2:
                        {
                            ReturnList.Add(GetPointInDirection(Points[Index], Direction, Distance));
                            break;
                        }
                }
            }
            return ReturnList;
        }

        /// <summary>
        /// Checks for a non-zero remainder, so negative odd values such as -3, whose remainder is
        /// -1, also count as odd.
        /// </summary>
        public static bool IsOdd(int value)
        {
            return value % 2 != 0;
        }

        /// <summary>
        /// Converts by multiplying by pi/180, so 180 degrees gives pi.
        /// </summary>
        public static double DegreesToRadians(double Deg)
        {
            return Deg * Math.PI / 180d;
        }

        /// <summary>
        /// Inverse of DegreesToRadians: pi radians gives 180.
        /// </summary>
        public static double RadiansToDegrees(double RadValue)
        {
            return RadValue * 180d / Math.PI;
        }

        #region Checking Curves

        /// <summary>
        /// Records a curve's index in the source list and a band of one unit on each side of its
        /// midpoint distance, for the max and min tests in GetStraightsFromList.
        /// </summary>
        private struct CurveDets
        {
            public int ListIndex;
            public double DistanceUpper;
            public double DistanceLower;

            public CurveDets(int Index,
                             double Dist)
            {
                this = new CurveDets();
                ListIndex = Index;
                DistanceUpper = Dist + 1d;
                DistanceLower = Dist - 1d;
            }
        }

        /// <summary>
        /// Measures each straight's midpoint against RefPoint and keeps those within one unit of
        /// the largest distance (outer) or the smallest (inner), in input order. Other curve types
        /// and curves without both end points are skipped.
        /// </summary>
        public static List<Curve3d>
    GetStraightsFromList(List<Curve3d> ListOfCurves,
                                Point3d RefPoint,
                                WhichStraights WhichStraightCurves)

        {
            var ReturnList = new List<Curve3d>();

            var CurveDist = new List<CurveDets>();
            double MaxDist = 0d;
            double MinDist = double.MaxValue;
            Curve3d CurveItem;
            var loopTo = ListOfCurves.Count - 1;
            for (int MyIndex = 0; MyIndex <= loopTo; MyIndex++)
            {
                CurveItem = ListOfCurves[MyIndex];
                // The switch is on the library's Curve3d entity type; only line segments and rays
                // are measured.
                switch (CurveItem.GetType())
                {
                    case Curve3d.EntityType.kLineSegment:
                    case Curve3d.EntityType.kRay:
                        {
                            var TestStart = new Point3d();
                            var TestEnd = new Point3d();
                            if (CurveItem.HasStartPoint(out TestStart))
                            {
                                if (CurveItem.HasEndPoint(out TestEnd))
                                {
                                    var MidPoint = Geometry.GetMidPointBetween(TestStart, TestEnd);
                                    var dDist = MidPoint.DistanceTo(RefPoint);
                                    // Max and min cover only the measured straights, so one
                                    // straight alone is always kept under either option.
                                    if (dDist > MaxDist) MaxDist = dDist;
                                    if (dDist < MinDist) MinDist = dDist;
                                    CurveDist.Add(new CurveDets(MyIndex, dDist));
                                }
                            }

                            break;
                        }
                }
            }
            // Distances 10, 10.5 and 20 give max 20 and min 10: outer keeps only 20, since 21 >
            // 20, while inner keeps 10 and 10.5, since 9 and 9.5 are below 10.
            foreach (CurveDets MyItem in CurveDist)
            {
                var WantCurve = false;
                switch (WhichStraightCurves)
                {
                    case WhichStraights.OuterStraights:
                        {
                            if (MyItem.DistanceUpper > MaxDist)
                                WantCurve = true;
                            break;
                        }
                    case WhichStraights.InnerStraights:
                        {
                            if (MyItem.DistanceLower < MinDist)
                                WantCurve = true;
                            break;
                        }
                }
                if (WantCurve)
                    ReturnList.Add(ListOfCurves[MyItem.ListIndex]);
                WantCurve = false;
            }
            return ReturnList;
        }


        #endregion
    }
}
