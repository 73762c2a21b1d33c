/*
 * Converts geometry between Advance Steel and IFC2X3 entities in both directions, and adds a few
 * model queries used during export. On the way out, a Matrix3d becomes an IfcLocalPlacement around
 * an IfcAxis2Placement3D built from the matrix origin, Z axis and X axis. Points, vectors and
 * polylines become IfcCartesianPoint, IfcDirection and IfcPolyline entities, and GetIfcCurve turns
 * a polyline into a circle, a 2D polyline or a composite curve of trimmed arcs and lines. On the
 * way in, placements are read back into matrices. The other helpers turn object ids into long
 * values, detect shortening features and discrete accessories, and gather compound members.
 */
using System;
using System.Collections.Generic;

using Consts = Autodesk.AdvanceSteel.Geometry.Constants;
using Tol = Autodesk.AdvanceSteel.Geometry.Tolerance;

using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;


namespace IFCPlugin
{

    public static class Extensions
    {
        #region ToIfc
        /// <summary>
        /// Builds an absolute placement: no parent is set, so the 3D placement from
        /// ToIfcAxis2Placement3D is read in world coordinates.
        /// </summary>
        public static IFC2X3.IfcLocalPlacement ToIfcObjectPlacement(this Matrix3d mat)
        {
            IFC2X3.IfcLocalPlacement placement = new IFC2X3.IfcLocalPlacement();
            // An IfcLocalPlacement without PlacementRelTo is relative to the world coordinate
            // system, so any hierarchy in the matrix must already be resolved.
            placement.PlacementRelTo = null;
            placement.RelativePlacement = new IFC2X3.IfcAxis2Placement() { AIfcAxis2Placement3D = ToIfcAxis2Placement3D(mat) };
            return placement;
        }

        /// <summary>
        /// Keeps only the origin, the Z axis (as Axis) and the X axis (as RefDirection), and drops
        /// Y. For the identity matrix this gives origin (0,0,0), Axis (0,0,1) and RefDirection
        /// (1,0,0).
        /// </summary>
        public static IFC2X3.IfcAxis2Placement3D ToIfcAxis2Placement3D(this Matrix3d mat)
        {
            IFC2X3.IfcAxis2Placement3D ifc2Placement = null;

            //get (World -> Matrix WCS)
            Point3d origin;
            Vector3d xaxis, yaxis, zaxis;
            mat.GetCoordSystem(out origin, out xaxis, out yaxis, out zaxis);
            // A zero-length axis would give a degenerate IfcDirection, so a world axis is used in
            // its place.
            if (zaxis.IsZeroLength())
            {
                zaxis = Vector3d.kZAxis;
            }
            if (xaxis.IsZeroLength())
            {
                xaxis = Vector3d.kXAxis;
            }

            // The axes are passed on as they come from GetCoordSystem and are not normalized here.
            IFC2X3.IfcCartesianPoint ifcOrigin = new IFC2X3.IfcCartesianPoint(origin.x, origin.y, origin.z);
            IFC2X3.IfcDirection ifcDirZ = zaxis.ToIfcDirection();
            IFC2X3.IfcDirection ifcDirX = xaxis.ToIfcDirection();

            // The constructor order (location, axis, ref direction) is the same mapping that Set
            // writes and ToMatrix3D reads back.
            ifc2Placement = new IFC2X3.IfcAxis2Placement3D(ifcOrigin, ifcDirZ, ifcDirX);

            return ifc2Placement;
        }

        /// <summary>
        /// The line's PointOnLine becomes the location and its Direction becomes the axis.
        /// </summary>
        public static IFC2X3.IfcAxis1Placement ToIfcAxis1Placement(this Line3d line)
        {
            IFC2X3.IfcAxis1Placement ifc1Axis = new IFC2X3.IfcAxis1Placement();

            ifc1Axis.Location = ToIfcCartesianPoint(line.PointOnLine);
            ifc1Axis.Axis = ToIfcDirection(line.Direction);

            return ifc1Axis;
        }

        public static IFC2X3.IfcDirection ToIfcDirection(this Vector3d vec)
        {
            return new IFC2X3.IfcDirection(vec.x, vec.y, vec.z);
        }

        /// <summary>
        /// Drops z, so only the projection of the vector onto XY is kept.
        /// </summary>
        public static IFC2X3.IfcDirection ToIfcDirection2D(this Vector3d vec)
        {
            return new IFC2X3.IfcDirection(vec.x, vec.y);
        }

        public static IFC2X3.IfcCartesianPoint ToIfcCartesianPoint(this Point2d pt)
        {
            return new IFC2X3.IfcCartesianPoint(pt.x, pt.y);
        }

        public static IFC2X3.IfcCartesianPoint ToIfcCartesianPoint(this Point3d pt)
        {
            return new IFC2X3.IfcCartesianPoint(pt.x, pt.y, pt.z);
        }

        /// <summary>
        /// Returns one IFC point per input point, in the same order. An empty array gives an empty
        /// list.
        /// </summary>
        public static List<IFC2X3.IfcCartesianPoint> ToIfcCartesianPoints(this Point3d[] pts)
        {
            List<IFC2X3.IfcCartesianPoint> lstIfcPt = new List<IFC2X3.IfcCartesianPoint>();
            foreach (Point3d pt in pts)
            {
                lstIfcPt.Add(pt.ToIfcCartesianPoint());
            }

            return lstIfcPt;
        }

        /// <summary>
        /// Drops z. The 2D profile helpers below build all their points this way.
        /// </summary>
        public static IFC2X3.IfcCartesianPoint ToIfcCartesianPoint2D(this Point3d pt)
        {
            return new IFC2X3.IfcCartesianPoint(pt.x, pt.y);
        }

        /// <summary>
        /// Always closes the outline by repeating the first vertex, so 4 vertices give 5 points.
        /// The polyline needs at least one vertex, because aspts[0] is read without a check.
        /// </summary>
        public static IFC2X3.IfcPolyline ToIfcPolyline(this Polyline3d polyline)
        {
            IFC2X3.IfcPolyline ifcPolyline = null;

            List<IFC2X3.IfcCartesianPoint> pts = new List<IFC2X3.IfcCartesianPoint>();
            Point3d[] aspts = polyline.Vertices;


            for (int ind = 0; ind < aspts.Length; ind++)
            {
                pts.Add(aspts[ind].ToIfcCartesianPoint());
            }
            pts.Add(aspts[0].ToIfcCartesianPoint());
            ifcPolyline = new IFC2X3.IfcPolyline();
            ifcPolyline.Points = pts;

            return ifcPolyline;
        }

        //Transform Polyline3d points in 2d points
        public static IFC2X3.IfcPolyline ToIfcPolyline2d(this Polyline3d polyline, bool bClosed = true)
        {
            // Works like ToIfcPolyline but with 2D points, and the closing point is optional. With
            // bClosed a 4-vertex polyline gives 5 points; without it, 4 points.
            IFC2X3.IfcPolyline ifcPolyline = null;

            List<IFC2X3.IfcCartesianPoint> pts = new List<IFC2X3.IfcCartesianPoint>();
            Point3d[] aspts = polyline.Vertices;


            for (int ind = 0; ind < aspts.Length; ind++)
            {
                pts.Add(aspts[ind].ToIfcCartesianPoint2D());
            }
            if (bClosed)
            {
                pts.Add(aspts[0].ToIfcCartesianPoint2D());
            }
            ifcPolyline = new IFC2X3.IfcPolyline();
            ifcPolyline.Points = pts;

            return ifcPolyline;
        }

        /// <summary>
        /// Builds a 2D circle from one vertex's arc data. The center is flattened to XY, the
        /// reference direction is a vector perpendicular to the arc normal flattened to 2D, and the
        /// radius is copied. The 2D placement is set through Value, not AIfcAxis2Placement3D.
        /// </summary>
        public static IFC2X3.IfcCircle GetIfcCircle(this VertexInfo vertexInfo)
        {
            IFC2X3.IfcCircle theCircle = new IFC2X3.IfcCircle();
            theCircle.Position = new IFC2X3.IfcAxis2Placement()
            {
                Value = new IFC2X3.IfcAxis2Placement2D()
                {
                    Location = vertexInfo.Center.ToIfcCartesianPoint2D(),
                    RefDirection = vertexInfo.Normal.GetPerpVector().ToIfcDirection2D()
                }
            };
            theCircle.Radius = vertexInfo.Radius;

            return theCircle;
        }

        /// <summary>
        /// Builds a 2D profile curve. A polyline marked as a circle becomes an IfcCircle, a
        /// polyline without arcs becomes an IfcPolyline, and any other polyline becomes a composite
        /// curve. The result is null when there are no vertices or the vertex info count differs
        /// from the vertex count.
        /// </summary>
        public static IFC2X3.IfcCurve GetIfcCurve(this Polyline3d polyline, bool bClosed = true)
        {
            IFC2X3.IfcCurve ifcCurve = null;

            // Any exception thrown while building is caught here and gives a null result, so
            // callers must handle null.
            try
            {
                int vtCount = polyline.VertexCount;
                VertexInfo[] vertexInfos = polyline.VertexInformation;

                if (vtCount > 0 && vtCount == vertexInfos.Length)
                {
                    // For a circle only the first vertex's info is used, and bClosed has no
                    // effect.
                    if (polyline.IsCircle)
                    {
                        ifcCurve = vertexInfos[0].GetIfcCircle();
                    }
                    else
                    {

                        // One arc vertex is enough to need the composite form. A polyline with
                        // only straight edges takes the cheaper polyline path.
                        bool arcs = false;
                        for (int ind = 0; ind < vtCount; ind++)
                        {
                            if (vertexInfos[ind].Type == VertexInfo.VertexInfoType.kArc)
                            {
                                arcs = true;
                                break;
                            }
                        }
                        if (!arcs)
                        {
                            ifcCurve = polyline.ToIfcPolyline2d(bClosed);
                        }
                        else
                        {
                            // Each vertex gives at most one segment, trimmed from that vertex to
                            // the next one.
                            IFC2X3.IfcCompositeCurve compositeCurve = new IFC2X3.IfcCompositeCurve();
                            compositeCurve.Segments = new List<IFC2X3.IfcCompositeCurveSegment>();
                            compositeCurve.SelfIntersect = EbInstanceModel.LOGICAL.dbFalse;

                            Point3d[] aspts = polyline.Vertices;
                            int nextIndx;

                            for (int ind = 0; ind < vtCount; ind++)
                            {
                                // The last vertex wraps back to vertex 0 only for a closed profile
                                // whose end does not already meet its start (within 1e-10). Four
                                // distinct vertices give segments 0-1, 1-2, 2-3 and 3-0 when
                                // closed, and only the first three when open.
                                if (ind == vtCount - 1)
                                {
                                    if (aspts[ind].DistanceTo(aspts[0]) < 1e-10 || !bClosed)
                                    {
                                        continue;
                                    }
                                    nextIndx = 0;
                                }
                                else
                                {
                                    nextIndx = ind + 1;
                                }

                                IFC2X3.IfcCompositeCurveSegment segment = new IFC2X3.IfcCompositeCurveSegment();
                                segment.Transition = IFC2X3.IfcTransitionCode.CONTINUOUS;
                                segment.SameSense = true;

                                IFC2X3.IfcTrimmedCurve trimmedCurve = new IFC2X3.IfcTrimmedCurve();
                                // With CARTESIAN trimming, Trim1 and Trim2 are given as points and
                                // not as curve parameters.
                                trimmedCurve.MasterRepresentation = IFC2X3.IfcTrimmingPreference.CARTESIAN;

                                IFC2X3.IfcCartesianPoint pt1 = aspts[ind].ToIfcCartesianPoint2D();
                                IFC2X3.IfcCartesianPoint pt2 = aspts[nextIndx].ToIfcCartesianPoint2D();

                                trimmedCurve.Trim1 = new List<IFC2X3.IfcTrimmingSelect>();
                                trimmedCurve.Trim1.Add(new IFC2X3.IfcTrimmingSelect()
                                {
                                    AIfcCartesianPoint = pt1
                                });

                                trimmedCurve.Trim2 = new List<IFC2X3.IfcTrimmingSelect>();
                                trimmedCurve.Trim2.Add(new IFC2X3.IfcTrimmingSelect()
                                {
                                    AIfcCartesianPoint = pt2
                                });

                                // The arc flag on vertex ind describes the segment that starts at
                                // that vertex.
                                if (vertexInfos[ind].Type == VertexInfo.VertexInfoType.kArc)
                                {
                                    trimmedCurve.BasisCurve = vertexInfos[ind].GetIfcCircle();
                                    // With SenseAgreement true, the arc runs from Trim1 to Trim2
                                    // in the circle's increasing-parameter (counterclockwise)
                                    // direction. Here that holds only when the arc normal points
                                    // along +Z within the shared ContextIFC tolerance; otherwise
                                    // the arc runs the other way.
                                    trimmedCurve.SenseAgreement = vertexInfos[ind].Normal.IsCodirectionalTo(Vector3d.kZAxis, ContextIFC.Instance.Tol);
                                }
                                else
                                {
                                    // A straight segment is an unbounded IfcLine through pt1 along
                                    // the chord, trimmed at both ends. For a segment from (0,0) to
                                    // (3,4), the orientation is (3,4) and the magnitude is 5. The
                                    // magnitude uses the full 3D length.
                                    IFC2X3.IfcLine ifcline = new IFC2X3.IfcLine();
                                    ifcline.Pnt = pt1;

                                    Vector3d dir = aspts[nextIndx] - aspts[ind];
                                    trimmedCurve.SenseAgreement = true;
                                    ifcline.Dir = new IFC2X3.IfcVector();
                                    ifcline.Dir.Orientation = dir.ToIfcDirection2D();
                                    ifcline.Dir.Magnitude = dir.GetLength();

                                    trimmedCurve.BasisCurve = ifcline;
                                }

                                segment.ParentCurve = trimmedCurve;
                                compositeCurve.Segments.Add(segment);
                            }

                            ifcCurve = compositeCurve;
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }

            return ifcCurve;
        }
        #endregion

        #region ToAs
        /// <summary>
        /// Reads only the local placement's own axes, ignoring PlacementRelTo. Placements other
        /// than IfcLocalPlacement give null, and RelativePlacement must hold a 3D placement.
        /// </summary>
        public static Matrix3d ToMatrix3D(this IFC2X3.IfcObjectPlacement placement)
        {
            Matrix3d mat = null;
            if (placement is IFC2X3.IfcLocalPlacement)
            {
                IFC2X3.IfcLocalPlacement locPlace = (placement as IFC2X3.IfcLocalPlacement);
                IFC2X3.IfcAxis2Placement3D placement3d = locPlace.RelativePlacement.AIfcAxis2Placement3D;
                mat = placement3d.ToMatrix3D();
            }

            return mat;
        }

        /// <summary>
        /// Folds in one parent level: the parent is read with ToMatrix3D, which ignores the
        /// grandparent. With a parent origin of (0,0,1000), a local origin of (500,0,0) and
        /// identity axes, the result origin is (500,0,1000).
        /// </summary>
        public static Matrix3d ToMatrix3D_Complete(this IFC2X3.IfcObjectPlacement placement)
        {
            Matrix3d mat = null;
            if (placement is IFC2X3.IfcLocalPlacement)
            {
                IFC2X3.IfcLocalPlacement locPlace = (placement as IFC2X3.IfcLocalPlacement);
                Matrix3d mat1 = locPlace.PlacementRelTo != null ? locPlace.PlacementRelTo.ToMatrix3D() : null;

                IFC2X3.IfcAxis2Placement3D placement3d = locPlace.RelativePlacement.AIfcAxis2Placement3D;
                mat = placement3d.ToMatrix3D();

                if (mat1 != null)
                {
                    // The parent goes on the left, so local coordinates are mapped by the local
                    // matrix first and then by the parent.
                    mat = mat1 * mat;
                }
            }

            return mat;
        }

        /// <summary>
        /// Needs a three-coordinate Location and both Axis and RefDirection set, since none of them
        /// has a fallback here.
        /// </summary>
        public static Matrix3d ToMatrix3D(this IFC2X3.IfcAxis2Placement3D placement3d)
        {
            Point3d origin = new Point3d(placement3d.Location.Coordinates[0], placement3d.Location.Coordinates[1], placement3d.Location.Coordinates[2]);
            // The local names are swapped: dirX holds the IFC Axis (the Z axis) and dirZ holds
            // RefDirection (the X axis). Passing them to SetCoordSystem as (dirZ, dirY, dirX) puts
            // RefDirection on X and Axis on Z.
            Vector3d dirX = new Vector3d(placement3d.Axis.DirectionRatios[0], placement3d.Axis.DirectionRatios[1], placement3d.Axis.DirectionRatios[2]);
            Vector3d dirZ = new Vector3d(placement3d.RefDirection.DirectionRatios[0], placement3d.RefDirection.DirectionRatios[1], placement3d.RefDirection.DirectionRatios[2]);
            dirZ.Normalize();
            dirX.Normalize();
            // Axis × RefDirection gives Y. For example, (0,0,1) × (1,0,0) = (0,1,0), which matches
            // the Z and X written by ToIfcAxis2Placement3D.
            Vector3d dirY = dirX.CrossProduct(dirZ);
            Matrix3d mat = new Matrix3d();
            mat.SetCoordSystem(origin, dirZ, dirY, dirX);
            return mat;
        }

        /// <summary>
        /// Overwrites the existing placement's coordinate and direction arrays in place, using the
        /// same Z to Axis and X to RefDirection mapping. Each array must already hold three
        /// entries. Other placement kinds are left unchanged.
        /// </summary>
        public static void Set(this IFC2X3.IfcObjectPlacement placement, Matrix3d mat)
        {
            if (placement is IFC2X3.IfcLocalPlacement)
            {
                IFC2X3.IfcLocalPlacement locPlace = (placement as IFC2X3.IfcLocalPlacement);
                var placement3d = locPlace.RelativePlacement.AIfcAxis2Placement3D;
                Point3d origin;
                Vector3d xaxis, yaxis, zaxis;
                mat.GetCoordSystem(out origin, out xaxis, out yaxis, out zaxis);
                placement3d.Location.Coordinates[0] = origin.x;
                placement3d.Location.Coordinates[1] = origin.y;
                placement3d.Location.Coordinates[2] = origin.z;
                placement3d.Axis.DirectionRatios[0] = zaxis.x;
                placement3d.Axis.DirectionRatios[1] = zaxis.y;
                placement3d.Axis.DirectionRatios[2] = zaxis.z;
                placement3d.RefDirection.DirectionRatios[0] = xaxis.x;
                placement3d.RefDirection.DirectionRatios[1] = xaxis.y;
                placement3d.RefDirection.DirectionRatios[2] = xaxis.z;

            }
        }

        /// <summary>
        /// Returns only the z value of the origin; the matrix rotation has no effect on it.
        /// </summary>
        public static double ToZElevation(this Matrix3d mat)
        {
            double elevation = 0.0;
            Point3d origin;
            Vector3d xaxis, yaxis, zaxis;
            mat.GetCoordSystem(out origin, out xaxis, out yaxis, out zaxis);
            elevation = origin.z;

            return elevation;
        }

        /// <summary>
        /// Needs three coordinates. ToPoint2D below reads only the first two.
        /// </summary>
        public static Point3d ToPoint3D(this IFC2X3.IfcCartesianPoint pt)
        {
            return new Point3d(pt.Coordinates[0], pt.Coordinates[1], pt.Coordinates[2]);
        }

        public static Point2d ToPoint2D(this IFC2X3.IfcCartesianPoint pt)
        {
            return new Point2d(pt.Coordinates[0], pt.Coordinates[1]);
        }
        #endregion

        #region ToIfcLongID
        /// <summary>
        /// Both overloads go through AsOldId, so they give the same value for the same object.
        /// </summary>
        public static long ToLongID(this FilerObject fObj)
        {
            return fObj.GetObjectId().AsOldId().ToInt64();
        }

        public static long ToLongID(this ObjectId objId)
        {
            return objId.AsOldId().ToInt64();
        }
        #endregion

        #region Others
        /// <summary>
        /// Opens each feature in turn and stops at the first BeamShortening or PlateFeatShortening.
        /// The NumFeatures check skips listing features when there are none.
        /// </summary>
        public static bool HasShortening(this AtomicElement elem)
        {
            bool hasShortening = false;
            if (elem.NumFeatures() > 0)
            {
                IEnumerable<ObjectId> ids = elem.GetFeatures(false);
                foreach (var id in ids)
                {
                    FilerObject fObj = DatabaseManager.Open(id);
                    if (fObj is BeamShortening || fObj is PlateFeatShortening)
                    {
                        hasShortening = true;
                        break;
                    }
                }
            }

            return hasShortening;
        }

        /// <summary>
        /// To not add discret elements
        /// </summary>
        /// <param name="mainAlias"></param>
        /// <returns>true if it's an discret element</returns>
        public static bool IsDiscretAccessory(this MainAlias mainAlias)
        {
            // True only for a part that is not a main part and is numberable or individually
            // numbered. A main part always gives false.
            bool isMain = mainAlias.IsMainPart;

            bool bNumberable = false, bIndividuallyNumbered = false;
            mainAlias.GetNumberingStatus(ref bNumberable, ref bIndividuallyNumbered);
            return !isMain && (bNumberable || bIndividuallyNumbered);
        }

        /// <summary>
        /// Get the driven object of compound, need it to find again the sub beams of plate in compound
        /// </summary>
        /// <param name="asObject"></param>
        /// <param name="drivensIds"></param>
        public static void GetCompoundDrivensIds(this Autodesk.AdvanceSteel.CADAccess.FilerObject asObject, ref List<ObjectId> drivensIds)
        {
            // The direct cast throws for any object that is not a CompoundBeam. A null input
            // passes the cast and is skipped by the check below.
            CompoundBeam compoundBeam = (CompoundBeam)asObject;
            if (null != compoundBeam)
            {
                MainAlias[] aliasArray = null;
                // The member ids are appended to the caller's list, which is not cleared first,
                // and null entries are skipped. drivensIds must not be null.
                compoundBeam.getCompoundElements(ref aliasArray);
                if (aliasArray != null)
                {
                    for (int i = 0; i < aliasArray.Length; i++)
                        if (aliasArray[i] != null)
                        {
                            drivensIds.Add(aliasArray[i].GetObjectId());
                        }
                }
            }
        }
        #endregion
    }
}
