/*
 * Wraps a host face from the Revit API together with the Transform that places it, so callers work
 * with points and curves in transformed ("Trf") coordinates while every face query runs in the
 * face's own ("Orig") coordinates. Instances come from rebar constraints (face or edge targets),
 * from a face plus transform, or from copy, and the two public constructors build a bounding box
 * from the face's tessellated edge curves in transformed space. Projection methods map input back
 * through ReverseTransform, ask the face or its surface, then map results forward; OffsetPoint
 * chains face projection, surface projection and edge extension in that order. Intersection
 * methods try the host face intersection first and fall back to solid and mesh routines that
 * DebugModes switches on or off. The solid index is cached per instance once a matching solid of
 * the host element is found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace FreeFormRebar
{
    /// <summary>
    /// Suffixes on local names mark the coordinate space: "Trf" values are in the space produced by
    /// Transform, "Orig" values are in the face's own space, which is what Face, Edge and Surface
    /// calls expect.
    /// </summary>
    public class FreeFormFace
    {
        /// <summary>
        /// Axis-aligned box in transformed coordinates, filled once by setBBox; stays null when the
        /// constructor returned early on null input or the face yielded no curves, and
        /// GetBBoxCorners then reports false.
        /// </summary>
        private BoundingBox bbox;
        /// <summary>
        /// Returned directly by GetSolid when set; IntersectRevitFaceWithCreatedFaceBySolids stores
        /// an extrusion here on the created face, and copy carries it over.
        /// </summary>
        private Solid solid = null;
        public Face Face { get; set; }
        /// <summary>
        /// The base getOffsetForBarIndex returns this value for every bar index.
        /// </summary>
        public double Offset { get; set; }
        public Transform Transform { get; set; } = Transform.Identity;
        /// <summary>
        /// Recomputed by inverting Transform on each read; used to bring Trf points and curves into
        /// face coordinates before querying Face.
        /// </summary>
        public Transform ReverseTransform
        {
            get { return Transform.Inverse; }
        }
        public Reference Reference { get; set; }
        /// <summary>
        /// Zero from both constructors; GetFreeFormFacesFromConstraint sets it from the target's
        /// cover type when the constraint is to cover.
        /// </summary>
        public double CoverDistance { get; set; }
        /// <summary>
        /// Index into the list GeomUtils.GetElementSolids returns for the element that Reference
        /// resolves to.
        /// </summary>
        private int solidIdx = -1; // Value of -1 means solid is not assigned

        /// <summary>
        /// Leaves Face null and bbox unset; copy uses it and then fills every field itself.
        /// </summary>
        protected FreeFormFace()
        {
        }

        /// <summary>
        /// Face targets read the face by nTargetIndex; edge targets (to edge or edge cover) take
        /// one of the two faces bordering the target edge, chosen by iFaceIdx. A null constraint
        /// leaves Face null and no bounding box.
        /// </summary>
        public FreeFormFace(RebarConstraint constraint, int nTargetIndex, int iFaceIdx = -1)
        {
            this.Transform = Transform.Identity;
            this.CoverDistance = 0.0;
            if (constraint == null)
            {
                return;
            }

            if (!constraint.IsToHostEdge() && !constraint.IsToHostEdgeCover())
            {
                this.Face = constraint.GetTargetHostFaceAndTransform(nTargetIndex, this.Transform);
                this.Reference = constraint.GetTargetHostFaceReference(nTargetIndex);
            }
            else
            {
                // Only checked on the edge branch, so the default of -1 is fine for face targets
                // but throws for any edge target.
                if (iFaceIdx != 0 && iFaceIdx != 1)
                {
                    throw new ArgumentException("Invalid face index. It should be 0 or 1.");
                }

                TargetHostEdgeAndTransform edgeAndTrasf = constraint.GetTargetHostEdgeAndTransform(nTargetIndex);

                Edge targetEdge = edgeAndTrasf.GetTargetHostEdge();
                // On the edge branch the edge's own transform replaces the identity set above, so
                // the face and its Reference are placed by that transform.
                this.Transform = edgeAndTrasf.GetHostEdgeTransform();
                this.Face = targetEdge.GetFace(iFaceIdx);
                this.Reference = constraint.GetTargetHostFaceReferenceForEdgeConstraint(nTargetIndex, iFaceIdx);
            }

            // Must run after Face and Transform are final, because the box is built from face
            // curves mapped by Transform.
            setBBox();
        }

        /// <summary>
        /// A null trf keeps the identity transform. Reference comes from the face itself;
        /// GetFreeFormFacesFromConstraint overwrites it with the constraint's reference afterwards.
        /// </summary>
        public FreeFormFace(Face face, Transform trf)
        {
            this.Transform = Transform.Identity;
            this.CoverDistance = 0.0;
            if (face == null)
            {
                return;
            }
            this.Face = face;
            if (trf != null)
            {
                this.Transform = trf;
            }

            this.Reference = this.Face.Reference;
            setBBox();
        }
        /// <summary>
        /// Field-by-field copy: Face, Transform, Reference, bbox and solid are reference
        /// assignments, so the new instance shares those objects with this one, while the cached
        /// solid index comes along too.
        /// </summary>
        public virtual FreeFormFace copy()
        {
            FreeFormFace freeFormFace = new FreeFormFace();
            freeFormFace.Face = this.Face;
            freeFormFace.Transform = this.Transform;
            freeFormFace.Offset = this.Offset;
            freeFormFace.Reference = this.Reference;
            freeFormFace.CoverDistance = this.CoverDistance;
            freeFormFace.bbox = this.bbox;
            freeFormFace.solid = this.solid;
            freeFormFace.solidIdx = this.solidIdx;
            return freeFormFace;
        }
        /// <summary>
        /// Overload, not an override of object.Equals, so it is picked only where the argument is
        /// typed as FreeFormFace, as in IsFaceInList. Two faces match when both References are
        /// non-null and equal, or when they hold the same Face object; a null Face on this side
        /// always gives false.
        /// </summary>
        public virtual bool Equals(FreeFormFace oFace)
        {
            if (this.Face == null || oFace == null)
            {
                return false;
            }
            if (this.Reference != null && oFace.Reference != null
                && this.Reference.Equals(oFace.Reference))
            {
                return true;
            }
            if (this.Face == oFace.Face)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ignores barIdx and returns the single Offset for every bar.
        /// </summary>
        public virtual double getOffsetForBarIndex(int barIdx)
        {
            return this.Offset;
        }
        public bool HasValidFace()
        {
            return this.Face != null;
        }
        /// <summary>
        /// True only for PlanarFace; every other face kind counts as free-form here.
        /// </summary>
        public bool isPlanarFace()
        {
            if (this.Face is PlanarFace planarFace)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// A point counts as on the face when the face can project it and the projection distance,
        /// measured in face coordinates, is within DoubleUtils.GetDistToFaceTolerance.
        /// </summary>
        public bool isPointOnFace(XYZ pointTrf)
        {
            IntersectionResult irOrig = null;
            XYZ intersecPointTrf = this.ProjectPointOnFace(pointTrf, out irOrig);
            if (intersecPointTrf == null)
            {
                return false;
            }

            // irOrig is non-null here, since ProjectPointOnFace returns null whenever irOrig is
            // null.
            if (DoubleUtils.IsZero(irOrig?.Distance, DoubleUtils.GetDistToFaceTolerance()))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The face normal at uvPoint is in face coordinates; OfVector applies only the rotation
        /// part, so trf (or Transform when trf is null) turns it into a direction without moving
        /// it.
        /// </summary>
        public XYZ ComputeNormal(UV uvPoint, Transform trf = null)
        {
            if (this.Face == null)
            {
                return null;
            }
            XYZ normal = this.Face.ComputeNormal(uvPoint);
            if (trf != null)
            {
                return trf.OfVector(normal);
            }
            return this.Transform.OfVector(normal);
        }
        /// <summary>
        /// trf, when given, maps Trf points into face coordinates for the projection, so its
        /// inverse is handed to ComputeNormal to map the normal back out. When the point falls
        /// outside the face boundary the normal comes from the unbounded surface instead.
        /// </summary>
        public XYZ GetNormalForPoint(XYZ pointTrf, Transform trf = null)
        {
            IntersectionResult ir;

            // Only the IntersectionResult is used; the returned point is discarded.
            ProjectPointOnFace(pointTrf, out ir, trf);
            if (ir == null)
            {
                XYZ normalForPoint;
                ProjectPointOnSurface(pointTrf, out normalForPoint);
                return normalForPoint;
            }
            XYZ normal = ComputeNormal(ir.UVPoint, trf == null ? null : trf.Inverse);
            return normal;
        }
        public Mesh Triangulate()
        {
            if (this.Face == null)
            {
                return null;
            }
            return this.Face.Triangulate();
        }
        /// <summary>
        /// Returns an empty list rather than null when there is no face, so callers can iterate
        /// directly.
        /// </summary>
        public List<CurveLoop> GetEdgesAsCurveLoops()
        {
            if (this.Face == null)
            {
                return new List<CurveLoop>();
            }
            return this.Face.GetEdgesAsCurveLoops().ToList<CurveLoop>();
        }
        /// <summary>
        /// edgeOrig must already be in face coordinates; overrideTrf, when given, replaces
        /// ReverseTransform as the Trf-to-face mapping. The returned result is in face coordinates.
        /// </summary>
        public IntersectionResult ProjectPointOnEdge(Curve edgeOrig, XYZ pointTrf, Transform overrideTrf = null)
        {
            if (edgeOrig == null)
            {
                return null;
            }
            XYZ pointOrig = overrideTrf != null ? overrideTrf.OfPoint(pointTrf) : this.ReverseTransform.OfPoint(pointTrf);
            IntersectionResult ir = edgeOrig.Project(pointOrig);
            return ir;
        }
        /// <summary>
        /// Returns the projected point in Trf space and, through irOrig, the raw result in face
        /// space. overrideTrf must map Trf points into face coordinates; its inverse maps the
        /// result back. Null comes back when Face is null or Face.Project yields no result for the
        /// point.
        /// </summary>
        public XYZ ProjectPointOnFace(XYZ pointTrf, out IntersectionResult irOrig,
                                      Transform overrideTrf = null)
        {
            irOrig = null;
            if (this.Face == null)
            {
                return null;
            }
            XYZ pointOrig = overrideTrf != null ? overrideTrf.OfPoint(pointTrf) : this.ReverseTransform.OfPoint(pointTrf);
            irOrig = this.Face.Project(pointOrig);
            if (irOrig == null)
            {
                return null;
            }
            // Back-mapping uses overrideTrf.Inverse when an override was given, else Transform,
            // else the face-space point as is.
            XYZ projPointTrf = overrideTrf != null ? overrideTrf.Inverse.OfPoint(irOrig.XYZPoint) : this.Transform != null ?
                                this.Transform.OfPoint(irOrig.XYZPoint) : irOrig.XYZPoint;
            return projPointTrf;

        }
        public XYZ ProjectPointOnFace(XYZ pointTrf, Transform overrideTrf = null)
        {
            IntersectionResult irOrig;
            XYZ projPointTrf = this.ProjectPointOnFace(pointTrf, out irOrig, overrideTrf);
            return projPointTrf;
        }

        /// <summary>
        /// Tries three projections in turn and reports which one succeeded: onto the bounded face,
        /// onto its unbounded surface, then onto a line extended from an edge. On Failed,
        /// offsetPointTrf, normalTrf and tangentTrf stay null and distanceToFace stays
        /// double.MaxValue.
        /// </summary>
        public FreeFormFaceProjectionStatus OffsetPoint(XYZ pointTrf, double offset, out XYZ projectedPointTrf, out XYZ offsetPointTrf,
                                                    out XYZ normalTrf, out XYZ tangentTrf, out double distanceToFace)
        {
            normalTrf = null;
            tangentTrf = null;
            offsetPointTrf = null;
            distanceToFace = double.MaxValue;

            FreeFormFaceProjectionStatus status = FreeFormFaceProjectionStatus.Failed;

            projectedPointTrf = ProjectPointOnFace(pointTrf);
            XYZ edgeOriginTrf = null;

            /* 1st attempt: Projecting Point on Face */

            if (projectedPointTrf != null)
            {
                // Projects pointTrf a second time to get the UV needed for the normal; face
                // projection already succeeded, so the normal comes from the face and not the
                // surface.
                normalTrf = GetNormalForPoint(pointTrf);
                status = FreeFormFaceProjectionStatus.OnFace;
            }

            /* 2nd attempt: Projection of Point on Surface */

            else
            {
                // The surface is unbounded, so points lying beyond the face's edges can still
                // project here and the normal is filled at the same time.
                projectedPointTrf = ProjectPointOnSurface(pointTrf, out normalTrf);

                if (projectedPointTrf != null)
                {
                    status = FreeFormFaceProjectionStatus.OnSurface;
                }

                else
                {
                    /* 3rd attempt: extending edge by direction until the point can be projected */

                    XYZ projectionDirectionTrf = GeomUtils.getDataForFaceExtension(this, pointTrf, out tangentTrf, out normalTrf, out edgeOriginTrf);


                    // When no direction comes back, status stays Failed, so the offset block below
                    // is skipped whatever projectOnLine returns.
                    if (projectionDirectionTrf != null)
                    {
                        status = FreeFormFaceProjectionStatus.OnEdgeExtent;
                    }
                    // Projects onto the line through edgeOriginTrf along the extension direction
                    // returned above.
                    projectedPointTrf = GeomUtils.projectOnLine(pointTrf, projectionDirectionTrf, edgeOriginTrf);

                    if (projectedPointTrf == null)
                    {
                        return FreeFormFaceProjectionStatus.Failed;
                    }
                }
            }

            if (status != FreeFormFaceProjectionStatus.Failed)
            {
                // Measured in Trf space between the original point and where it landed, whichever
                // attempt succeeded.
                distanceToFace = pointTrf.DistanceTo(projectedPointTrf);
                // The normal passes through GeomUtils.switchDirIfNegativeValue with the sign of
                // offset, and the step length is |offset|. A zero offset (within 1e-9) uses
                // distanceToFace instead, e.g. a point 3 units from the face gives an offset point
                // 3 units from its projection.
                offsetPointTrf = FreeFormCurveUtils.OffsetPoint(projectedPointTrf, GeomUtils.switchDirIfNegativeValue(normalTrf, offset),
                                                                Math.Abs(DoubleUtils.IsZero(offset, 0.000000001) ? distanceToFace : offset));
            }

            return status;
        }

        /// <summary>
        /// Projects onto Face.GetSurface, which is not limited by the face's edges. The UV found is
        /// evaluated on the face for the point and normal, both mapped into Trf space. A null
        /// point, no UV, or any exception gives null with normal left null.
        /// </summary>
        public XYZ ProjectPointOnSurface(XYZ pointTrf, out XYZ normal)
        {
            normal = default;

            if (pointTrf == null)
            {
                return default;
            }

            Surface surface = this.Face.GetSurface();

            if (surface != null)
            {
                try
                {
                    surface.Project(this.ReverseTransform == null ? pointTrf : this.ReverseTransform.OfPoint(pointTrf), out var uv, out var distance);
                    if (uv != null)
                    {

                        XYZ evaluated = this.Face.Evaluate(uv);
                        normal = this.Face.ComputeNormal(uv);

                        if (this.Transform != null)
                        {
                            evaluated = this.Transform.OfPoint(evaluated);
                            normal = this.Transform.OfVector(normal);
                        }
                        return evaluated;
                    }

                }
                catch
                {
                    return default;
                }
            }
            return default;
        }
        /// <summary>
        /// Same projection without returning the normal.
        /// </summary>
        public XYZ ProjectPointOnSurface(XYZ pointTrf)
        {
            return ProjectPointOnSurface(pointTrf, out _);
        }

        /// <summary>
        /// Walks every edge of every loop, each curve oriented to follow this face, and returns the
        /// first edge whose projection distance to the point is within 1e-9; BasisXTrf is then the
        /// unit tangent there, mapped into Trf space. Returns null with BasisXTrf null when no edge
        /// passes.
        /// </summary>
        public Edge GetEdgeContainingPoint(XYZ pointTrf, out XYZ BasisXTrf)
        {
            BasisXTrf = null;
            XYZ pointTrf2 = this.Transform != null ? this.ReverseTransform.OfPoint(pointTrf) : pointTrf;

            EdgeArrayArray edgeLoops = this.Face.EdgeLoops;
            for (int loopIdx = 0; loopIdx < edgeLoops.Size; loopIdx++)
            {
                for (int edgeIdx = 0; edgeIdx < edgeLoops[loopIdx].Size; edgeIdx++)
                {
                    Edge edge = edgeLoops[loopIdx][edgeIdx];
                    Curve edgeCurve = edge.AsCurveFollowingFace(this.Face);

                    IntersectionResult ir = edgeCurve.Project(pointTrf2);
                    if ((ir != null) && (DoubleUtils.IsZero(ir.Distance, 0.000000001)))
                    {
                        BasisXTrf = Transform.OfVector(edgeCurve.ComputeDerivatives(ir.Parameter, false).BasisX).Normalize();
                        return edge;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// The curve is moved into face coordinates and intersected with the face; each hit is
        /// projected back onto the curve. Bound curves keep every hit, while unbound curves keep a
        /// hit only when DoubleUtils.IsLessThan(0, parameter, face tolerance) holds. Any exception
        /// ends the loop and returns the hits gathered so far.
        /// </summary>
        public List<BarIntersection> getBarIntersections(Curve curveTrf)
        {
            List<BarIntersection> barIntersections = new List<BarIntersection>();
            SetComparisonResult SCR = SetComparisonResult.Disjoint;
            IntersectionResultArray results = null;

            if (curveTrf == null)
            {
                return barIntersections;
            }

            Curve curveOrig = curveTrf.CreateTransformed(this.ReverseTransform);

            try
            {
                if (this.Face == null)
                {
                    return barIntersections;
                }
                SCR = Face.Intersect(curveOrig, out results);
                if (SCR == SetComparisonResult.Overlap)
                {
                    foreach (IntersectionResult IR in results)
                    {
                        IntersectionResult IR2 = curveOrig.Project(IR.XYZPoint);
                        if (IR2 != null)
                        {
                            bool addToBarIntersections = false;
                            if (curveTrf.IsBound)
                            {
                                addToBarIntersections = true;
                            }
                            else if (DoubleUtils.IsLessThan(0, IR2.Parameter, DoubleUtils.GetDistToFaceTolerance()))
                            {
                                addToBarIntersections = true;
                            }

                            if (addToBarIntersections)
                            {
                                BarIntersection barInt = new BarIntersection();
                                // For bound curves, OnCurve is true when the hit and its
                                // projection back onto the curve coincide in Trf space; unbound
                                // curves always get false.
                                barInt.OnCurve = curveOrig.IsBound ? this.Transform.OfPoint(IR2.XYZPoint).IsAlmostEqualTo(this.Transform.OfPoint(IR.XYZPoint)) : false;
                                // The stored point and UV stay in face coordinates.
                                barInt.CurveIntersection = new CurveIntersection(this, IR.XYZPoint, IR.UVPoint);
                                barIntersections.Add(barInt);
                            }
                        }
                    }
                }
            }
            catch
            {

            }


            return barIntersections;
        }
        /// <summary>
        /// A null curve gives RightEmpty with null results; otherwise results are in face
        /// coordinates.
        /// </summary>
        public SetComparisonResult IntersectWithCurve(Curve curveTrf, out IntersectionResultArray results)
        {
            results = null;
            if (curveTrf == null)
            {
                return SetComparisonResult.RightEmpty;
            }
            Curve curveOrig = curveTrf.CreateTransformed(this.ReverseTransform);
            return this.Face.Intersect(curveOrig, out results);
        }
        /// <summary>
        /// Tries the solid intersection when enabled; if that throws or yields nothing, the mesh
        /// intersection runs when enabled. With both switched off the list comes back empty, and
        /// null is returned only when a routine itself returns null. Each curve becomes one
        /// IntersectionInfo.
        /// </summary>
        public List<IntersectionInfo> IntersectWith(FreeFormFace face, Document doc)
        {
            List<IntersectionInfo> intersectionInfoList = new List<IntersectionInfo>();
            // Carries the two faces with no curve, as input to the intersection routines.
            IntersectionInfo intersectionInfo = new IntersectionInfo(this, face, null);

            IList<Curve> curvesTrf = new List<Curve>();

            try
            {
                if (DebugModes.isSolidIntersectionEnabled())
                {
                    curvesTrf = SolidIntersections.GetIntersectionFrom(doc, intersectionInfo);
                }
            }
            catch
            {
            }

            if (curvesTrf == null || curvesTrf.Count == 0)
            {
                if (DebugModes.isTriangulationEnabled())
                {
                    curvesTrf = MeshIntersection.CalculateIntersection(intersectionInfo);
                }

            }

            if (curvesTrf == null)
            {
                return null;
            }

            foreach (Curve curve in curvesTrf)
            {
                IntersectionInfo intInfo = new IntersectionInfo(this, face, curve);
                intersectionInfoList.Add(intInfo);
            }

            return intersectionInfoList;
        }
        /// <summary>
        /// The two Face objects are intersected as they are, without applying either Transform, and
        /// the single result curve is then mapped by this face's Transform. With
        /// curveInsideFaceBoundingBox false the curve and the host's result are returned unchecked.
        /// </summary>
        public FaceIntersectionFaceResult intersectWithUsingRevitAPI(FreeFormFace otherFace,
            out IList<Curve> intersectionCurvesTrf, bool curveInsideFaceBoundingBox = false,
            bool splitWithOuterLoop = false)
        {
            intersectionCurvesTrf = null;
            Curve curveOrig = null;
            FaceIntersectionFaceResult faceFaceIntersection = this.Face.Intersect(otherFace.Face, out curveOrig);

            if (curveOrig == null)
            {
                return FaceIntersectionFaceResult.NonIntersecting;
            }

            Curve curveTrf = curveOrig.CreateTransformed(this.Transform);

            if (!curveInsideFaceBoundingBox)
            {
                intersectionCurvesTrf = new List<Curve>();
                intersectionCurvesTrf.Add(curveTrf);
                return faceFaceIntersection;
            }

            XYZ bottomMinPointTrf, topMaxPointTrf;
            if (!this.GetBBoxCorners(out bottomMinPointTrf, out topMaxPointTrf))
            {
                return FaceIntersectionFaceResult.NonIntersecting;
            }

            // Widens the box by one internal unit on each axis, e.g. (0,0,0)-(10,5,3) becomes
            // (-1,-1,-1)-(11,6,4), so curves lying on the face's boundary still pass.
            bottomMinPointTrf -= new XYZ(1, 1, 1);
            topMaxPointTrf += new XYZ(1, 1, 1);

            // The curve is accepted only when both endpoints lie inside the widened box. Without
            // the split flag, an accepted curve is returned whole.
            if (GeomUtils.isSmallerOrEqualThen(bottomMinPointTrf, curveTrf.GetEndPoint(0))
                && GeomUtils.isSmallerOrEqualThen(curveTrf.GetEndPoint(0), topMaxPointTrf)
                && GeomUtils.isSmallerOrEqualThen(bottomMinPointTrf, curveTrf.GetEndPoint(1))
                && GeomUtils.isSmallerOrEqualThen(curveTrf.GetEndPoint(1), topMaxPointTrf))
            {
                if (splitWithOuterLoop)
                {
                    // Reports Intersecting even when the split yields null, so callers test the
                    // list as well.
                    intersectionCurvesTrf = this.SplitCurveWithOuterLoop(curveTrf);
                    return FaceIntersectionFaceResult.Intersecting;
                }
                intersectionCurvesTrf = new List<Curve>();
                intersectionCurvesTrf.Add(curveTrf);
                return faceFaceIntersection;
            }
            return FaceIntersectionFaceResult.NonIntersecting;
        }

        /// <summary>
        /// Where this host face meets a face made for a cut (e.g. a bar plane): through the host's
        /// face intersection, kept to this face's outer loop when asked; through solids when the
        /// host finds nothing.
        /// </summary>
        public List<IntersectionInfo> IntersectRevitFaceWithCreatedFace(Document doc, FreeFormFace createdFace, XYZ createdFaceOrigin, bool keepInsideFace)
        {
            IList<Curve> curvesTrf;
            // keepInsideFace drives both the bounding-box check and the split; a null or empty
            // curve list falls through to the solid route.
            if (intersectWithUsingRevitAPI(createdFace, out curvesTrf, keepInsideFace, keepInsideFace) == FaceIntersectionFaceResult.Intersecting
                && curvesTrf != null && curvesTrf.Count > 0)
            {
                return curvesTrf.Select(curve => new IntersectionInfo(this, createdFace, curve)).ToList();
            }
            // May return null, for instance when solid intersection is switched off.
            return IntersectRevitFaceWithCreatedFaceBySolids(doc, createdFace, createdFaceOrigin);
        }

        /// <summary>
        /// The created face must have exactly one edge loop; its edges, mapped into Trf space, are
        /// extruded 10 units against the face's planar normal. A non-planar created face has no
        /// normal, and the exception that follows is caught, giving null like every other failure.
        /// </summary>
        private List<IntersectionInfo> IntersectRevitFaceWithCreatedFaceBySolids(Document doc, 
            FreeFormFace createdFace, XYZ createdFaceOrigin)
        {
            try
            {
                if (!DebugModes.isSolidIntersectionEnabled())
                {
                    return null;
                }
                EdgeArrayArray edgeLoopArray = createdFace.Face.EdgeLoops;
                if (edgeLoopArray.Size != 1)
                {
                    return null;
                }
                EdgeArray edgeArray = edgeLoopArray[0];
                CurveLoop edgeLoop = new CurveLoop();
                foreach (Edge edge in edgeArray)
                {
                    if (edge == null)
                    {
                        continue;
                    }
                    Curve curve = edge.AsCurve();

                    if (curve == null)
                    {
                        continue;
                    }
                    edgeLoop.Append(curve.CreateTransformed(createdFace.Transform));

                }
                List<CurveLoop> curveLoops = new List<CurveLoop>();
                curveLoops.Add(edgeLoop);
                // Stored on createdFace so its GetSolid returns this extrusion instead of
                // searching a host element.
                createdFace.solid = GeometryCreationUtilities.CreateExtrusionGeometry(curveLoops,
                                        createdFace.getPlanarFaceNormal() * -1, 10);

                IntersectionInfo intersectionInfo = new IntersectionInfo(this, createdFace, null);

                IList<Curve> intersectionCurves = new List<Curve>();
                bool exceptionThrown = false;
                try
                {
                    intersectionCurves = SolidIntersections.GetIntersectionFrom(doc, intersectionInfo);
                    if (intersectionCurves == null || intersectionCurves.Count <= 0)
                    {
                        // The flag also marks an empty result, so the mesh fallback runs both
                        // after a throw and after finding nothing.
                        exceptionThrown = true;
                    }
                }
                catch
                {
                    exceptionThrown = true;
                }

                if (exceptionThrown && DebugModes.isTriangulationEnabled())
                {
                    intersectionCurves = MeshIntersection.CalculateIntersection(intersectionInfo);
                }

                if (intersectionCurves == null || intersectionCurves.Count <= 0)
                {
                    return null;
                }

                List<IntersectionInfo> intersectionInfoList = new List<IntersectionInfo>();

                foreach (Curve curve in intersectionCurves)
                {
                    IntersectionInfo newIntInfo = new IntersectionInfo(this, createdFace, null);
                    // Each curve fills both the working curve and the original intersection
                    // record.
                    newIntInfo.CurveTrf = curve;
                    newIntInfo.OriginalIntersectionTrf = curve;
                    intersectionInfoList.Add(newIntInfo);
                }

                return intersectionInfoList;
            }
            catch { };

            return null;
        }

        /// <summary>
        /// Curves are taken in face coordinates and their endpoints mapped by Transform afterwards,
        /// giving the face's corner points in Trf space.
        /// </summary>
        public List<XYZ> GetFacePoints()
        {
            List<Curve> curvesTrf = GetAllCurvesFromFreeFormFace(Transform.Identity);
            List<XYZ> pointsTrf = CurveUtils.GetEndPointsFromCurves(curvesTrf);
            for (int pointIdx = 0; pointIdx < pointsTrf.Count; ++pointIdx)
            {
                pointsTrf[pointIdx] = this.Transform.OfPoint(pointsTrf[pointIdx]);
            }
            return pointsTrf;
        }
        /// <summary>
        /// Samples the curve at normalized parameters 0, 0.5 and 1 (0.5 steps reach 1.0 exactly);
        /// each sample must project onto the face and land on itself. A curve running outside the
        /// face or off its surface at any sample gives false.
        /// </summary>
        public bool ContainsCurve(Curve crvTrf)
        {
            if (crvTrf == null)
            {
                return false;
            }


            for (double param = 0; param <= 1; param += 0.5)
            {
                XYZ curvePtTrf = crvTrf.Evaluate(param, true);

                XYZ faceIntersPointTrf = this.ProjectPointOnFace(curvePtTrf);
                if (faceIntersPointTrf == null)
                {
                    return false;
                }

                if (!faceIntersPointTrf.IsAlmostEqualTo(curvePtTrf))
                {
                    return false;
                }

            }
            return true;
        }
        /// <summary>
        /// For each edge loop in turn, collects where the curve meets the loop's edges, in
        /// increasing curve parameter, and uses the first loop whose edges touch both curve
        /// endpoints. The sorted parameters are paired into pieces, e.g. [0, 0.3, 0.6, 1] gives
        /// pieces [0,0.3] and [0.6,1]. An odd count, or no loop touching both ends, gives null.
        /// </summary>
        public IList<Curve> SplitCurveWithOuterLoop(Curve curveToSplitTrf)
        {
            if (curveToSplitTrf == null)
            {
                return null;
            }
            XYZ curvePoint0Trf = curveToSplitTrf.GetEndPoint(0);
            XYZ curvePoint1Trf = curveToSplitTrf.GetEndPoint(1);

            foreach (EdgeArray edgeArray in this.Face.EdgeLoops)
            {
                bool pointOK = false;
                bool point1OK = false;

                // Reset per loop, so only one loop's crossings are ever paired.
                List<double> parameters = new List<double>();

                for (int edgeIdx = 0; edgeIdx < edgeArray.Size; edgeIdx++)
                {
                    // Edges are mapped into Trf space so they share the space of curveToSplitTrf.
                    Curve curveTrf = edgeArray[edgeIdx].AsCurve().CreateTransformed(this.Transform);
                    if (curveTrf == null)
                    {
                        continue;
                    }

                    // Detailed results are needed for the individual overlap points read below.
                    CurveIntersectResult intersectionResult = curveToSplitTrf.Intersect(curveTrf, CurveIntersectResultOption.Detailed);
                    if (intersectionResult == null || intersectionResult.Result != SetComparisonResult.Overlap)
                    {
                        continue;
                    }

                    IEnumerable<CurveOverlapPoint> overlaps = intersectionResult.GetOverlaps();
                    foreach (CurveOverlapPoint overlap in overlaps)
                    {
                        if (overlap.Point.IsAlmostEqualTo(curvePoint0Trf))
                        {
                            if (!pointOK)
                            {
                                if (parameters.Count == 0)
                                {
                                    // The start parameter always goes first and the end parameter
                                    // last, keeping the list ordered around the interior points.
                                    parameters.Add(curveToSplitTrf.ComputeRawParameter(0.0));
                                }
                                else
                                {
                                    parameters.Insert(0, curveToSplitTrf.ComputeRawParameter(0.0));

                                }
                                pointOK = true;
                            }
                        }
                        else if (overlap.Point.IsAlmostEqualTo(curvePoint1Trf))
                        {
                            if (!point1OK)
                            {
                                parameters.Add(curveToSplitTrf.ComputeRawParameter(1.0));
                                point1OK = true;
                            }
                        }
                        else
                        {
                            IntersectionResult ir = curveToSplitTrf.Project(overlap.Point);
                            if (ir != null)
                            {
                                bool pointInserted = false;
                                for (int pointIdx = 0; pointIdx < parameters.Count; pointIdx++)
                                {
                                    // Inserts before the first stored parameter lying further
                                    // along the curve, keeping the list sorted by normalized
                                    // parameter.
                                    if (curveToSplitTrf.ComputeNormalizedParameter(parameters[pointIdx]) > (curveToSplitTrf.ComputeNormalizedParameter(ir.Parameter)))
                                    {
                                        pointInserted = true;
                                        parameters.Insert(pointIdx, ir.Parameter);
                                        break;
                                    }
                                }

                                if (!pointInserted)
                                {
                                    parameters.Add(ir.Parameter);
                                }
                            }
                        }
                    }
                }

                if (pointOK && point1OK)
                {
                    if (parameters.Count % 2 != 0)
                    {
                        return null;
                    }

                    IList<Curve> curvesTrf = new List<Curve>();
                    for (int partIdx = 0; partIdx < parameters.Count; partIdx += 2)
                    {
                        // A pair that cannot be bound is skipped without failing the whole split.
                        try
                        {
                            Curve newCurveTrf = curveToSplitTrf.Clone();
                            newCurveTrf.MakeBound(parameters[partIdx], parameters[partIdx + 1]);
                            curvesTrf.Add(newCurveTrf);
                        }
                        catch
                        {
                        }
                    }
                    return curvesTrf;
                }
            }
            return null;
        }
        /// <summary>
        /// A null trf uses this face's own Transform.
        /// </summary>
        public List<Curve> GetAllCurvesFromFreeFormFace(Transform trf = null)
        {
            return CurveUtils.GetAllCurvesFromFace(this.Face, trf == null ? this.Transform : trf);
        }
        /// <summary>
        /// Builds one face per target that has a host face; targets without one are skipped, so
        /// list positions need not match target indices. Cover distance is read only for
        /// constraints to cover.
        /// </summary>
        public static List<FreeFormFace> GetFreeFormFacesFromConstraint(RebarConstraint constraint)
        {
            List<FreeFormFace> freeFormFaces = new List<FreeFormFace>();

            for (int faceIdx = 0; faceIdx < constraint.NumberOfTargets; faceIdx++)
            {
                Transform trf = Transform.Identity;
                Face face = constraint.GetTargetHostFaceAndTransform(faceIdx, trf);
                if (face == null)
                {
                    continue;
                }
                Reference reference = constraint.GetTargetHostFaceReference(faceIdx);

                double coverDistance = 0.0;
                if (constraint.IsToCover())
                {
                    RebarCoverType covertype = constraint.GetTargetCoverType(faceIdx);
                    if (covertype != null)
                    {
                        coverDistance = covertype.CoverDistance;
                    }
                }
                var freeFormFace = new FreeFormFace(face, trf);
                freeFormFace.CoverDistance = coverDistance;
                freeFormFace.Reference = reference;
                freeFormFaces.Add(freeFormFace);
            }
            return freeFormFaces;
        }

        /// <summary>
        /// Works in face coordinates: for each face hit accepted on the curve (bound curve, or
        /// parameter zero or above), measures the curve length between the reference point's
        /// projection and the hit, keeping the smallest. Returns double.MaxValue when the
        /// intersection throws or nothing is accepted, and 0.0 in the early-exit cases below.
        /// </summary>
        public double MeasureDistanceToPointOnCurve(Document doc, Curve curveTrf, XYZ refPointTrf)
        {
            double minDist = double.MaxValue;
            var curve = curveTrf.CreateTransformed(this.ReverseTransform);
            XYZ refPoint = this.ReverseTransform.OfPoint(refPointTrf);

            IntersectionResultArray results = null;
            SetComparisonResult result = SetComparisonResult.Disjoint;
            try
            {
                result = Face.Intersect(curve, out results);
            }
            catch
            {
                return minDist;
            }

            if (result == SetComparisonResult.Overlap)
            {
                if (results != null && results.Size > 0)
                {
                    for (int i = 0; i < results.Size; ++i)
                    {
                        IntersectionResult IR = results[i];
                        IntersectionResult IR2 = curve.Project(IR.XYZPoint);
                        if (IR2 != null)
                        {
                            if (curve.IsBound || IR2.Parameter > 0.0 || DoubleUtils.IsZero(IR2.Parameter, 0.000000001) )
                            {
                                /* Distance is measured from refPoint to nearest point on curve  */
                                IntersectionResult IR3 = curve.Project(refPoint);
                                if (IR3 != null)
                                {
                                    Curve copyC = curve.Clone();

                                    double curveLength = double.MaxValue;
                                    try
                                    {
                                        // Orders the two parameters so MakeBound gets start before
                                        // end.
                                        double param1 = DoubleUtils.Min(IR3.Parameter, IR2.Parameter, 0.000000001);
                                        double param2 = DoubleUtils.Max(IR3.Parameter, IR2.Parameter, 0.000000001);

                                        // The reference point already sits at the hit, so the
                                        // distance is zero.
                                        if (MathComparisonUtils.IsAlmostEqual(param1, param2))
                                        {
                                            return 0.0;
                                        }

                                        /* const value is scaled if doc is available - it could be nonsense with 10000mm clear cover and no doc available. Otherwise intended use right. */
                                        Line line = copyC as Line;
                                        if (doc != null && line != null && MathComparisonUtils.IsLessThanOrAlmostEqual(Math.Abs(param1-param2), doc.Application.ShortCurveTolerance))
                                        {
                                            return 0.0;
                                        }

                                        copyC.MakeBound(param1, param2);
                                        curveLength = copyC.Length;

                                        if (curveLength < minDist)
                                        {
                                            minDist = curveLength;
                                        }

                                    }
                                    catch
                                    {
                                        // A failed bound also counts as zero distance, ending the
                                        // search.
                                        return 0.0;
                                    }
                                    
                                }
                            }
                        }
                    }
                }
            }
            return minDist;
        }

        /// <summary>
        /// Corners are in Trf space; false with both outputs null when no box was built.
        /// </summary>
        public bool GetBBoxCorners(out XYZ minPointTrf, out XYZ maxPointTrf)
        {
            if (bbox == null)
            {
                minPointTrf = null;
                maxPointTrf = null;
                return false;
            }
            minPointTrf = bbox.Min;
            maxPointTrf = bbox.Max;
            return true;
        }
        /// <summary>
        /// Null for any non-planar face; otherwise the face normal mapped into Trf space.
        /// </summary>
        public XYZ getPlanarFaceNormal()
        {
            XYZ normal = null;
            if (this.Face is PlanarFace planarFace)
            {
                normal = this.Transform.OfVector(planarFace.FaceNormal);
            }
            return normal;
        }
        /// <summary>
        /// Uses the Equals overload above, so a matching Reference or a shared Face object both
        /// count as present; a null list gives false.
        /// </summary>
        public static bool IsFaceInList(List<FreeFormFace> Faces, FreeFormFace Face)
        {
            if (Faces == null)
            {
                return false;
            }

            foreach (FreeFormFace tmpFace in Faces)
            {
                if (tmpFace.Equals(Face))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Since -1 marks both "not searched" and "nothing found", an element with no matching
        /// solid is searched again on every call.
        /// </summary>
        public int GetSolidIndex(Document doc)
        {
            if (solidIdx != -1)
            {
                return solidIdx;
            }

            GetSolid(doc);

            // In case solidIdx doesn't change - this is case when there is no any valid solid
            return solidIdx;
        }

        /// <summary>
        /// Returns the stored solid when set. Otherwise resolves the host element through
        /// Reference: no solids gives null, a single solid is taken as index 0, and with several
        /// the first solid whose edge endpoints contain every point of this face is chosen.
        /// </summary>
        public Solid GetSolid(Document doc)
        {
            if (solid != null)
            {
                return solid;
            }

            // Cleared before searching so a failed search leaves -1.
            solidIdx = -1;
            Element elm = doc.GetElement(Reference);
            var solids = GeomUtils.GetElementSolids(elm);
            if (solids.Count == 0)
            {
                return null;
            }
            else if (solids.Count == 1)
            {
                solidIdx = 0;
                return solids[0];
            }

            List<XYZ> pointsTrf = GetFacePoints();
            for (int i = 0; i < solids.Count; i++)
            {
                Solid sol = solids[i];
                if (sol == null)
                {
                    continue;
                }

                List<XYZ> solFacePointsTrf = new List<XYZ>();
                foreach (Face face in sol.Faces)
                {
                    solFacePointsTrf.AddRange(CurveUtils.GetEndPointsFromCurves(CurveUtils.GetAllCurvesFromFace(face, Transform.Identity)));
                }

                //face points should be subset of solFacePoints
                var solFacepointsTrfSet = solFacePointsTrf.Distinct(new XyzEqualityComparer()).ToList();
                var union = Enumerable.Concat(solFacepointsTrfSet, pointsTrf).Distinct(new XyzEqualityComparer());

                // The face points are a subset exactly when adding them creates no new distinct
                // point, e.g. a solid with 8 distinct corners and a face whose 4 corners are among
                // them keeps the union at 8.
                if (solFacepointsTrfSet.Count == union.Count())
                {
                    solidIdx = i;
                    return sol;
                }

            }
            return null;
        }
        /// <summary>
        /// Builds a large planar face lying on planeTrf, sized from this face's bounding box, and
        /// returns it placed by this face's Transform. Returns null when no bounding box exists or
        /// the plane misses all four box diagonals.
        /// </summary>
        public FreeFormFace getCuttingFace(Plane planeTrf)
        {
            FreeFormFace solidFace = null;
            if (planeTrf == null || this == null)
            {
                return null;
            }
            XYZ minPointTrf = new XYZ();
            XYZ maxPointTrf = new XYZ();
            if (!GetBBoxCorners(out minPointTrf, out maxPointTrf))
            {
                return null;
            }
            Line line1 = Line.CreateBound(minPointTrf, maxPointTrf);
            Line line2 = Line.CreateBound(new XYZ(minPointTrf.X, maxPointTrf.Y, maxPointTrf.Z), new XYZ(maxPointTrf.X, minPointTrf.Y, minPointTrf.Z));
            Line line3 = Line.CreateBound(new XYZ(minPointTrf.X, maxPointTrf.Y, minPointTrf.Z), new XYZ(maxPointTrf.X, minPointTrf.Y, maxPointTrf.Z));
            Line line4 = Line.CreateBound(new XYZ(minPointTrf.X, minPointTrf.Y, maxPointTrf.Z), new XYZ(maxPointTrf.X, maxPointTrf.Y, minPointTrf.Z));

            if (FreeFormCurveUtils.IntersectWithLine(planeTrf, line1) == null && FreeFormCurveUtils.IntersectWithLine(planeTrf, line2) == null
                && FreeFormCurveUtils.IntersectWithLine(planeTrf, line3) == null && FreeFormCurveUtils.IntersectWithLine(planeTrf, line4) == null)
            {
                return null;
            }

            UV uv1 = new UV();
            UV uv2 = new UV();
            double distanceToSurface = 0;
            planeTrf.Project(minPointTrf, out uv1, out distanceToSurface);
            planeTrf.Project(maxPointTrf, out uv2, out distanceToSurface);

            // Rebuilds each projected point from its UV as origin + U·XVec + V·YVec.
            XYZ projectedMinPointTrf = planeTrf.XVec * uv1.U + planeTrf.YVec * uv1.V + planeTrf.Origin;
            XYZ projectedMaxPointTrf = planeTrf.XVec * uv2.U + planeTrf.YVec * uv2.V + planeTrf.Origin;
            XYZ tangentTrf = (projectedMaxPointTrf - projectedMinPointTrf).Normalize();

            // The box diagonal pads the quad on both plane axes, e.g. a box from (0,0,0) to
            // (3,4,0) gives 5.
            double maxBoundX = (maxPointTrf - minPointTrf).GetLength();
            XYZ retMinPoint = projectedMinPointTrf - planeTrf.XVec * maxBoundX
                - planeTrf.YVec * maxBoundX;
            XYZ retMaxPoint = projectedMaxPointTrf + planeTrf.XVec * maxBoundX
                + planeTrf.YVec * maxBoundX;

            XYZ dir = (retMaxPoint - retMinPoint).Normalize();
            double length = retMaxPoint.DistanceTo(retMinPoint);

            var centerTrf = retMinPoint + dir * (length / 2);
            // Reflecting through the plane with normal XVec at the center flips the XVec part of
            // dir, giving a second in-plane direction for the other two corners.
            var reflect = Transform.CreateReflection(Plane.CreateByNormalAndOrigin(planeTrf.XVec, centerTrf));
            var normalTrf = (reflect.OfVector(dir)).Normalize();

            List<XYZ> planePoints = new List<XYZ>();
            planePoints.Add(retMinPoint);
            planePoints.Add(retMinPoint + dir * (length / 2) + normalTrf * (length / 2));
            planePoints.Add(retMaxPoint);
            planePoints.Add(retMinPoint + dir * (length / 2) - normalTrf * (length / 2));

            for (int i = 0; i < planePoints.Count; i++)
            {
                // Corners go to face coordinates because the extrusion is built there and later
                // wrapped with Transform.
                planePoints[i] = this.ReverseTransform.OfPoint(planePoints[i]);
            }

            IList<CurveLoop> curveLoops = new List<CurveLoop>();
            CurveLoop curveLoop = new CurveLoop();
            for (int i = 0; i < 4; i++)
            {
                curveLoop.Append(Line.CreateBound(planePoints[i], planePoints[(i + 1) % 4]));
            }
            curveLoops.Add(curveLoop);
            XYZ normalOrig = this.ReverseTransform.OfVector(planeTrf.Normal);
            // Extruded 10 units along the plane normal, so the cap on the starting plane has its
            // normal opposite to normalOrig.
            Solid solidOrig = GeometryCreationUtilities.CreateExtrusionGeometry(curveLoops, normalOrig, 10);
            foreach (Face f in solidOrig.Faces)
            {
                PlanarFace pf = f as PlanarFace;
                if (pf == null)
                {
                    return null;
                }

                // Picks the starting cap, whose normal points exactly against the extrusion, which
                // is the face lying in planeTrf.
                if (DoubleUtils.AreEqual(pf.FaceNormal.DotProduct(normalOrig), -1, 0.000000001))
                {
                    solidFace = new FreeFormFace(f, Transform);
                    return solidFace;
                }
            }
            return null;
        }
        /// <summary>
        /// Runs once per instance: every curve of the face, mapped by Transform, is tessellated and
        /// each point added to the box. With no curves bbox stays null; null curves are skipped.
        /// </summary>
        private void setBBox()
        {
            if (bbox == null)
            {
                List<Curve> curvesTrf = CurveUtils.GetAllCurvesFromFace(Face, Transform);
                if (curvesTrf.Count <= 0)
                {
                    return;
                }
                bbox = new BoundingBox();
                foreach (Curve c in curvesTrf)
                {
                    if (c == null)
                    {
                        continue;
                    }
                    IList<XYZ> tesseratedPts = c.Tessellate();

                    foreach (XYZ p in tesseratedPts)
                    {
                        bbox.AddPoint(p);
                    }

                }
            }
        }
        /// <summary>
        /// One EdgeAndTransform per target index, with no filtering of targets.
        /// </summary>
        public static IList<EdgeAndTransform> GetEdgesAndTrf(RebarConstraint rebarConstraint)
        {
            IList<EdgeAndTransform> edgesAndTrf = new List<EdgeAndTransform>();
            for (int faceIdx = 0; faceIdx < rebarConstraint.NumberOfTargets; faceIdx++)
            {
                EdgeAndTransform eAndTrf = new EdgeAndTransform(rebarConstraint, faceIdx);
                edgesAndTrf.Add(eAndTrf);
            }
            return edgesAndTrf;
        }

    }
}
