/*
 * Extension methods that link Dynamo geometry to Revit geometry for structural and analytical
 * modelling work. They convert Dynamo surfaces and polycurves into Revit curve loops, and Revit
 * openings, sketches and host objects back into Dynamo surfaces. They also pull solids and curves
 * out of Revit geometry, trimming, extending and projecting surface edges onto reference planes
 * and merging collinear edges. The trim and projection routines build on the low-level helpers
 * further down (plane projection, plane intersection, curve trim/extend, collinear merging). Most
 * methods return null, an empty list or the untouched input when given null input or when a
 * geometry call throws, rather than passing the exception on.
 */
using Autodesk.DesignScript.Geometry;
using Autodesk.Revit.DB;
using DynamoCoreExtensionsTeltaLia;
using Revit.GeometryConversion;
using RevitExtensionsTeltaLia;
using System;
using System.Collections.Generic;
using System.Linq;
using Curve = Autodesk.DesignScript.Geometry.Curve;
using Plane = Autodesk.DesignScript.Geometry.Plane;
using Point = Autodesk.DesignScript.Geometry.Point;
using Surface = Autodesk.DesignScript.Geometry.Surface;
using Line = Autodesk.DesignScript.Geometry.Line;
using Face = Autodesk.DesignScript.Geometry.Face;
using Ellipse = Autodesk.DesignScript.Geometry.Ellipse;
using Solid = Autodesk.Revit.DB.Solid;

namespace DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt
{
    /// <summary>
    /// Stateless static helpers; the only shared value is DOUBLE_EPS, which the comparisons below
    /// use as their tolerance.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Tolerance for the vector, plane and collinearity tests. Some tests compare it with a
        /// squared length or an unnormalised cross product rather than a plain distance, so the
        /// distance it allows differs from test to test.
        /// </summary>
        public const double DOUBLE_EPS = 0.0001;

        /// <summary>
        /// Takes the first outer polycurve that the SuppsDynCore helper reports for the surface and
        /// converts it with the PolyCurve overload below. Inner loops (holes) are ignored, and null
        /// comes back when the surface is null or has no outer polycurve.
        /// </summary>
        public static CurveLoop ToCurveLoop(this Surface surface)
        {
            if(surface is null)
            {
                return null;
            }

            PolyCurve pc = surface.SuppsDynCore().GetOuterPolyCurves().FirstOrDefault();
            if(pc is null)
            {
                return null;
            }

            return pc.ToCurveLoop();
        }

        /// <summary>
        /// Builds a Revit CurveLoop from the polycurve's segments in their existing order,
        /// converting each one with ToRevitType(true). CurveLoop.Create receives the segments in
        /// sequence, so they are expected to already join end to start.
        /// </summary>
        public static CurveLoop ToCurveLoop(this PolyCurve polyCurve) 
        {
            if(polyCurve is null)
            {
                return null;
            }

            List<Autodesk.Revit.DB.Curve> curves = new List<Autodesk.Revit.DB.Curve>();
            Curve[] dynCurves = polyCurve.Curves();

            // A polycurve made of a single curve (a whole circle or ellipse) is split in two
            // before conversion, so the loop is made of two open halves instead of one closed
            // curve.
            if (dynCurves.Length == 1)
            {
                try
                {
                    // The cutting plane passes through the centre, and its normal is perpendicular
                    // to the curve's normal. The plane therefore contains the curve's normal and
                    // cuts the curve through its centre into two halves.
                    Plane plane = null;
                    if (dynCurves[0] is Ellipse ellipse)
                    {
                        using (Point c = ellipse.CenterPoint)
                        using (Vector n = ellipse.Normal)
                        using (Vector yAxis = n.GetPerpendicular())
                        {
                            plane = Autodesk.DesignScript.Geometry.Plane.ByOriginNormal(c, yAxis);
                        }
                    }
                    else if (dynCurves[0] is Circle circle)
                    {
                        using (Point c = circle.CenterPoint)
                        using (Vector n = circle.Normal)
                        using (Vector yAxis = n.GetPerpendicular())
                        {
                            plane = Autodesk.DesignScript.Geometry.Plane.ByOriginNormal(c, yAxis);
                        }
                    }

                    if (plane is not null)
                    {
                        // The halves replace the original only when the split yields exactly two
                        // pieces. Any other count, or an exception, leaves the single curve in
                        // place for the conversion below.
                        var halfs = dynCurves[0].Split(plane).Cast<Curve>().ToArray();
                        if (halfs is not null && halfs.Length == 2)
                        {
                            dynCurves = halfs;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            // The true flag passed to ToRevitType is used for every segment here and in the other
            // conversions in this class.
            for (int i = 0;i < dynCurves.Length; i++)
            {
                curves.Add(dynCurves[i].ToRevitType(true));
            }

            // Any exception from Revit here, such as segments that do not join, is passed on to
            // the caller. IsValidForAnalyticalPanel catches it.
            return CurveLoop.Create(curves);
        }

        /// <summary>
        /// Compares two vectors component by component, using the squared distance between their
        /// tips. Against DOUBLE_EPS this allows a real distance of about 0.01. Example: (1,0,0) and
        /// (1.005,0,0) give 0.000025, so they are equal; (1,0,0) and (1.02,0,0) give 0.0004, so
        /// they are not.
        /// </summary>
        public static bool IsAlmostEqual(this Autodesk.DesignScript.Geometry.Vector v1, Autodesk.DesignScript.Geometry.Vector v2)
        {
            if (v1 is null || v2 is null)
            {
                return false;
            }

            double x1 = v1.X;
            double y1 = v1.Y;
            double z1 = v1.Z;

            double x2 = v2.X;
            double y2 = v2.Y;
            double z2 = v2.Z;

            return MathComparisonUtils.IsLessThanOrAlmostEqual((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2) + (z1 - z2) * (z1 - z2), DOUBLE_EPS);

        }

        /// <summary>
        /// Tests whether two vectors lie along the same line in either sense, because the absolute
        /// value of the cosine is compared with 1. Example: (1,0,0) and (-2,0,0) give dot -2 and
        /// divisor 2, so |cos| is 1 and the result is true. A zero-length vector makes the divisor
        /// almost zero and the result false.
        /// </summary>
        public static bool IsAlmostParallel(this Autodesk.DesignScript.Geometry.Vector v1, Autodesk.DesignScript.Geometry.Vector v2)
        {
            if (v1 is null || v2 is null)
            {
                return false;
            }

            double v1L = Math.Sqrt(v1.X * v1.X + v1.Y * v1.Y + v1.Z * v1.Z);
            double v2L = Math.Sqrt(v2.X * v2.X + v2.Y * v2.Y + v2.Z * v2.Z);
            double divisor = v1L * v2L;

            if (MathComparisonUtils.IsAlmostZero(divisor))
            {
                return false;
            }

            return Math.Abs(Math.Abs(v1.Dot(v2) / divisor) - 1) < DOUBLE_EPS;
        }

        /// <summary>
        /// end: 0 - start, 1 - end, -1 - middle
        /// </summary>
        /// <param name="geometry"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public static Vector GetDefaultNormal(this Autodesk.DesignScript.Geometry.Geometry geometry, int end = 0)
        {
            if(geometry is null)
            {
                return null;
            }

            Vector result = null; 

            // For a surface with more than one face, one of its outer surfaces stands in for it.
            // The start case (0) takes the first outer surface, and every other end value,
            // including -1 for the middle, takes the last.
            if(geometry is Surface surface) 
            {
                Surface baseSurface = surface;
                if (surface.Faces.Length > 1)
                {
                    var outerSurfaces = surface.SuppsDynCore().GetOuterSurfaces();
                    if (outerSurfaces.Count > 0)
                    {
                        var possibleSurface = outerSurfaces[end == 0 ? 0 : outerSurfaces.Count - 1];
                        if (possibleSurface is not null)
                        {
                            baseSurface = possibleSurface;
                        }
                    }
                }

                // Parameters (0,0), (1,1) and (0.5,0.5) are corners and the centre of the
                // surface's parameter space. Any end value other than 0, 1 or -1 leaves the result
                // null.
                switch (end)
                {
                    case 0:
                        result = baseSurface.NormalAtParameter(0, 0);
                        break;
                    case 1:
                        result = baseSurface.NormalAtParameter(1, 1);
                        break;
                    case -1:
                        result = baseSurface.NormalAtParameter(0.5, 0.5);
                        break;
                }
            }
            else if(geometry is Autodesk.DesignScript.Geometry.Curve curve) 
            {
                // For a curve this returns the tangent, not a normal, at normalised parameter 0, 1
                // or 0.5. FindClosestEdgeIndices and IsHorizontal depend on this, treating the
                // result as the curve's direction.
                switch (end)
                {
                    case 0:
                        result = curve.TangentAtParameter(0);
                        break;
                    case 1:
                        result = curve.TangentAtParameter(1);
                        break;
                    case -1:
                        result = curve.TangentAtParameter(0.5);
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// end: 0 - start, 1 - end, -1 - middle
        /// </summary>
        /// <param name="geometry"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public static Point GetDefaultPoint(this Autodesk.DesignScript.Geometry.Geometry geometry, int end = 0)
        {
            if (geometry is null)
            {
                return null;
            }

            Point result = null;

            if (geometry is Surface surface)
            {
                Surface baseSurface = surface;
                if (surface.Faces.Length > 1)
                {
                    var outerSurfaces = surface.SuppsDynCore().GetOuterSurfaces();
                    if (outerSurfaces.Count > 0)
                    {
                        var possibleSurface = outerSurfaces[end == 0 ? 0 : outerSurfaces.Count - 1];
                        if (possibleSurface is not null)
                        {
                            baseSurface = possibleSurface;
                        }
                    }
                }

                switch (end)
                {
                    case 0:
                        result = baseSurface.PointAtParameter(0, 0);
                        break;
                    case 1:
                        result = baseSurface.PointAtParameter(1, 1);
                        break;
                    case -1:
                        result = baseSurface.PointAtParameter(0.5, 0.5);
                        break;
                }
            }
            else if (geometry is Autodesk.DesignScript.Geometry.Curve curve)
            {
                switch (end)
                {
                    case 0:
                        result = curve.PointAtParameter(0);
                        break;
                    case 1:
                        result = curve.PointAtParameter(1);
                        break;
                    case -1:
                        result = curve.PointAtParameter(0.5);
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Rebuilds each loop of a Dynamo face (outer boundary and holes) as a PolyCurve by joining
        /// the curves of its coedges. If a join throws, the loops gathered up to that point are
        /// kept and the rest are dropped, because the catch is outside the loop.
        /// </summary>
        public static List<PolyCurve> GetPolyCurvesFromFace(this Face face)
        {
           List<PolyCurve> result = new List<PolyCurve>();

            if(face is null)
            {
                return result;
            }

            try
            {
                foreach(Loop loop in face.Loops)
                {
                    if(loop is not null) 
                    {
                        PolyCurve tmpCurve = PolyCurve.ByJoinedCurves(loop.CoEdges.Select(x => x.Edge.CurveGeometry));
                        if(tmpCurve is not null)
                        {
                            result.Add(tmpCurve);
                        }
                    }
                }
            }
            catch (Exception) 
            { 
            }

            return result;
        }

        /// <summary>
        /// Recursively collects solids from Revit geometry. Geometry instances are expanded through
        /// GetInstanceGeometry, so nested family geometry is included in model coordinates. Solids
        /// with no faces or with volume of zero or less are skipped, and non-solid objects such as
        /// curves are ignored.
        /// </summary>
        public static List<Solid> GetSolids(this GeometryElement geometryElement) 
        {
            var result = new List<Autodesk.Revit.DB.Solid>();
            if (geometryElement == null)
            {
                return result;
            }

            foreach (GeometryObject item in geometryElement)
            {
                if (item == null)
                {
                    continue;
                }

                if (item is GeometryInstance instance)
                {
                    result.AddRange(instance.GetInstanceGeometry().GetSolids());
                }
                else if (item is Autodesk.Revit.DB.Solid solid)
                {
                    if (solid.Faces.IsEmpty || solid.Volume <= 0)
                    {
                        continue;
                    }
                    result.Add(solid);
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the element's geometry with the caller's Options (detail level, view and so on
        /// decide what is returned) and passes it to GetSolids. The result is an empty list, never
        /// null.
        /// </summary>
        public static List<Solid> GetRvtElementSolids(this Element rvtElem, Options options)
        {
            var result = new List<Autodesk.Revit.DB.Solid>();
            if (rvtElem is null)
            {
                return result;
            }

            var geomElement = rvtElem.get_Geometry(options);
            if (geomElement is null)
            {
                return result;
            }
            result.AddRange(geomElement.GetSolids());
            return result;
        }

        /// <summary>
        /// Same recursive walk as GetSolids but for Revit curves. Solids and other object types are
        /// skipped, and instance geometry is expanded.
        /// </summary>
        public static List<Autodesk.Revit.DB.Curve> GetCurves(this GeometryElement geometryElement)
        {
            var result = new List<Autodesk.Revit.DB.Curve>();
            if (geometryElement == null)
            {
                return result;
            }

            foreach (GeometryObject item in geometryElement)
            {
                if (item == null)
                {
                    continue;
                }

                if (item is GeometryInstance instance)
                {
                    result.AddRange(instance.GetInstanceGeometry().GetCurves());
                    continue;
                }
                else if (item is Autodesk.Revit.DB.Curve curve)
                {
                    result.Add(curve);
                    continue;
                }
            }
            return result;
        }

        /// <summary>
        /// Converts a Revit opening's boundary into a Dynamo surface. Null is returned for a null
        /// opening, for a rectangular boundary with fewer than two points, and when any step
        /// throws.
        /// </summary>
        public static Surface ToSurface(this Opening opening)
        {
            if (opening is null)
            {
                return null;
            }

            Surface surface = null;

            try
            {
                if (opening.IsRectBoundary)
                {
                    // More than two points are used directly as a perimeter polygon, in the order
                    // Revit gives them.
                    var points = opening.BoundaryRect.Select(x => x.ToPoint(true)).ToList();
                    if (points.Count > 2)
                    {
                        surface = Surface.ByPerimeterPoints(points);
                    }
                    else if(points.Count == 2)
                    {
                        var start = points[0];
                        var end = points[1];

                        var left = Point.ByCoordinates(end.X, end.Y, start.Z);
                        var right = Point.ByCoordinates(start.X, start.Y, end.Z);
                        surface = Surface.ByPerimeterPoints(new List<Point> { start, left, end, right });
                    }
                }
                else
                {
                    // A non-rectangular boundary is converted to a single polycurve and patched
                    // into a planar surface.
                    PolyCurve polyCurve = opening.BoundaryCurves.ToProtoType(true);
                    if (polyCurve is not null)
                    {
                        surface = polyCurve.Patch();
                    }
                }
            }
            catch (Exception) { }
            return surface;
        }

        /// <summary>
        /// Converts a Revit sketch profile into a Dynamo surface. Each CurveArray in the profile
        /// becomes one CurveLoop.
        /// </summary>
        public static Surface ToSurface(this Sketch sketch)
        {
            if (sketch is null)
            {
                return null;
            }

            Surface result = null;

            try
            {

                var curveArrArrays = sketch.Profile
                        .OfType<CurveArray>()
                        .Select(x => CurveLoop.Create(x.OfType<Autodesk.Revit.DB.Curve>().ToList()))
                        .ToList();

                if (curveArrArrays.Count < 1)
                {
                    return null;
                }

                // A single loop has no holes, so its curves are joined and patched directly.
                if (curveArrArrays.Count == 1)
                {
                    var polyCurve = PolyCurve.ByJoinedCurves(curveArrArrays[0].Select(x => x.ToProtoType(true)));
                    if (polyCurve is not null)
                    {
                        result = Surface.ByPatch(polyCurve);
                    }
                }
                else if(curveArrArrays.Count > 1)
                {

                    SketchPlane sketchPlane = sketch.SketchPlane;
                    if(sketchPlane is null)
                    {
                        return null;
                    }
                    Autodesk.Revit.DB.Plane plane = sketchPlane.GetPlane();
                    if(plane is null)
                    {
                        return null;
                    }
                    var normal = plane.Normal;
                    var solid = GeometryCreationUtilities.CreateExtrusionGeometry(curveArrArrays, normal, 1);
                    if(solid is null)
                    {
                        return null;
                    }

                    // The extrusion runs along the normal, so the face whose normal points the
                    // opposite way is the base face in the sketch plane. First throws when no such
                    // face exists, and the catch then returns null.
                    var reverseNormal = normal.Negate(); 
                    Autodesk.Revit.DB.PlanarFace face = solid.Faces.OfType<Autodesk.Revit.DB.PlanarFace>().
                        First(x => x.FaceNormal.IsAlmostEqualTo(reverseNormal));
                    if (face is null)
                    {
                        return null;
                    }

                    Autodesk.DesignScript.Geometry.PolySurface polySurface =
                        PolySurface.ByJoinedSurfaces(face.ToProtoType(true));
                    if(polySurface is not null)
                    {
                        // Only the outer surfaces of the joined polysurface are kept and united
                        // into one surface. Null is returned if there are none.
                        var outerSurfaces = polySurface.SuppsDynCore().GetOuterSurfaces();
                        if(outerSurfaces.Count == 0)
                        {
                            return null;
                        }


                        result = Surface.ByUnion(outerSurfaces);
                    }
                }
            }
            catch (Exception) 
            { 
                result = null;
            }

            return result;
        }

        #region Geometry

        /// <summary>
        /// Projects a direction onto a plane by projecting the origin and origin + vector, then
        /// normalising the difference. Example: (1,0,1) on the XY plane becomes (1,0,0). The point
        /// and vector objects made along the way are disposed by the using blocks.
        /// </summary>
        public static Vector ProjectVec(this Vector vector, Plane plane)
        {
            Vector result = null;
            using (Point origin = Point.ByCoordinates(0, 0, 0))
            using (Point end = origin.Add(vector))
            using (Point projectedOrigin = ProjectOnPlane(origin, plane)) 
            using (Point projectedEnd = ProjectOnPlane(end, plane))
            using (Vector oVec = projectedOrigin.AsVector())
            using (Point dif = projectedEnd.Subtract(oVec))
            using (Vector difVec = dif.AsVector())
            {
                result = difVec.Normalized();
            }

            return result;
        }

        /// <summary>
        /// Orthogonal projection: p − ((p − o)·n / |n|²)·n, where o is the plane origin and n the
        /// plane normal. Dividing by |n|² makes the result correct even if the normal is not unit
        /// length. Example: plane origin (0,0,0), normal (0,0,1), point (2,3,5) gives dot 5 and the
        /// result (2,3,0).
        /// </summary>
        public static Point ProjectOnPlane(this Point point, Plane plane)
        {
            if (point is null || plane is null)
            {
                return null;
            }

            Vector normal = plane.Normal;
            Point origin = plane.Origin;

            double a = normal.X;
            double b = normal.Y;
            double c = normal.Z;
            double d1 = origin.X;
            double d2 = origin.Y;
            double d3 = origin.Z;

            // The normal and origin are disposed as soon as their coordinates have been read; only
            // plain doubles are used after this.
            normal.Dispose();
            origin.Dispose();

            double x_pt = point.X;
            double y_pt = point.Y;
            double z_pt = point.Z;

            double x_diff = x_pt - d1;
            double y_diff = y_pt - d2;
            double z_diff = z_pt - d3;
            double dotProduct = x_diff * a + y_diff * b + z_diff * c;
            double l = a * a + b * b + c * c;
            double multiplier = dotProduct / l * a;
            double multiplier2 = dotProduct / l * b;
            double multiplier3 = dotProduct / l * c;

            double x_new = x_pt - multiplier;
            double y_new = y_pt - multiplier2;
            double z_new = z_pt - multiplier3;

            return Point.ByCoordinates(x_new, y_new, z_new);
        }

        /// <summary>
        /// Moves a point onto the plane along a given direction instead of along the plane normal,
        /// which is a line–plane intersection.
        /// </summary>
        public static Point ProjectOnPlane(this Point point, Plane plane, Vector direction)
        {
            if(plane is null || point is null || direction is null)
            {
                return null;
            }

            var xVec = plane.XAxis; var yVec = plane.YAxis;
            var nVec = plane.Normal; var dVec = direction.Normalized();
            // If the direction lies along the plane's X or Y axis, or is (almost) perpendicular to
            // the normal, the line never meets the plane usefully. The same point instance is
            // returned unchanged in that case.
            if (IsAlmostParallel(direction, xVec) || IsAlmostParallel(direction, yVec)
                || MathComparisonUtils.IsLessThanOrAlmostEqual(Math.Abs(nVec.Dot(dVec)), DOUBLE_EPS))
            {
                xVec.Dispose(); yVec.Dispose(); nVec.Dispose(); dVec.Dispose();
                return point;
            }
            xVec.Dispose(); yVec.Dispose(); nVec.Dispose(); dVec.Dispose();


            Point result = null;
            using (Vector planeNormal = plane.Normal)
            using(Point planeCenter = plane.Origin)
            using (Vector planeOriginVector = planeCenter.AsVector())
            using (Vector pointVector = point.AsVector())
            using (Vector prjVec = direction.Normalized())
            {
                // Solves n·(p + t·d) = n·o for t. Example: plane z = 0, point (1,1,4), d =
                // (0,0.707,−0.707) gives t = (0 − 4)/(−0.707) ≈ 5.657, so the point moves by
                // (0,4,−4) to (1,5,0).
                double offsetMulti = (planeNormal.Dot(planeOriginVector) - planeNormal.Dot(pointVector)) / planeNormal.Dot(prjVec);
                using (Vector offsetVec = prjVec.Scale(offsetMulti))
                {
                    result = point.Add(offsetVec);
                }
            }

            return result;
        }

        /// <summary>
        /// Revit XYZ version of the directional projection, using the same t formula as the Dynamo
        /// overload. It has no check for a direction parallel to the plane.
        /// </summary>
        public static Autodesk.Revit.DB.XYZ ProjectOnPlane(this Autodesk.Revit.DB.XYZ point, 
            Autodesk.Revit.DB.Plane plane, Autodesk.Revit.DB.XYZ direction)
        {
            if (plane is null || point is null || direction is null)
            {
                return null;
            }
            double offsetMulti = (plane.Normal.DotProduct(plane.Origin) - plane.Normal.DotProduct(point)) / plane.Normal.DotProduct(direction.Normalize());
            return point.Add(direction.Normalize() * offsetMulti);
        }

        /// <summary>
        /// The point is on the plane when |A·x + B·y + C·z + D| is within DOUBLE_EPS, using the
        /// coefficients that PlaneEquation builds from the Dynamo plane.
        /// </summary>
        public static bool IsOn(this Autodesk.DesignScript.Geometry.Plane plane, Autodesk.DesignScript.Geometry.Point point)
        {
            
            PlaneEquation planeEq = new PlaneEquation(plane);
            return MathComparisonUtils.IsLessThanOrAlmostEqual
                (
                Math.Abs(planeEq.A * point.X + planeEq.B * point.Y + planeEq.C * point.Z + planeEq.D), DOUBLE_EPS
                );
        }

        #endregion

        #region Trim 

        /// <summary>
        /// Moves one edge of a single planar surface onto a plane, either by trimming the surface
        /// where the plane crosses it or by extending the two neighbouring straight edges until
        /// they reach the plane. Polysurfaces and NURBS surfaces, surfaces without vertices, edges
        /// already on the plane and every failed attempt all return the input surface.
        /// </summary>
        public static Autodesk.DesignScript.Geometry.Surface TrimExtendSurface(this Autodesk.DesignScript.Geometry.Surface surface, Autodesk.DesignScript.Geometry.Plane plane, int edgeIndex = -1)
        {
            if (surface is PolySurface || surface is NurbsSurface)
            {
                return surface;
            }

            // Vertex i is taken as the start of edge i and vertex i+1 as its end, so the indexing
            // below assumes edges and vertices follow one another around the boundary.
            var points = surface.Vertices.Select(x => x.PointGeometry).ToList();
            int count = points.Count;
            if (count == 0) 
            {
                return surface;
            }

            int index = edgeIndex;
            if(edgeIndex == -1)
            {
                // With no edge given, the edge whose midpoint lies nearest the plane is chosen.
                index = surface.Edges.Select((item, i) => new { Item = item, Index = i })
                    .OrderBy(x => x.Item.CurveGeometry.PointAtParameter(.5).DistanceTo(plane))
                    .FirstOrDefault().Index;
            }

            // Work is needed only when at least one end of the chosen edge is off the plane.
            if (!plane.IsOn(points[index]) || !plane.IsOn(points[(index + 1) % count]))
            {
                Surface result = null;
                // Only the first intersection per outline is requested. A point result, or the
                // start of a curve result, becomes the pick point passed to Trim.
                var geoms = IntersectGeometryWithPlane(surface, plane, true);
                if (geoms.Count != 0)
                {
                    Point centralPoint = null;
                    if (geoms[0] is Point intersectionPoint)
                    {
                        centralPoint = intersectionPoint;
                    }
                    else if (geoms[0] is Autodesk.DesignScript.Geometry.Curve curve)
                    {
                        centralPoint = curve.StartPoint;
                    }

                    // Trim by plane orientated
                    Plane trimPlane = Plane.ByOriginNormal(plane.Origin, plane.Normal);
                    // The trim plane is turned so that its normal points from the surface's middle
                    // point toward its projection on the plane, that is, from the surface toward
                    // the plane. It stays as given when the middle point already lies on the plane
                    // or the direction equals the plane normal.
                    Point surfacePoint = GetDefaultPoint(surface, -1);
                    if (surfacePoint is not null)
                    {
                        Point prjPoint = ProjectOnPlane(surfacePoint, plane);
                        if (!prjPoint.IsAlmostEqualTo(surfacePoint))
                        {
                            Vector prjDir = prjPoint.Subtract(surfacePoint.AsVector()).AsVector().Normalized();
                            if (!prjDir.IsAlmostEqualTo(plane.Normal))
                            {
                                trimPlane = Plane.ByOriginNormal(plane.Origin, prjDir);
                            }
                        }
                    }

                    try
                    {
                        var trimGeoms = surface.Trim(trimPlane, centralPoint);
                        if (trimGeoms is not null && trimGeoms.Length > 0)
                        {
                            // The piece to keep is the one whose middle point reaches the trim
                            // plane by moving along the trim plane normal, which is the same side
                            // as the original surface's middle.
                            foreach (var item in trimGeoms)
                            {
                                var defPt = GetDefaultPoint(item, -1);
                                if (defPt is not null)
                                {
                                    var projectPt = ProjectOnPlane(defPt, trimPlane);
                                    if (!projectPt.IsAlmostEqualTo(defPt))
                                    {
                                        var prjDir = projectPt.Subtract(defPt.AsVector()).AsVector().Normalized();
                                        if (prjDir.IsAlmostEqualTo(trimPlane.Normal))
                                        {
                                            result = item as Surface;
                                            break;
                                        }
                                    }
                                }
                            }
                            // If no piece passes that test, the piece with the largest perimeter
                            // is kept. Cast throws if a piece is not a Surface, and the catch then
                            // gives null, so the original surface is returned.
                            if (result is null)
                            {
                                var sortedSurfaces = trimGeoms.Cast<Surface>().OrderByDescending(x => x.Perimeter);
                                result = sortedSurfaces.FirstOrDefault();
                            }
                        }
                    }
                    catch (Exception) 
                    {
                        result = null;
                    }


                }
                else
                {
                    // Project edge on plane maintaining x and y axes

                    var prevEdge = surface.Edges[(count + index - 1) % count];

                    var secondRefPt1 = points[index]; Vector v1;
                    var nextEdge = surface.Edges[(index + 1) % count];
                    // v1 runs from the vertex before the edge to the edge's start, continuing the
                    // previous edge. If either neighbour is not a straight Line, the surface is
                    // returned unchanged.
                    if (prevEdge.CurveGeometry is Autodesk.DesignScript.Geometry.Line l1)
                    {
                        var secondRefPt0 = points[(count + index - 1) % count];
                        v1 = secondRefPt1.Subtract(secondRefPt0.AsVector()).AsVector();

                    }
                    else
                    {
                        return surface;
                    }

                    v1 = v1.Normalized();

                    // v2 runs from the vertex after the edge's end back toward that end, so it
                    // continues the next edge backwards. Example: for a rectangle whose top edge
                    // must reach a higher plane, both side edges grow upward.
                    var firstRefPt1 = points[(index + 1) % count]; Vector v2;
                    if (nextEdge.CurveGeometry is Autodesk.DesignScript.Geometry.Line l)
                    {
                        var firstRefPt0 = points[(index + 2) % count];
                        v2 = firstRefPt1.Subtract(firstRefPt0.AsVector()).AsVector();
                    }
                    else
                    {
                        return surface;
                    }
                    v2 = v2.Normalized();

                    // Only the two vertices of the chosen edge move. The surface is rebuilt from
                    // the updated vertex list, and a failed rebuild returns the original.
                    points[index] = ProjectOnPlane(points[index], plane, v1);
                    points[(index + 1) % count] = ProjectOnPlane(points[(index + 1) % count], plane, v2);
                    try
                    {
                        result = Surface.ByPerimeterPoints(points);
                    }
                    catch (Exception)
                    {
                        result = null;
                    }
                }

                if (result is not null) 
                {
                    return result;
                }
            }

            return surface;
        }

        /// <summary>
        /// Returns the indices of straight edges of outerSurface that are within tolerance of
        /// otherGeometry and run along its main direction.
        /// </summary>
        public static List<int> FindClosestEdgeIndices(this Autodesk.DesignScript.Geometry.Surface outerSurface, Autodesk.DesignScript.Geometry.Geometry otherGeometry, double tolerance)
        {
            List<int> result = new List<int>();

            if(outerSurface is null || otherGeometry is null)
            {
                return result;
            }

            // For a curve, the reference direction is its start tangent. For a surface it is Z ×
            // normal, a horizontal direction lying in the surface; for a vertical wall face this
            // is the wall's run direction.
            Vector intNormal = otherGeometry.GetDefaultNormal();
            if (intNormal is not null && otherGeometry is Surface)
            {
                intNormal = Vector.ZAxis().Cross(intNormal);
            }

            // A horizontal surface has a normal parallel to Z, so the cross product has almost
            // zero length and the method returns an empty list.
            if(intNormal is null || MathComparisonUtils.IsLessThanOrAlmostEqual(intNormal.Length, DOUBLE_EPS))
            {
                return result;
            }

            var edgeIndices = outerSurface.Edges
                .Select((item, i) => new { Item = item.CurveGeometry, Index = i })
                .Where(x => x.Item.DistanceTo(otherGeometry) < tolerance)
                .ToList();

            foreach (var edgeIndex in edgeIndices)
            {
                // Edges are compared through their start tangent, and parallelism in either sense
                // counts.
                if (edgeIndex.Item is Autodesk.DesignScript.Geometry.Line && IsAlmostParallel(edgeIndex.Item.GetDefaultNormal(), intNormal))
                {
                    result.Add(edgeIndex.Index);
                }
            }

            return result;
        }

        /// <summary>
        /// Moves edge edgeIndex onto the plane by rebuilding its two neighbouring edges. Unlike
        /// TrimExtendSurface, an explicit index is required: the default −1, an out-of-range index,
        /// an edge already on the plane, unsupported surface types and any failure all return the
        /// input surface.
        /// </summary>
        public static Autodesk.DesignScript.Geometry.Surface ProjectEdgeOnReferencePlane(this Autodesk.DesignScript.Geometry.Surface surface, Plane plane, double tolerance, int edgeIndex = -1)
        {
            if (surface is PolySurface || surface is NurbsSurface || plane is null)
            {
                return surface;
            }

            var curves = surface.Edges.Select(x => x.CurveGeometry).ToList();
            int curveCount = curves.Count;

            if(curveCount == 0 || edgeIndex < 0 || edgeIndex >= curves.Count)
            {
                return surface;
            }

            if(MathComparisonUtils.IsAlmostZero(curves[edgeIndex].DistanceTo(plane)))
            {
                return surface;
            }

            // prev and next wrap around, so edge 0's previous edge is the last edge. This assumes
            // Edges are listed in boundary order.
            int prev = (curveCount + edgeIndex - 1) % curveCount;
            int next = (edgeIndex + 1) % curveCount;

            
            var iL = curves[prev]; var iR = curves[next];
            double iLLength = iL.Length; double iRLength = iR.Length;
            // If a neighbour's far end (the start of the previous edge, the end of the next edge)
            // already lies on the plane, that neighbour would shrink to nothing once the edge
            // moves. It is marked for removal and not trimmed.
            bool shouldTrimLeft = MathComparisonUtils.IsAlmostZero(iL.StartPoint.DistanceTo(plane));
            bool shouldTrimRight = MathComparisonUtils.IsAlmostZero(iR.EndPoint.DistanceTo(plane));
            if (!shouldTrimLeft)
            {
                // Passing the original edge as refGeom makes TrimExtendCurve move the neighbour's
                // end nearest that edge, keeping the far corner fixed.
                iL = iL.TrimExtendCurve(plane, curves[edgeIndex]);
            }

            if(!shouldTrimRight)
            {
                iR = iR.TrimExtendCurve(plane, curves[edgeIndex]);
            }
            // A trimmed neighbour is also dropped when ShouldRemoveCurve finds it lying along the
            // plane, unchanged or collapsed.
            shouldTrimLeft = shouldTrimLeft || ShouldRemoveCurve(iL, plane, tolerance, iLLength);
            shouldTrimRight = shouldTrimRight || ShouldRemoveCurve(iR, plane, tolerance, iRLength);

            var geomsL = IntersectGeometryWithPlane(iL, plane, true);
            var geomsR = IntersectGeometryWithPlane(iR, plane, true);
            if (geomsL.Count == 0 || geomsR.Count == 0)
            {
                return surface;
            }

            // Of each neighbour's intersections with the plane, the one nearest the original edge
            // becomes an end of the new edge. If either one is not a Point, the surface is
            // returned unchanged.
            var geoms = geomsR.OrderBy(x => x.DistanceTo(curves[edgeIndex])).ToList();
            geomsL = geomsL.OrderBy(x => x.DistanceTo(curves[edgeIndex])).ToList();
            var pointL = geomsL[0] as Autodesk.DesignScript.Geometry.Point;
            var pointR = geoms[0] as Autodesk.DesignScript.Geometry.Point;

            if (pointL is not null && pointR is not null)
            {
                try
                {
                    curves[edgeIndex] = Line.ByStartPointEndPoint(pointL, pointR);
                    curves[prev] = iL;
                    curves[next] = iR;
                    if (shouldTrimLeft & shouldTrimRight)
                    {
                        // When both neighbours go, the higher index is removed first so the lower
                        // index still points at the right curve.
                        curves.RemoveAt(Math.Max(prev, next));
                        curves.RemoveAt(Math.Min(prev, next));
                    }
                    else if (shouldTrimLeft)
                    {
                        curves.RemoveAt(prev);
                    }
                    else if (shouldTrimRight)
                    {
                        curves.RemoveAt(next);
                    }

                    // After removals the new edge may run straight on from another line. Those
                    // runs are merged before joining with a 0.001 tolerance and patching. If the
                    // patch is null, the original surface is used.
                    curves = MergeCollinearCurves(curves);
                    return Surface.ByPatch(Autodesk.DesignScript.Geometry.PolyCurve.ByJoinedCurves(curves, 0.001, true)) ?? surface;
                }
                catch (Exception)
                {
                }
            }

            return surface;
        }


        /// <summary>
        /// A curve counts as removable when both ends are within tolerance of the plane and the
        /// curve either kept its length through trimming (it already lay along the plane) or was
        /// reduced to zero length.
        /// </summary>
        public static bool ShouldRemoveCurve(Curve curve, Plane plane, double tolerance, double originalLength)
        {
            if(curve is null || plane is null)
            {
                return false;
            }

            if (MathComparisonUtils.IsLessThan(curve.StartPoint.DistanceTo(plane), tolerance)
                    && MathComparisonUtils.IsLessThan(curve.EndPoint.DistanceTo(plane), tolerance))
            {
                return (MathComparisonUtils.IsAlmostEqual(originalLength, curve.Length)
                    || MathComparisonUtils.IsAlmostZero(curve.Length));
            }

            return false;
        }

        /// <summary>
        /// Trims or extends a Line or Arc so that one end lies on the plane. Other curve types, a
        /// line parallel to the plane and failures return the input curve; null inputs return null.
        /// </summary>
        public static Curve TrimExtendCurve(this Curve curve, Plane plane, Autodesk.DesignScript.Geometry.Geometry refGeom = null)
        {
            if (curve is null || plane is null)
            {
                return null;
            }

            double distStart =  curve.StartPoint.DistanceTo(plane);
            double distEnd = curve.EndPoint.DistanceTo(plane);

            // closestEnd is the end nearer the plane. The arc branch uses it as a fallback target
            // when no intersection point lies on the arc.
            var closestEnd = distStart < distEnd ? curve.StartPoint : curve.EndPoint;

            Curve result = null;

            try
            {
                if (curve is Line line)
                {
                    Vector normalPlane = plane.Normal;
                    Vector dir = line.Direction;

                    if (MathComparisonUtils.IsLessThanOrAlmostEqual(Math.Abs(dir.Dot(normalPlane)), DOUBLE_EPS))
                    {
                        return curve;
                    }

                    // The end to move is the one nearer the plane. When refGeom is given, it is
                    // the end nearer refGeom instead.
                    bool extendStart = distStart < distEnd;
                    if(refGeom is not null)
                    {
                        extendStart = curve.StartPoint.DistanceTo(refGeom) < curve.EndPoint.DistanceTo(refGeom);
                    }

                    Point pt = extendStart ? curve.StartPoint : curve.EndPoint;

                    PlaneEquation eq = new PlaneEquation(plane);
                    // t solves A(p + t·dir) + D = 0 along the line. Example for plane z = 0: start
                    // (0,0,2), end (0,0,5); the step t·dir is (0,0,−2) whatever the length of dir,
                    // so the new line is (0,0,0)–(0,0,5).
                    double t = -(eq.A * pt.X + eq.B * pt.Y + eq.C * pt.Z + eq.D) / (eq.A * dir.X + eq.B * dir.Y + eq.C * dir.Z);


                    Point newEnd = pt.Add(dir.Scale(t));
                    if(extendStart)
                    {
                        result = Line.ByStartPointEndPoint(newEnd, line.EndPoint);
                    }
                    else
                    {
                        result = Line.ByStartPointEndPoint(line.StartPoint, newEnd);
                    }
                }
                else if(curve is Autodesk.DesignScript.Geometry.Arc arc)
                {
                    // The arc's full circle is intersected with the plane so that intersections
                    // beyond the arc's current ends are found too.
                    var circle = Circle.ByCenterPointRadiusNormal(arc.CenterPoint, arc.Radius, arc.Normal);
                    var pts = plane.Intersect(circle).OfType<Point>().ToArray();
                    if (pts.Length == 1)
                    {
                        // A single touch point (plane tangent to the circle): the arc is rebuilt
                        // from its far end, through its old midpoint, to that point.
                        result = Autodesk.DesignScript.Geometry.Arc.ByThreePoints(distStart < distEnd ? curve.EndPoint : curve.StartPoint, arc.PointAtParameter(0.5), pts[0]);
                    }
                    else if (pts.Length == 2)
                    {
                        // Each vector points from a point's projection on the plane to the point,
                        // so it shows which side of the plane the centre, start and end lie on.
                        // Equal vectors mean the same side.
                        var planeBasedStartVec = arc.CenterPoint.Subtract(ProjectOnPlane(arc.CenterPoint, plane).AsVector()).AsVector().Normalized();
                        var centerBasedStartVec = arc.StartPoint.Subtract(ProjectOnPlane(arc.StartPoint, plane).AsVector()).AsVector().Normalized();
                        var centerBasedEndVec = arc.EndPoint.Subtract(ProjectOnPlane(arc.EndPoint, plane).AsVector()).AsVector().Normalized();

                        // filteredPoints keeps the intersections that lie on the existing arc.
                        // With refGeom it is replaced by the single intersection nearest refGeom,
                        // whether or not that point is on the arc.
                        var filteredPoints = pts.Where(x => arc.PointAtParameter(arc.ParameterAtPoint(x)).IsAlmostEqualTo(x)).ToArray();
                        if (refGeom is not null)
                        {
                            Point isPtClosest = pts.OrderBy(x=> refGeom.DistanceTo(x)).FirstOrDefault();
                            if(isPtClosest is not null)
                            {
                                filteredPoints = new Point[1] { isPtClosest };
                            }
                        }

                        // Centre, start and end all on one side: keep the end far from the plane
                        // and run a centre-based arc to the intersection nearest it, or to the one
                        // nearest closestEnd when none lie on the arc.
                        if (planeBasedStartVec.IsAlmostEqualTo(centerBasedStartVec) && planeBasedStartVec.IsAlmostEqualTo(centerBasedEndVec))
                        {
                            Point startPoint = distStart < distEnd ? curve.EndPoint : curve.StartPoint;
                            var endPt = pts.OrderBy(x => x.DistanceTo(startPoint)).FirstOrDefault();
                            if(filteredPoints.Length == 0)
                            {
                                endPt = pts.OrderBy(x => x.DistanceTo(closestEnd)).FirstOrDefault();
                            }

                            result = Autodesk.DesignScript.Geometry.Arc.ByCenterPointStartPointEndPoint(arc.CenterPoint, startPoint, endPt);
                            // With two on-arc intersections, the new arc's midpoint must lie on
                            // the original arc. Otherwise the arc went the long way round and is
                            // rebuilt in the opposite sense. Without two, the same reversal
                            // happens when the normal flipped and the end was the point moved.
                            if(filteredPoints.Length == 2)
                            {
                                var md = result.PointAtParameter(0.5);
                                var onCvePt = arc.PointAtParameter(arc.ParameterAtPoint(md));
                                if (!md.IsAlmostEqualTo(onCvePt))
                                {
                                    result = Autodesk.DesignScript.Geometry.Arc.ByCenterPointStartPointEndPoint(arc.CenterPoint, endPt, startPoint);
                                }
                            }
                            else if (!result.Normal.IsAlmostEqualTo(arc.Normal) && distStart > distEnd)
                            {
                                result = Autodesk.DesignScript.Geometry.Arc.ByCenterPointStartPointEndPoint(arc.CenterPoint, endPt, startPoint);
                            }
                        }
                        else if(!planeBasedStartVec.IsAlmostEqualTo(centerBasedStartVec) && !planeBasedStartVec.IsAlmostEqualTo(centerBasedEndVec))
                        {
                            result = Autodesk.DesignScript.Geometry.Arc.ByThreePoints(pts[0], arc.PointAtParameter(0.5), pts[1]);
                        }
                        else if(planeBasedStartVec.IsAlmostEqualTo(centerBasedStartVec) && !planeBasedStartVec.IsAlmostEqualTo(centerBasedEndVec) && filteredPoints.Length != 0)
                        {
                            result = Autodesk.DesignScript.Geometry.Arc.ByThreePoints(arc.StartPoint, arc.PointAtParameter(0.5), filteredPoints[0]);
                        }
                        else if (!planeBasedStartVec.IsAlmostEqualTo(centerBasedStartVec) && planeBasedStartVec.IsAlmostEqualTo(centerBasedEndVec) && filteredPoints.Length != 0)
                        {
                            result = Autodesk.DesignScript.Geometry.Arc.ByThreePoints(arc.EndPoint, arc.PointAtParameter(0.5), filteredPoints[0]);
                        }
                    }
                }
            }
            catch (Exception) 
            {
                result = null;
            }
            

            if(result is not null)
            {
                return result;
            }

            return curve;
        }

        /// <summary>
        /// Collects the plane's intersections with a curve, or with the outer boundary curves of a
        /// surface. Failures on single curves are skipped, and the list is empty rather than null.
        /// </summary>
        public static List<Autodesk.DesignScript.Geometry.Geometry> IntersectGeometryWithPlane(this Autodesk.DesignScript.Geometry.Geometry geometry, Plane plane, bool onlyFirstIntersection = true)
        {
            List<Autodesk.DesignScript.Geometry.Geometry> results = new List<Autodesk.DesignScript.Geometry.Geometry>();

            if(geometry is null || plane is null)
            {
                return results;
            }

            if (geometry is Surface surface)
            {
                var outerSurface = surface.SuppsDynCore();
                var polyCurves = outerSurface.GetOuterPolyCurves();
                foreach (PolyCurve polyCurve in polyCurves)
                {
                    if (polyCurve is not null)
                    {
                        var curves = polyCurve.Curves();
                        foreach (Curve curve in curves)
                        {
                            if (curve is not null)
                            {
                                try
                                {
                                    var geoms = plane.Intersect(curve);
                                    if (geoms is not null && geoms.Length != 0)
                                    {
                                        results.AddRange(geoms);
                                        // The break leaves only the current polycurve's loop, so
                                        // with onlyFirstIntersection a surface still contributes
                                        // one hit per outer polycurve. For a curve argument the
                                        // flag has no effect and every intersection is returned.
                                        if (onlyFirstIntersection)
                                        {
                                            break;
                                        }
                                    }
                                }
                                catch (Exception){}
                            }
                        }
                    }
                }

            }
            else if (geometry is Curve curve)
            {
                try
                {
                    var geoms = plane.Intersect(curve);
                    if (geoms is not null && geoms.Length != 0)
                    {
                        results.AddRange(geoms);
                    }
                }
                catch (Exception){}

            }

            return results;
        }

        #endregion

        #region Collinear Helpers

        /// <summary>
        /// Tests the cross product of (p2 − p1) and (p3 − p1) component by component. It is not
        /// normalised, so longer spans make the test stricter. Example: (0,0,0), (1,0,0),
        /// (2,0.001,0) gives crossZ 0.001, above 0.0001, so the points are not collinear.
        /// </summary>
        public static bool AreCollinear(Autodesk.DesignScript.Geometry.Point p1, Autodesk.DesignScript.Geometry.Point p2, Autodesk.DesignScript.Geometry.Point p3)
        {
            double v1dX = p2.X - p1.X;
            double v1dY = p2.Y - p1.Y;
            double v1dZ = p2.Z - p1.Z;
            double v2dX = p3.X - p1.X;
            double v2dY = p3.Y - p1.Y;
            double v2dZ = p3.Z - p1.Z;

            double crossX = v1dY * v2dZ - v1dZ * v2dY;
            double crossY = v1dZ * v2dX - v1dX * v2dZ;
            double crossZ = v1dX * v2dY - v1dY * v2dX;

            return Math.Abs(crossX) < DOUBLE_EPS && Math.Abs(crossY) < DOUBLE_EPS && Math.Abs(crossZ) < DOUBLE_EPS;
        }

        /// <summary>
        /// Keeps the first and last points and drops any middle point collinear with the last kept
        /// point and the next one. Example: (0,0), (1,0), (2,0), (2,1) becomes (0,0), (2,0), (2,1).
        /// Lists with fewer than three points come back as the same instance.
        /// </summary>
        public static List<Point> RemoveCollinearPoints(this List<Autodesk.DesignScript.Geometry.Point> points)
        {
            if (points.Count < 3)
                return points;

            var result = new List<Autodesk.DesignScript.Geometry.Point>(); result.Add(points[0]);
            for (int i = 1; i < points.Count - 1; i++)
            {
                if (!AreCollinear(result[result.Count - 1], points[i], points[i + 1]))
                {
                    result.Add(points[i]);
                }
            }

            result.Add(points[points.Count - 1]);

            return result;
        }


        /// <summary>
        /// Rebuilds a surface whose consecutive straight edges run in line as one with those edges
        /// merged. surfaceWasModified is set only when a joined polycurve was produced; if the
        /// patch is null the input surface is returned with the flag still true.
        /// </summary>
        public static Surface RemoveCollinearEges(this Surface surface, ref bool surfaceWasModified)
        {
            surfaceWasModified = false;
            if (surface is null)
                return null;

            var curves = surface.Edges.Select(x => x.CurveGeometry).ToList();
            if(curves.Count < 3)
            {
                return surface;
            }

            var mergedCurves = MergeCollinearCurves(curves);
            // An unchanged curve count means nothing merged, so the input surface is returned
            // unmodified.
            if(mergedCurves.Count == curves.Count)
            {
                return surface;
            }

            try
            {
                var pl = PolyCurve.ByJoinedCurves(mergedCurves, 0.001, true);
                if(pl is not null)
                {
                    surfaceWasModified = true;
                    return Surface.ByPatch(pl) ?? surface;
                }
            }
            catch (Exception) 
            {
                surfaceWasModified = false;
            }

            return surface;
        }

        /// <summary>
        /// Walks the edges in order and merges each line with the following lines that are parallel
        /// to it, in either sense, into one line from the first start to the last absorbed end.
        /// Non-line curves pass through unchanged.
        /// </summary>
        private static List<Curve> MergeCollinearCurves(List<Autodesk.DesignScript.Geometry.Curve> curves)
        {
            int count = curves.Count;
            var mergedCurves = new List<Autodesk.DesignScript.Geometry.Curve>();
            var usedIndices = new HashSet<int>();

            for (int i = 0; i < count; i++)
            {
                if (usedIndices.Contains(i)) continue;

                if (curves[i] is Autodesk.DesignScript.Geometry.Line line)
                {
                    Autodesk.DesignScript.Geometry.Point startPoint = line.StartPoint;
                    Autodesk.DesignScript.Geometry.Vector direction = line.Direction;
                    Autodesk.DesignScript.Geometry.Point endPoint = line.EndPoint;

                    // Mark the first line as used
                    usedIndices.Add(i);

                    // Extend the line as much as possible in the same linear direction
                    int next = (i + 1) % count;
                    int j = 0;
                    // The walk wraps with modulo but stops at any used index. Index 0 is always
                    // used by the first pass, so a run never continues from the last curve into
                    // the first.
                    while (next != i && j < count && !usedIndices.Contains(next))
                    {
                        if (curves[next] is Autodesk.DesignScript.Geometry.Line nextLine && direction.IsAlmostParallel(nextLine.Direction))
                        {
                            endPoint = nextLine.EndPoint;
                            usedIndices.Add(next);
                            next = (next + 1) % count;
                            j++;
                        }
                        else
                        {
                            break; // No more parallel lines, exit the loop
                        }
                    }

                    // Create a merged line from start to endPoint
                    mergedCurves.Add(Autodesk.DesignScript.Geometry.Line.ByStartPointEndPoint(startPoint, endPoint));
                }
                else
                {
                    // Directly add non-line curves to mergedCurves
                    mergedCurves.Add(curves[i]);
                    usedIndices.Add(i);
                }
            }

            return mergedCurves;
        }

        /// <summary>
        /// Returns the acute angle between the planes in degrees, from acos(|n1·n2| / (|n1||n2|)),
        /// so results lie from 0 to 90. Example: normals (0,0,1) and (0,1,1) give 1/1.414 = 0.707,
        /// so 45°. Null or parallel planes give 0.
        /// </summary>
        public static double GetAngleBetweenPlane(this Autodesk.DesignScript.Geometry.Plane plane, Autodesk.DesignScript.Geometry.Plane other)
        {
            if(plane is null || other is null )
            {
                return 0;
            }

            PlaneEquation thisPe = new PlaneEquation(plane); 
            PlaneEquation otherPe = new PlaneEquation(other);

            if(thisPe.IsAlmostParallel(otherPe))
            {
                return 0;
            }

            double numerator =  Math.Abs(thisPe.A * otherPe.A + thisPe.B * otherPe.B + thisPe.C * otherPe.C);
            double thisLength = Math.Sqrt(thisPe.A * thisPe.A + thisPe.B * thisPe.B + thisPe.C * thisPe.C);
            double otherLength = Math.Sqrt(otherPe.A * otherPe.A + otherPe.B * otherPe.B + otherPe.C * otherPe.C); 
            double denominator = (thisLength * otherLength);

            double result = numerator / denominator;

            return (180 / Math.PI) * Math.Acos(result);
        }

        /// <summary>
        /// Returns a 1-unit line starting at a point found by PlaneEquation.IntersectPlane and
        /// pointing along thisPe.Cross(otherPe). It is null when either plane is null or no point
        /// is returned.
        /// </summary>
        public static Autodesk.DesignScript.Geometry.Line IntersectPlane(this Autodesk.DesignScript.Geometry.Plane plane, Autodesk.DesignScript.Geometry.Plane other)
        {
            if (plane is null || other is null)
            {
                return null;
            }

            PlaneEquation thisPe = new PlaneEquation(plane);
            PlaneEquation otherPe = new PlaneEquation(other);

            Autodesk.Revit.DB.XYZ onLine = thisPe.IntersectPlane(otherPe);

            if (onLine is not null)
            {
                return Line.ByStartPointDirectionLength(onLine.ToPoint(true), thisPe.Cross(otherPe).ToVector(true), 1);
            }

            return null;
        }

        #endregion

        /// <summary>
        /// Only Lines can be vertical. The test is whether the absolute Z of the start tangent is
        /// almost 1.
        /// </summary>
        public static bool IsVertical(this Autodesk.DesignScript.Geometry.Curve curve)
        {
            if(curve is not Autodesk.DesignScript.Geometry.Line)
            {
                return false;
            }

            bool res = false;
            using (Vector dir = curve.TangentAtParameter(0))
            {
                res = MathComparisonUtils.IsAlmostEqual(Math.Abs(dir.Z), 1);
            }

            return res;
        }

        /// <summary>
        /// Any curve type is accepted, but only its start tangent is checked against Z. An arc in a
        /// vertical plane that starts level therefore counts as horizontal.
        /// </summary>
        public static bool IsHorizontal(this Autodesk.DesignScript.Geometry.Curve curve) 
        {
            bool res = false;
            using (Vector dir = curve.GetDefaultNormal())
            using (Vector z = Vector.ZAxis()) 
            {
                res = MathComparisonUtils.IsLessThanOrAlmostEqual(Math.Abs(dir.Dot(z)), DOUBLE_EPS);
            }

            return res;
        }

        /// <summary>
        /// Builds a Dynamo surface for a host object from its geometry without cut-outs (from the
        /// SuppsRvt helper), keeping only outer boundaries. Null is returned on null input or when
        /// no surface is found.
        /// </summary>
        public static Autodesk.DesignScript.Geometry.Surface GetSurfaceWithoutCutOuts(this Autodesk.Revit.DB.HostObject hostObject, Plane centerPlane, bool isWall = false)
        {
            if(hostObject is null || centerPlane is null)
            {
                return null;
            }

            Surface surface = null;
            
            try
            {
                var geom = hostObject.SuppsRvt().GetGeometryWithoutCutOuts();
                if (geom == null || geom.Count == 0)
                {
                    return null;
                }

                var geomSurfaces = new List<Autodesk.DesignScript.Geometry.Surface>();
                // For walls, all solids are united and cut with the centre plane, giving the
                // wall's section surface in that plane.
                if (isWall)
                {
                    var solids = geom.Select(x => x.ToProtoType(true)).Where(y => y is not null).ToList();
                    if (solids.Count == 0)
                    {
                        return null;
                    }

                    var solid = Autodesk.DesignScript.Geometry.Solid.ByUnion(solids);
                    if(solid is not null)
                    {
                        geomSurfaces = solid.Intersect(centerPlane).Cast<Autodesk.DesignScript.Geometry.Surface>().ToList(); 
                    }
                }
                else
                {
                    // For other classes I presully use TopFace of various elements
                    var normal = centerPlane.Normal.ToXyz();
                    var highestPlanarFace = geom.SelectMany(x => x.Faces.OfType<Autodesk.Revit.DB.PlanarFace>()).
                        Where(x => x.FaceNormal.IsAlmostEqualTo(normal)).FirstOrDefault();

                    if (highestPlanarFace != null)
                    {
                        geomSurfaces = highestPlanarFace.ToProtoType(true).Cast<Autodesk.DesignScript.Geometry.Surface>().ToList();
                    }
                }

                if (geomSurfaces.Count == 0)
                {
                    return null;
                }

                // Several surfaces are united. Replacing the result with its outer surfaces then
                // drops inner loops. If that step throws, the catch returns the surface as it
                // stood after the union.
                surface = geomSurfaces.Count > 1 ? Surface.ByUnion(geomSurfaces) : geomSurfaces[0];

                var outerSurfaces = surface.SuppsDynCore().GetOuterSurfaces();
                if(outerSurfaces.Count > 0)
                {
                    surface = outerSurfaces.Count > 1 ? Surface.ByUnion(outerSurfaces) : outerSurfaces[0];
                }
            }
            catch (Exception)
            {}

            return surface;
        }

        /// <summary>
        /// Outcome codes for IsValidForAnalyticalPanel. That method sets only Valid,
        /// NotValidForRevit and CircleEllipse.
        /// </summary>
        public enum SurfaceValidForAnalyticalPanelStatusEnum
        {
            Valid,
            ChildClassNonTransferableToSingleSurface,
            OpeningsNotValid,
            NotValidForRevit,
            CircleEllipse,
        }

        /// <summary>
        /// Checks only the first outer polycurve, by converting it to a Revit CurveLoop. A
        /// conversion that throws counts as NotValidForRevit.
        /// </summary>
        public static bool IsValidForAnalyticalPanel(this Autodesk.DesignScript.Geometry.Surface surface, out SurfaceValidForAnalyticalPanelStatusEnum status)
        {
            if(surface is null)
            {
                status = SurfaceValidForAnalyticalPanelStatusEnum.NotValidForRevit;
                return false;
            }

            var pc = surface.SuppsDynCore().GetOuterPolyCurves();
            if(pc.Count == 0 || (pc.Count > 0 && pc[0] is null))
            {
                status = SurfaceValidForAnalyticalPanelStatusEnum.NotValidForRevit;
                return false;
            }

            CurveLoop loop = null;
            try
            {
                loop = pc[0].ToCurveLoop();
            }
            catch (Exception)
            {
            }
            // A loop with fewer than two curves is a single closed curve that ToCurveLoop could
            // not split into halves. It is reported as CircleEllipse before the general validity
            // check.
            if(loop is not null && loop.NumberOfCurves() < 2)
            {
                status = SurfaceValidForAnalyticalPanelStatusEnum.CircleEllipse;
                return false;
            }

            // IsCurveLoopValid is an outside helper that decides whether Revit accepts the loop.
            // When it fails, the status is NotValidForRevit.
            if(loop is null || !loop.IsCurveLoopValid())
            {
                status = SurfaceValidForAnalyticalPanelStatusEnum.NotValidForRevit;
                return false;
            }

            status = SurfaceValidForAnalyticalPanelStatusEnum.Valid;
            return true; 
        }
    }
}
