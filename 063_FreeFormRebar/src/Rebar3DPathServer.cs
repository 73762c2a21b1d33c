/*
 * Implements a Revit rebar update server that builds free-form bars placed along a 3D path.
 * GenerateCurves is the core. It gathers the rebar's constraints into a distribution path, start
 * and end faces, an optional orientation face and edge constraints. It then cuts the path with one
 * plane per bar and builds a local frame (path tangent, in-face direction, binormal) at each
 * plane. The bar's current curves are carried from frame to frame to produce every bar. The handle
 * methods register handles with tag 0 and 1 for the bar ends and 6 plus the segment index for
 * segments, and name and place them with the same numbering.
 */
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Visual;
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ReinforcementUtilities;
using System.Linq;
using System.IO;
using System.Windows.Forms;

namespace FreeFormRebar
{
    /// <summary>
    /// Holds no instance state; each method reads everything it needs from the data object Revit
    /// passes in, and helpers communicate only through parameters, out values and returned tuples.
    /// </summary>
    public class Rebar3DPathServer : IRebarUpdateServer
    {
        public Rebar3DPathServer() { }

        /// <summary>
        /// Returns true after adding one geometry per bar, or false after posting an error message.
        /// The steps run in a fixed order: constraints are parsed, the path is adjusted to the
        /// start and end faces, cutting planes are built, the initial frame is found, and then bars
        /// are propagated. Each step consumes outputs of the one before, so they cannot be
        /// reordered.
        /// </summary>
        public bool GenerateCurves(RebarCurvesData curvesData)
        {
            Autodesk.Revit.DB.Structure.RebarUpdateCurvesData updateData = curvesData.GetRebarUpdateCurvesData();
            Autodesk.Revit.DB.Structure.Rebar rebar = updateData.GetDocument().GetElement(updateData.GetRebarId()) as Autodesk.Revit.DB.Structure.Rebar;
            Autodesk.Revit.DB.Structure.RebarFreeFormAccessor rebarFFA = rebar.GetFreeFormAccessor();
            // Sets the global short-curve tolerance from the document before any geometry is
            // checked; ApplyEdgeConstraints later rejects shortened end segments against this
            // value.
            DoubleUtils.SetShortCurveLenghtTollerance(updateData.GetDocument().Application.ShortCurveTolerance);

            // A default placeholder rebar gets no real computation. Each bar position receives the
            // same straight line from the origin, 100000 units along X, so the bar count still
            // matches what Revit expects.
            if (ReinforcementUtilities.ReinfUtilitiesWrapper.isDefaultFFRForPlacingAlong3dPath(updateData.GetDocument(), updateData.GetRebarId()))
            {
                // Under MaximumSpacingAlongPath the number of positions comes from the wrapper's
                // known total; otherwise the rebar's own position count is used. For example, 5
                // positions give 5 identical placeholder lines.
                int numberOfBars = rebar.LayoutRule == Autodesk.Revit.DB.Structure.RebarLayoutRule.MaximumSpacingAlongPath
                    ? ReinforcementUtilities.ReinfUtilitiesWrapper.GetKnownTotalNumberOfBars(rebar)
                    : rebar.NumberOfBarPositions;
                for (int i = 0; i < numberOfBars; i++)
                {
                    List<Curve> defaultBar = new List<Curve> { Line.CreateBound(new XYZ(0, 0, 0), new XYZ(100000, 0, 0)) };
                    curvesData.AddBarGeometry(defaultBar);
                }
                return true;
            }

            // When only workshop instructions changed, success is reported without adding any
            // geometry.
            if (ConstraintsUtils.areOnlyWorkshopInstructionsChanged(updateData))
                return true;

            // The path-set curves are the bar shape stored on the rebar. With none there is
            // nothing to propagate, so the method fails without a message.
            IList<Curve> pathCurves = rebarFFA.GetComputationDataFor3DPathSet().GetCurves();
            if (pathCurves.Count == 0)
                return false;

            // A single straight line defines no plane by itself, so its plane is found later from
            // the cutting planes. Any other shape must form a planar curve loop, and that loop's
            // plane becomes the starting plane of the bar curves.
            bool isSingleLine = pathCurves.Count == 1 && pathCurves.First() is Line;
            Plane initialCurvesPlane = null;
            if (!isSingleLine)
            {
                Autodesk.Revit.DB.CurveLoop pathLoop = Autodesk.Revit.DB.CurveLoop.Create(pathCurves);
                if (pathLoop == null || !pathLoop.HasPlane())
                    return postMessageAndReturnFalse(curvesData, Properties.Resources.string_curves_not_planar);
                initialCurvesPlane = pathLoop.GetPlane();
            }

            // These outputs are all filled by ProcessConstraints: the path curves, the two faces
            // that meet along each path curve, the start and end faces with offsets, the
            // orientation face and the edge constraints keyed by handle tag.
            string strErrorMessage = "";
            IList<Curve> distribPath = new List<Curve>();
            ComposedFace startFaces = null;
            ComposedFace endFaces = null;
            FreeFormFace orientationFace = null;
            ComposedFace distribPathFaces = null;
            IDictionary<int, Autodesk.Revit.DB.Structure.RebarConstraint> edgeConstraints = null;
            if (!ProcessConstraints(updateData, out distribPath, out distribPathFaces, out startFaces, out endFaces, out orientationFace, out edgeConstraints, out strErrorMessage))
                return postMessageAndReturnFalse(curvesData, strErrorMessage);

            // Each edge constraint keyed by handle tag is turned into an EdgeConstraintInfo; one
            // failure stops the whole update.
            if (!ProcessEdgeConstraints(updateData.GetDocument(), edgeConstraints, out IList<EdgeConstraintInfo> edgeConstraintInfos, out strErrorMessage))
                return postMessageAndReturnFalse(curvesData, strErrorMessage);

            // An empty path can still arrive here with an empty message, in which case the update
            // fails without text.
            if (distribPath.Count == 0)
                return postMessageAndReturnFalse(curvesData, strErrorMessage);

            // A copy is kept before AdjustDistributionPath may replace the curves. The frame code
            // needs curves that still line up with distribPathFaces, which stores two faces per
            // original curve. If the adjusted path was reversed, each copied curve is reversed as
            // well so tangents point the same way as the adjusted path.
            IList<Curve> originalDistribPath = new List<Curve>(distribPath);
            if (!RebarAlignedServer.AdjustDistributionPath(curvesData, startFaces, endFaces, ref distribPath, out bool pathWasReversed))
                return postMessageAndReturnFalse(curvesData, "");

            curvesData.SetDistributionPath(distribPath);
            if (pathWasReversed)
            {
                for (int i = 0; i < originalDistribPath.Count; i++)
                    originalDistribPath[i] = originalDistribPath[i].CreateReversed();
            }

            // ProcessConstraints has already failed when ParallelToFace or PerpendicularToFace is
            // set without an orientation face, so orientationFace is non-null in every branch that
            // reads it here.
            Autodesk.Revit.DB.Structure.FreeFormSetOrientationOptions orientationOption = rebar.GetFreeFormAccessor().FreeFormSetOrientationOptions;
            IList<Curve> straightDistribPath = new List<Curve>();
            // Only ParallelToFace fills straightDistribPath. An empty list later tells
            // getCuttingPlanes and determineLinePlane to use the real path instead.
            if (orientationOption == Autodesk.Revit.DB.Structure.FreeFormSetOrientationOptions.ParallelToFace
                && !RebarAlignedServer.CreateStraightPath(orientationFace.getPlanarFaceNormal(), distribPath, ref straightDistribPath, out strErrorMessage))
                return postMessageAndReturnFalse(curvesData, strErrorMessage);

            // Mapping of options: ParallelToFace gives a fixed plane orientation of the face
            // normal. PerpendicularToFace makes the face normal the fixed vertical. KeepVertical
            // uses global Z. Any other option leaves both null.
            XYZ orientation = orientationOption == Autodesk.Revit.DB.Structure.FreeFormSetOrientationOptions.ParallelToFace ? orientationFace.getPlanarFaceNormal() : null;
            XYZ fixedVerticalDirection = null;
            if (orientationOption == Autodesk.Revit.DB.Structure.FreeFormSetOrientationOptions.PerpendicularToFace)
                fixedVerticalDirection = orientationFace.getPlanarFaceNormal();
            else if (orientationOption == Autodesk.Revit.DB.Structure.FreeFormSetOrientationOptions.KeepVertical)
                fixedVerticalDirection = XYZ.BasisZ;

            // One cutting plane is produced per bar; the result of ComputeBarGeometries must have
            // the same count, which is checked below.
            IList<Plane> cuttingPlanes = getCuttingPlanes(distribPath, straightDistribPath, updateData, orientation, fixedVerticalDirection, out strErrorMessage);
            if (cuttingPlanes == null || cuttingPlanes.Count <= 0)
                return postMessageAndReturnFalse(curvesData, strErrorMessage);

            // For a single line the starting plane passes through the line's midpoint. Its normal
            // is the stored termination plane normal.
            if (isSingleLine)
            {
                initialCurvesPlane = determineLinePlane(updateData, pathCurves.First() as Line, cuttingPlanes,
                    straightDistribPath.Count == 0 ? originalDistribPath : straightDistribPath, distribPathFaces, ref strErrorMessage);
                if (initialCurvesPlane == null)
                    return postMessageAndReturnFalse(curvesData, strErrorMessage);
            }

            // The rebar's existing curves are the template.
            // ComputeInitialSystemAndAdjustInitialCurves moves and rotates this template in place
            // before it is copied to every bar.
            BarGeometryData initialCurvesData = BarGeometryData.CreateFromRebar(rebar);
            // The first cutting plane's normal serves as the fixed plane normal; it is only read
            // when the option is ParallelToFace.
            Tuple<CoordSystemData, string> initialCoordSystem = ComputeInitialSystemAndAdjustInitialCurves(curvesData, initialCurvesPlane, originalDistribPath,
                distribPathFaces, cuttingPlanes.First().Normal, fixedVerticalDirection, ref initialCurvesData);
            if (initialCoordSystem == null || initialCoordSystem.Item1 == null)
                return postMessageAndReturnFalse(curvesData, initialCoordSystem.Item2);

            IList<BarGeometryData> barGeometries = ComputeBarGeometries(initialCurvesData, initialCoordSystem.Item1, cuttingPlanes, originalDistribPath,
                distribPathFaces, curvesData, edgeConstraintInfos, out strErrorMessage);
            if (barGeometries == null || barGeometries.Count != cuttingPlanes.Count)
                return postMessageAndReturnFalse(curvesData, strErrorMessage);

            // Termination normals are stored per bar and per end (0 for start, 1 for end). The
            // rotation angle and orientation setters take only the end index, not a bar index.
            foreach (BarGeometryData barGeometry in barGeometries)
            {
                curvesData.AddBarGeometry(Autodesk.Revit.DB.CurveLoop.Create(barGeometry.Curves));
                curvesData.GetRebarUpdateCurvesData().SetTerminationPlaneNormalForBarIdx(0, barGeometries.IndexOf(barGeometry), barGeometry.terminationNormalAtStart);
                curvesData.GetRebarUpdateCurvesData().SetTerminationPlaneNormalForBarIdx(1, barGeometries.IndexOf(barGeometry), barGeometry.terminationNormalAtEnd);
                curvesData.GetRebarUpdateCurvesData().SetTerminationRotationAngle(0, barGeometry.terminationRotationAtStart);
                curvesData.GetRebarUpdateCurvesData().SetTerminationRotationAngle(1, barGeometry.terminationRotationAtEnd);
                ReinforcementUtilities.ReinfUtilitiesWrapper.SetTerminationOrientation(curvesData.GetRebarUpdateCurvesData(), 0, barGeometry.terminationOrientationAtStart);
                ReinforcementUtilities.ReinfUtilitiesWrapper.SetTerminationOrientation(curvesData.GetRebarUpdateCurvesData(), 1, barGeometry.terminationOrientationAtEnd);
            }

            return true;
        }

        /// <summary>
        /// Tags of 6 or more are segment handles and are named by segment number; for example, tag
        /// 8 becomes segment 2. Only tags below 6 reach the switch. Unknown tags return false so no
        /// name is set.
        /// </summary>
        public bool GetCustomHandleName(RebarHandleNameData handleNameData)
        {
            int handleTag = handleNameData.GetCustomHandleTag();
            int segmentIdx = handleTag - 6;
            if (segmentIdx >= 0)
            {
                handleNameData.SetCustomHandleName(Properties.Resources.string_segment + " " + segmentIdx.ToString());
                return true;
            }

            switch (handleTag)
            {
                case (int)Autodesk.Revit.DB.Structure.Path3DDistributionRebarHandles.DistributionPath:
                    handleNameData.SetCustomHandleName(Properties.Resources.string_distribution_path);
                    break;
                case (int)Autodesk.Revit.DB.Structure.Path3DDistributionRebarHandles.StartDistributionPath:
                    handleNameData.SetCustomHandleName(Properties.Resources.string_start_distribution_path);
                    break;
                case (int)Autodesk.Revit.DB.Structure.Path3DDistributionRebarHandles.EndDistributionPath:
                    handleNameData.SetCustomHandleName(Properties.Resources.string_end_distribution_path);
                    break;
                case (int)Autodesk.Revit.DB.Structure.Path3DDistributionRebarHandles.OrientationPlane:
                    handleNameData.SetCustomHandleName(Properties.Resources.string_3dpathset_alignment);
                    break;
                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns false, registering nothing, for a missing rebar, one without a free-form
        /// accessor, or a default placeholder. Otherwise it registers the four path handles, one
        /// segment handle per path curve and the two bar-end handles.
        /// </summary>
        public bool GetCustomHandles(RebarHandlesData handlesInfoData)
        {
            Autodesk.Revit.DB.Structure.Rebar rebar = handlesInfoData.GetRebarElement();
            if (rebar == null || rebar.GetFreeFormAccessor() == null
                || ReinforcementUtilities.ReinfUtilitiesWrapper.isDefaultFFRForPlacingAlong3dPath(rebar.Document, rebar.Id))
                return false;

            int startPathHandle = (int)Autodesk.Revit.DB.Structure.Path3DDistributionRebarHandles.StartDistributionPath;
            int endPathHandle = (int)Autodesk.Revit.DB.Structure.Path3DDistributionRebarHandles.EndDistributionPath;
            int orientationHandle = (int)Autodesk.Revit.DB.Structure.Path3DDistributionRebarHandles.OrientationPlane;
            int pathHandle = (int)Autodesk.Revit.DB.Structure.Path3DDistributionRebarHandles.DistributionPath;

            handlesInfoData.AddCustomHandle(startPathHandle);
            // The start, end and path handles get an edge-constraint behavior object built with
            // their own tag. The orientation handle is added without one.
            ReinforcementUtilities.CustomHandleBehaviorWrapper.AddCustomHandleBehavior(handlesInfoData, startPathHandle, new Rebar3DPathEdgeConstraintsImpl(startPathHandle));
            handlesInfoData.AddCustomHandle(endPathHandle);
            ReinforcementUtilities.CustomHandleBehaviorWrapper.AddCustomHandleBehavior(handlesInfoData, endPathHandle, new Rebar3DPathEdgeConstraintsImpl(endPathHandle));
            handlesInfoData.AddCustomHandle(orientationHandle);
            handlesInfoData.AddCustomHandle(pathHandle);
            ReinforcementUtilities.CustomHandleBehaviorWrapper.AddCustomHandleBehavior(handlesInfoData, pathHandle, new Rebar3DPathEdgeConstraintsImpl(pathHandle));

            // Segment tags run 6, 7, … one per path curve. For 3 curves this gives tags 6, 7 and
            // 8, the same range isEdgeConstraint accepts.
            Autodesk.Revit.DB.Structure.ComputationDataFor3DPathSet computationData = rebar.GetFreeFormAccessor().GetComputationDataFor3DPathSet();
            if (computationData != null)
            {
                IList<Curve> curves = computationData.GetCurves();
                for (int i = 0; i < curves.Count; i++)
                {
                    handlesInfoData.AddCustomHandle(6 + i);
                    ReinforcementUtilities.CustomHandleBehaviorWrapper.AddCustomHandleBehavior(handlesInfoData, 6 + i, new Rebar3DPathEdgeConstraintsImpl(6 + i));
                }
            }

            // Tags 0 and 1 are the bar start and end handles; isEdgeConstraint always treats
            // constraints on these tags as edge constraints.
            handlesInfoData.SetStartHandle(0);
            ReinforcementUtilities.CustomHandleBehaviorWrapper.AddCustomHandleBehavior(handlesInfoData, 0, new Rebar3DPathEdgeConstraintsImpl(0));
            handlesInfoData.SetEndHandle(1);
            ReinforcementUtilities.CustomHandleBehaviorWrapper.AddCustomHandleBehavior(handlesInfoData, 1, new Rebar3DPathEdgeConstraintsImpl(1));
            return true;
        }

        public string GetDescription()
        {
            return "External server that calculates 3dPath reinforcement";
        }

        /// <summary>
        /// Places the path handles on the current distribution path and the bar handles on the bar
        /// closest to the view. It returns true even when positions cannot be set, so only the
        /// handles it can place are moved.
        /// </summary>
        public bool GetHandlesPosition(RebarHandlePositionData data)
        {
            IList<Curve> distribPath = data.GetDistributionPath();
            if (distribPath == null)
                return true;

            // The path handle sits at parameter 0.45 and the orientation handle at 0.5, so the two
            // are drawn at different points. The start and end handles use parameters 0 and 1.
            XYZ pathPosition = FreeFormCurveUtils.Evaluate(distribPath, 0.45);
            XYZ orientationPosition = FreeFormCurveUtils.Evaluate(distribPath, 0.5);
            XYZ startPathPosition = FreeFormCurveUtils.Evaluate(distribPath, 0d);
            XYZ endPathPosition = FreeFormCurveUtils.Evaluate(distribPath, 1d);
            data.SetPosition((int)Autodesk.Revit.DB.Structure.Path3DDistributionRebarHandles.DistributionPath, pathPosition);
            data.SetPosition((int)Autodesk.Revit.DB.Structure.Path3DDistributionRebarHandles.StartDistributionPath, startPathPosition);
            data.SetPosition((int)Autodesk.Revit.DB.Structure.Path3DDistributionRebarHandles.EndDistributionPath, endPathPosition);
            data.SetPosition((int)Autodesk.Revit.DB.Structure.Path3DDistributionRebarHandles.OrientationPlane, orientationPosition);

            // A result of -1 means no bar is visible in the view; the bar-end and segment handles
            // then keep their previous positions.
            int barIdx = ReinforcementUtilities.ReinfUtilitiesWrapper.GetClosestBarVisibleInView(data.GetRebarElement(), data.GetView());
            if (barIdx == -1)
                return true;

            IList<Curve> barCurves = data.GetBarGeometry(barIdx);
            if (barCurves.Count == 0)
                return true;

            // Handle 0 goes at the start of the first bar curve and handle 1 at the end of the
            // last. Segment handle 6+i goes at the normalized midpoint of curve i, matching the
            // tags registered in GetCustomHandles.
            XYZ barStart = barCurves[0].Evaluate(0d, true);
            XYZ barEnd = barCurves[barCurves.Count - 1].Evaluate(1d, true);
            data.SetPosition(0, barStart);
            data.SetPosition(1, barEnd);
            for (int i = 0; i < barCurves.Count; i++)
            {
                XYZ segmentMiddle = barCurves[i].Evaluate(0.5, true);
                data.SetPosition(6 + i, segmentMiddle);
            }
            return true;
        }

        public string GetName()
        {
            return "3dPath Distribution Server";
        }

        public Guid GetServerId()
        {
            // A fixed identifier returned on every call, so the server is recognised the same way
            // in each session.
            return new Guid("AD8E2943-A8F8-45F9-B83F-E424022A7A65");
        }

        public ExternalServiceId GetServiceId()
        {
            // Registers the server with Revit's built-in rebar update service.
            return ExternalServices.BuiltInExternalServices.RebarUpdateService;
        }

        public string GetVendorId()
        {
            return "ADSK";
        }

        /// <summary>
        /// Accepts every trim/extend request without changing the curves.
        /// </summary>
        public bool TrimExtendCurves(RebarTrimExtendData trimExtendData)
        {
            return true;
        }

        /// <summary>
        /// Cutting planes are computed on the straight path when one exists. Each plane then keeps
        /// its normal but has its origin moved to the matching point on the real path. With no
        /// straight path, the planes from the real path are returned unchanged.
        /// </summary>
        private IList<Plane> getCuttingPlanes(IList<Curve> distribPath, IList<Curve> straightDistribPath, RebarUpdateCurvesData updateData,
            Autodesk.Revit.DB.XYZ orientation, Autodesk.Revit.DB.XYZ fixedVerticalDirection, out string strErrorMessage)
        {
            IList<Plane> ret = RebarAlignedServer.getAllCuttingPlanes(straightDistribPath.Count == 0 ? distribPath : straightDistribPath,
                updateData, orientation, fixedVerticalDirection, out strErrorMessage);

            if (straightDistribPath.Count > 0)
            {
                for (int i = 0; i < ret.Count; i++)
                    ret[i] = Plane.CreateByNormalAndOrigin(ret[i].Normal,
                        RebarAlignedServer.ComputePathPointForPlane(ret[i], distribPath, straightDistribPath));
            }

            return ret;
        }

        /// <summary>
        /// Builds a frame at the place where a plane meets the path. BasisX is the path direction,
        /// BasisY is an in-face direction taken from the faces along the path, and BasisZ = BasisX
        /// × BasisY. The result carries the frame and the face used, or a null frame with an error
        /// text. When usePlaneOriginAsDistribPathPoint is true, the frame sits at the plane origin
        /// with X along the plane normal. Otherwise it sits at the path intersection nearest the
        /// plane origin, with X along the curve tangent there.
        /// </summary>
        private Tuple<CoordSystemData, string> ComputeCoordSystem(Autodesk.Revit.DB.Document doc, IList<Curve> distribPath,
            ComposedFace distribPathFaces, Plane plane, bool usePlaneOriginAsDistribPathPoint, CoordSystemData previousCoordSystem)
        {
            CoordSystemData coordinateSystemData = new CoordSystemData();
            Transform trf = Transform.Identity;
            int distribPathCurveIndex = 0;
            // Stays true only when the plane-origin mode finds no path curve cut by the plane,
            // meaning the bar lies on an extension of the path.
            bool isOnPathExtension = true;
            XYZ pntOnPath = null;

            if (usePlaneOriginAsDistribPathPoint)
            {
                trf.Origin = plane.Origin;
                trf.BasisX = plane.Normal.Normalize();

                // Both -1 values mean "not set yet"; real values are at least 0.
                double minDist = -1;
                double maxDotProd = -1;
                for (int i = 0; i < distribPath.Count; i++)
                {
                    List<XYZ> intersectionPoints = FreeFormCurveUtils.IntersectWithCurve(plane, distribPath[i], DoubleUtils.GetTolerance(), true);
                    if (intersectionPoints != null && intersectionPoints.Count > 0)
                    {
                        isOnPathExtension = false;

                        IntersectionResult ir = distribPath[i].Project(trf.Origin);
                        if (null != ir)
                        {
                            var derivative = distribPath[i].ComputeDerivatives(ir.Parameter, false);
                            XYZ dirAtPoint = derivative.BasisX.Normalize();
                            double dotProd = Math.Abs(dirAtPoint.DotProduct(plane.Normal));
                            // Among curves the plane cuts, the one whose tangent at the projected
                            // origin is most aligned with the plane normal wins. For example,
                            // |dot| of 0.9 and 1.0 picks the second. On an equal |dot|, the curve
                            // whose projection is closer to the origin wins.
                            if (MathComparisonUtils.IsAlmostEqual(maxDotProd, -1) || MathComparisonUtils.IsLessThan(maxDotProd, dotProd))
                            {
                                maxDotProd = dotProd;
                                pntOnPath = ir.XYZPoint;
                                distribPathCurveIndex = i;
                                minDist = ir.Distance;
                            }
                            else if (MathComparisonUtils.IsAlmostEqual(maxDotProd, dotProd))
                            {
                                if (MathComparisonUtils.IsAlmostEqual(minDist, -1) || MathComparisonUtils.IsLessThan(ir.Distance, minDist))
                                {
                                    pntOnPath = ir.XYZPoint;
                                    minDist = ir.Distance;
                                    distribPathCurveIndex = i;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // In this mode the path must be cut somewhere; if no curve gives a usable
                // projection the method fails with the "path does not intersect bar plane"
                // message.
                isOnPathExtension = false;
                bool foundIntersection = false;
                XYZ lastPointOnPath = null;
                foreach (Curve curve in distribPath)
                {
                    List<XYZ> intPnts = FreeFormCurveUtils.IntersectWithCurve(plane, curve, DoubleUtils.GetTolerance(), true);
                    if (intPnts == null || intPnts.Count == 0)
                        continue;

                    // With several cuts on one curve, the cut nearest the plane origin is kept. It
                    // is then compared against the best point from earlier curves, so the final
                    // origin is the nearest cut over the whole path.
                    XYZ intPnt = intPnts[0];
                    for (int i = 1; i < intPnts.Count; i++)
                    {
                        if (MathComparisonUtils.IsLessThan(intPnts[i].DistanceTo(plane.Origin), intPnt.DistanceTo(plane.Origin)))
                            intPnt = intPnts[i];
                    }

                    if (lastPointOnPath == null || MathComparisonUtils.IsLessThan(intPnt.DistanceTo(plane.Origin), lastPointOnPath.DistanceTo(plane.Origin)))
                    {
                        lastPointOnPath = intPnt;
                        pntOnPath = lastPointOnPath;
                        IntersectionResult ir = curve.Project(lastPointOnPath);
                        if (null != ir)
                        {
                            // The frame origin and X come from the curve's derivative at the
                            // projected parameter, so BasisX is the unit tangent of that curve at
                            // the cut point.
                            Transform planeTrf = curve.ComputeDerivatives(ir.Parameter, false);
                            trf.Origin = planeTrf.Origin;
                            trf.BasisX = planeTrf.BasisX.Normalize();
                            foundIntersection = true;
                            distribPathCurveIndex = distribPath.IndexOf(curve);
                        }
                    }
                }

                if (!foundIntersection)
                    return Tuple.Create<CoordSystemData, string>(null, Properties.Resources.string_path_doesnot_intersect_barPlane);
            }

            //Define a function for finding binormal
            Func<FreeFormFace, FreeFormFace, XYZ, XYZ> getYVecFromFace = new Func<FreeFormFace, FreeFormFace, XYZ, XYZ>((face, otherFace, prevYVec) =>
            {
                //Check that the plane normal and the path tangent in the pathPnt are in the same directions.
                Plane planeToUse = plane;
                // The plane is flipped when its normal points against the path tangent, so the
                // face is always cut with a plane facing forward along the path.
                if (MathComparisonUtils.IsLessThan(plane.Normal.DotProduct(trf.BasisX), 0d))
                    planeToUse = Plane.CreateByNormalAndOrigin(-plane.Normal, plane.Origin);

                FreeFormFace cuttingFace = face.getCuttingFace(planeToUse);
                if (cuttingFace is null)
                    return null;

                var ret = face.IntersectRevitFaceWithCreatedFace(doc, cuttingFace, plane.Origin, false);
                if (null == ret || ret.Count == 0)
                    return null;

                foreach (IntersectionInfo solidIntersectionInfo in ret)
                {
                    if (solidIntersectionInfo.CurveTrf == null)
                        continue;

                    IntersectionResult ir = solidIntersectionInfo.CurveTrf.Project(trf.Origin);
                    if (null == ir)
                        continue;

                    XYZ leftVec = solidIntersectionInfo.CurveTrf.ComputeDerivatives(ir.Parameter, false).BasisX.Normalize();
                    if (!ReinforcementUtilities.MathUtils.IsOrthogonalTo(leftVec, trf.BasisX, true))
                    {
                        // The part along BasisX is removed and the rest normalized. For example,
                        // with X = (1,0,0) and a tangent of (0.6,0.8,0), the result is (0,0.8,0),
                        // normalized to (0,1,0). If that still fails the orthogonality test, the
                        // curve is skipped.
                        leftVec = leftVec - leftVec.DotProduct(trf.BasisX) * trf.BasisX;
                        leftVec = leftVec.Normalize();
                        if (!MathUtils.IsOrthogonalTo(leftVec, trf.BasisX, true))
                            continue;
                    }

                    if (otherFace != null)
                    {
                        XYZ planeNorm = otherFace.GetNormalForPoint(pntOnPath);
                        if (planeNorm == null)
                            return leftVec;

                        //Compare the normal with the other face. If they are parallel, use the leftVec in the direction used by the 'prevYVec'
                        XYZ firstFaceNorm = face.GetNormalForPoint(pntOnPath);
                        // When the two faces have parallel or opposite normals, the other face
                        // gives no side to point away from. The sign is instead kept consistent
                        // with prevYVec, if any.
                        if (firstFaceNorm != null && MathUtils.IsParallelApproxTo(firstFaceNorm, planeNorm) != 0)     // parallel or opposite direction
                        {
                            if (prevYVec != null && MathComparisonUtils.IsLessThan(leftVec.DotProduct(prevYVec), 0d))
                                return -leftVec;

                            return leftVec;
                        }

                        // Otherwise BasisY is flipped so it never points along the other face's
                        // normal; it ends up on the side away from that face.
                        if (MathComparisonUtils.IsGreaterThan(planeNorm.DotProduct(leftVec), 0d))
                            leftVec = -leftVec;
                    }

                    return leftVec;
                }

                return null;
            });

            // Picks BasisY with no earlier bar to follow. It tries both faces meeting at the path
            // curve. A planar face whose normal is vertical (|n·Z| ≈ 1) is taken at once.
            // Otherwise the planar face with the largest |n·Z| is preferred, with the first face
            // that gave any vector as fallback. The chosen face is recorded in
            // pathFaceThatWasUsed. For example, planar faces with |n·Z| of 0.3 and 0.7 give the
            // second face.
            Func<FreeFormFace[], XYZ> findLeftVec = ((pathFaces) =>
            {
                /*If a cylinder, that is not parallel to the 'plane', is selected (and checked for intersection with the plane),
                 *and the cylinder is before the pntOnPath, and the cylinder after the 'plane' is parallel to the 'plane'.
                 *then this cylinder might not have an intersection with the plane because the plane is in the past.
                 *The method should only be executed if the cylinder before has an intersection. Then the cylinder after should be used*/

                XYZ leftVec = null;
                XYZ leftVecPlanar = null;
                FreeFormFace planarFace = null;
                double maxDotProd = -1;
                for (int i = 0; i < 2; i++)
                {
                    XYZ possibleLeftVec = getYVecFromFace.Invoke(pathFaces[i], pathFaces[1 - i], null);
                    if (possibleLeftVec == null) continue;

                    if (pathFaces[i].isPlanarFace())
                    {
                        double dotProd = Math.Abs(pathFaces[i].getPlanarFaceNormal().DotProduct(XYZ.BasisZ));
                        if (MathComparisonUtils.IsAlmostEqual(1.0, dotProd))
                        {
                            coordinateSystemData.pathFaceThatWasUsed = pathFaces[i];
                            return possibleLeftVec;
                        }

                        if (MathComparisonUtils.IsGreaterThan(dotProd, maxDotProd))
                        {
                            planarFace = pathFaces[i];
                            maxDotProd = dotProd;
                            leftVecPlanar = possibleLeftVec;
                        }
                    }

                    if (leftVec == null)
                    {
                        planarFace = pathFaces[i];
                        leftVec = possibleLeftVec;
                    }
                }

                coordinateSystemData.pathFaceThatWasUsed = planarFace;
                if (leftVecPlanar is not null) return leftVecPlanar;
                return leftVec;
            });

            // Collects every face that yields a BasisY candidate, paired with that face, so the
            // caller can compare the candidates with the previous bar's BasisY.
            Func<FreeFormFace[], IList<Tuple<XYZ, FreeFormFace>>> findLeftVecsFaces = ((pathFaces) =>
            {
                IList<Tuple<XYZ, FreeFormFace>> leftVecsFaces = new List<Tuple<XYZ, FreeFormFace>>();

                for (int i = 0; i < 2; i++)
                {
                    XYZ possibleLeftVec = getYVecFromFace.Invoke(pathFaces[i], pathFaces[1 - i], null);
                    if (possibleLeftVec is not null)
                        leftVecsFaces.Add(new Tuple<XYZ, FreeFormFace>(possibleLeftVec, pathFaces[i]));
                }
                return leftVecsFaces;
            });

            XYZ leftVecOnPath = null;
            if (isOnPathExtension)
                coordinateSystemData.IsOnPathExtension = true;

            //When on the path extension, we don't need to use the faces to get the CoordinateSystem.
            if (isOnPathExtension && previousCoordSystem != null)
            {
                {
                    leftVecOnPath = previousCoordSystem.CoordSystem.BasisY;
                    if (!MathComparisonUtils.IsAlmostZero(leftVecOnPath.DotProduct(trf.BasisX)))
                        leftVecOnPath -= leftVecOnPath.DotProduct(trf.BasisX) * trf.BasisX;
                    trf.BasisY = leftVecOnPath.Normalize();
                    trf.BasisZ = trf.BasisX.CrossProduct(trf.BasisY).Normalize(); ;
                    coordinateSystemData.CoordSystem = trf;
                    return Tuple.Create<CoordSystemData, string>(coordinateSystemData, null);
                }
            }

            //First we try the intersection methods with the faces. 
            if (2 * distribPathCurveIndex + 1 >= distribPathFaces.Faces.Count)
                return Tuple.Create<CoordSystemData, string>(null, Properties.Resources.string_path_doesnot_intersect_barPlane);

            FreeFormFace[] facesOnPath = new FreeFormFace[2] { distribPathFaces.Faces[2 * distribPathCurveIndex], distribPathFaces.Faces[2 * distribPathCurveIndex + 1] };
            // With a previous bar, the face it used is tried first, with its BasisY as the sign
            // reference, so neighbouring bars stay on the same face and do not flip.
            if (previousCoordSystem != null)
            {
                if (previousCoordSystem.pathFaceThatWasUsed != null)
                {
                    FreeFormFace facePreviouslyUsedTest = null;
                    FreeFormFace faceNotPreviouslyUsed = null;
                    for (int i = 0; i < 2; i++)
                    {
                        if (facesOnPath[i].Equals(previousCoordSystem.pathFaceThatWasUsed))
                        {
                            facePreviouslyUsedTest = facesOnPath[i];
                            faceNotPreviouslyUsed = facesOnPath[1 - i];
                            break;
                        }
                    }

                    if (facePreviouslyUsedTest is not null)
                    {
                        leftVecOnPath = getYVecFromFace.Invoke(facePreviouslyUsedTest, faceNotPreviouslyUsed, previousCoordSystem.CoordSystem.BasisY);
                        if (leftVecOnPath == null)
                        {
                            // If that face gives nothing but the frame origin is exactly the first
                            // or last path point, the previous BasisY is reused, made orthogonal
                            // to the new BasisX.
                            if (distribPath.First().GetEndPoint(0).IsAlmostEqualTo(trf.Origin)
                                || distribPath.Last().GetEndPoint(1).IsAlmostEqualTo(trf.Origin))
                            {
                                leftVecOnPath = previousCoordSystem.CoordSystem.BasisY;
                                if (!MathComparisonUtils.IsAlmostZero(leftVecOnPath.DotProduct(trf.BasisX)))
                                    leftVecOnPath = (leftVecOnPath - leftVecOnPath.DotProduct(trf.BasisX) * trf.BasisX).Normalize();
                            }
                        }
                        if (leftVecOnPath != null)
                        {
                            trf.BasisY = leftVecOnPath;
                            trf.BasisZ = trf.BasisX.CrossProduct(trf.BasisY).Normalize(); ;
                            coordinateSystemData.CoordSystem = trf;
                            coordinateSystemData.pathFaceThatWasUsed = facePreviouslyUsedTest;
                            return Tuple.Create<CoordSystemData, string>(coordinateSystemData, null);
                        }
                    }
                }

                // Next, the candidate from either face most aligned with the previous BasisY is
                // chosen by |dot|. It is negated when the dot is negative. For example, dots of
                // -0.95 and 0.2 pick the first candidate, reversed. DOTPROD_NOT_SET (-2) lies
                // below every |dot|, so it still means "none found" afterwards.
                if (previousCoordSystem != null && previousCoordSystem.CoordSystem != null)
                {
                    const double DOTPROD_NOT_SET = -2;
                    double maxDotProd = DOTPROD_NOT_SET;
                    var leftVecsFaces = findLeftVecsFaces.Invoke(facesOnPath).ToList();
                    foreach (var vecFace in leftVecsFaces)
                    {
                        double dotprod = vecFace.Item1.DotProduct(previousCoordSystem.CoordSystem.BasisY);
                        if (MathComparisonUtils.IsGreaterThan(Math.Abs(dotprod), maxDotProd))
                        {
                            maxDotProd = Math.Abs(dotprod);
                            coordinateSystemData.pathFaceThatWasUsed = vecFace.Item2;
                            trf.BasisY = MathComparisonUtils.IsLessThan(dotprod, 0) ? -vecFace.Item1 : vecFace.Item1;
                            trf.BasisZ = trf.BasisX.CrossProduct(trf.BasisY).Normalize();
                            coordinateSystemData.CoordSystem = trf;
                        }
                    }

                    if (!MathComparisonUtils.IsAlmostEqual(maxDotProd, DOTPROD_NOT_SET))
                    {
                        return Tuple.Create<CoordSystemData, string>(coordinateSystemData, null);
                    }
                }
            }

            // Without usable history the choice falls back to findLeftVec's face preference.
            leftVecOnPath = findLeftVec.Invoke(facesOnPath);
            if (leftVecOnPath == null)
                return Tuple.Create<CoordSystemData, string>(null, Properties.Resources.string_path_doesnot_intersect_barPlane);

            trf.BasisY = leftVecOnPath;
            trf.BasisZ = trf.BasisX.CrossProduct(trf.BasisY).Normalize(); ;
            coordinateSystemData.CoordSystem = trf;
            return Tuple.Create<CoordSystemData, string>(coordinateSystemData, null);
        }

        /// <summary>
        /// Every constraint must convert; on the first failure the cover message is set and the
        /// partial list is discarded by the caller.
        /// </summary>
        private bool ProcessEdgeConstraints(Autodesk.Revit.DB.Document doc, IDictionary<int, Autodesk.Revit.DB.Structure.RebarConstraint> edgeConstraints, out IList<EdgeConstraintInfo> edgeConstraintInfos, out string strErrorMessage)
        {
            strErrorMessage = "";
            edgeConstraintInfos = new List<EdgeConstraintInfo>();

            foreach ((int constraintIdx, Autodesk.Revit.DB.Structure.RebarConstraint constraint) in edgeConstraints)
            {
                EdgeConstraintInfo constraintInfo = new EdgeConstraintInfo();
                if (!constraintInfo.CreateFromConstraint(doc, constraint))
                {
                    strErrorMessage = Properties.Resources.string_edge_constraint_check_cover;
                    return false;
                }

                edgeConstraintInfos.Add(constraintInfo);
            }

            return true;
        }

        /// <summary>
        /// Sorts each constraint by handle tag. Edge constraints on tags 0, 1 and the segment tags
        /// are stored by tag. The distribution path constraint supplies the path curves and, per
        /// curve, its two faces. Start and end constraints supply target faces and offsets. The
        /// orientation constraint supplies one planar face. Any other tag makes the method fail
        /// without a message.
        /// </summary>
        private bool ProcessConstraints(Autodesk.Revit.DB.Structure.RebarUpdateCurvesData updateData, out IList<Curve> path,
            out ComposedFace distribPathFaces, out ComposedFace startFaces, out ComposedFace endFaces, out FreeFormFace orientationFace,
            out IDictionary<int, RebarConstraint> edgeConstraints, out string strErrorMessage)
        {
            strErrorMessage = "";
            distribPathFaces = new ComposedFace();
            startFaces = new ComposedFace();
            endFaces = new ComposedFace();
            orientationFace = null;
            path = new List<Curve>();
            edgeConstraints = new Dictionary<int, Autodesk.Revit.DB.Structure.RebarConstraint>();

            // The start and end constraints are appended to the custom list so all constraints go
            // through the same loop.
            IList<Autodesk.Revit.DB.Structure.RebarConstraint> constraints = updateData.GetCustomConstraints();

            if (updateData.GetStartConstraint() != null)
                constraints.Add(updateData.GetStartConstraint());
            if (updateData.GetEndConstraint() != null)
                constraints.Add(updateData.GetEndConstraint());

            foreach (Autodesk.Revit.DB.Structure.RebarConstraint constraint in constraints)
            {
                if (isEdgeConstraint(constraint.GetCustomHandleTag(), updateData))
                {
                    // Edge constraints must trace one continuous chain of edges. A later
                    // constraint with the same tag replaces an earlier one in the dictionary.
                    if (!EdgesAreContinuous(constraint))
                    {
                        strErrorMessage = Properties.Resources.string_DiscontinousSegmentConstraint;
                        return false;
                    }
                    edgeConstraints[constraint.GetCustomHandleTag()] = constraint;
                }
                else if (constraint.GetCustomHandleTag() == (int)Autodesk.Revit.DB.Structure.Path3DDistributionRebarHandles.DistributionPath)
                {
                    if (!EdgesAreContinuous(constraint))
                    {
                        strErrorMessage = Properties.Resources.string_DiscontinousPath;
                        return false;
                    }

                    IList<EdgeAndTransform> edges = FreeFormFace.GetEdgesAndTrf(constraint);

                    List<IntersectionInfo> vsi = new List<IntersectionInfo>();
                    foreach (EdgeAndTransform edgeInfo in edges)
                    {
                        IntersectionInfo info = new IntersectionInfo(edgeInfo.FreeFormFace0, edgeInfo.FreeFormFace1, edgeInfo.GetCurve());
                        vsi.Add(info);
                    }

                    // Only the first continuous loop is read; EdgesAreContinuous above guarantees
                    // there is exactly one. For each curve, FirstFace and SecondFace are added in
                    // that order, which sets the 2k/2k+1 face indexing.
                    List<List<IntersectionInfo>> continuousCurveLoops = CurveCalculations.SplitIntoContinousCurveLoops(vsi);

                    foreach (IntersectionInfo info in continuousCurveLoops[0])
                    {
                        if (info == null || info.CurveTrf == null)
                        {
                            // A missing curve aborts with no message.
                            return false;
                        }
                        path.Add(info.CurveTrf);
                        distribPathFaces.Faces.Add(info.FirstFace);
                        distribPathFaces.Faces.Add(info.SecondFace);
                    }
                }
                else
                {
                    int cnt = constraint.NumberOfTargets;
                    for (int i = 0; i < cnt; i++)
                    {
                        FreeFormFace faceToUse = new FreeFormFace(constraint, i);
                        switch (constraint.GetCustomHandleTag())
                        {
                            case (int)Autodesk.Revit.DB.Structure.Path3DDistributionRebarHandles.StartDistributionPath:
                                startFaces.Faces.Add(faceToUse);

                                double startOffset;
                                if (!ConstraintsUtils.getOffsetFromConstraintAtTarget(updateData, constraint, i, out startOffset))
                                    return false;
                                // Over all targets, the offset with the largest magnitude is kept;
                                // for example, offsets 2 and -5 give -5.
                                if (Math.Abs(startOffset) > Math.Abs(startFaces.Offset))
                                    startFaces.Offset = startOffset;
                                break;
                            case (int)Autodesk.Revit.DB.Structure.Path3DDistributionRebarHandles.EndDistributionPath:
                                endFaces.Faces.Add(faceToUse);

                                double endOffset;
                                if (!ConstraintsUtils.getOffsetFromConstraintAtTarget(updateData, constraint, i, out endOffset))
                                    return false;
                                if (Math.Abs(endOffset) > Math.Abs(endFaces.Offset))
                                    endFaces.Offset = endOffset;
                                break;
                            case (int)Autodesk.Revit.DB.Structure.Path3DDistributionRebarHandles.OrientationPlane:
                                // The orientation constraint must have exactly one target, and
                                // that target must be planar.
                                if (cnt != 1)
                                {
                                    strErrorMessage = Properties.Resources.string_MultipleOrientationFacesOrNotPlanar;
                                    return false;
                                }
                                else if (!faceToUse.isPlanarFace())
                                {
                                    strErrorMessage = Properties.Resources.string_orientation_face_not_planar;
                                    return false;
                                }
                                else
                                    orientationFace = faceToUse;
                                break;
                            default:
                                return false;
                        }
                    }
                }
            }

            Autodesk.Revit.DB.Structure.Rebar rebar = updateData.GetDocument().GetElement(updateData.GetRebarId()) as Autodesk.Revit.DB.Structure.Rebar;
            Autodesk.Revit.DB.Structure.FreeFormSetOrientationOptions useGlobalCoordSystem = rebar.GetFreeFormAccessor().FreeFormSetOrientationOptions;

            // Face-based orientation options need an orientation face, and the path must have
            // produced at least one face pair; otherwise the update cannot build frames.
            if (useGlobalCoordSystem == Autodesk.Revit.DB.Structure.FreeFormSetOrientationOptions.ParallelToFace ||
                useGlobalCoordSystem == Autodesk.Revit.DB.Structure.FreeFormSetOrientationOptions.PerpendicularToFace)
            {
                if (orientationFace == null)
                {
                    strErrorMessage = Properties.Resources.string_no_orientation_face;
                    return false;
                }
            }

            if (distribPathFaces.Faces == null || distribPathFaces.Faces.Count == 0)
            {
                strErrorMessage = Properties.Resources.string_NoFacesForDistribPath;
                return false;
            }

            return true;
        }

        /// <summary>
        /// True only when the constraint's edges join into exactly one continuous chain. Several
        /// separate chains, or no result from the split, give false.
        /// </summary>
        private bool EdgesAreContinuous(Autodesk.Revit.DB.Structure.RebarConstraint constraint)
        {
            IList<EdgeAndTransform> edges = FreeFormFace.GetEdgesAndTrf(constraint);

            List<IntersectionInfo> vsi = new List<IntersectionInfo>();
            foreach (EdgeAndTransform edgeInfo in edges)
            {
                IntersectionInfo info = new IntersectionInfo(edgeInfo.FreeFormFace0, edgeInfo.FreeFormFace1, edgeInfo.GetCurve());
                vsi.Add(info);
            }

            List<List<IntersectionInfo>> continuousCurveLoops = CurveCalculations.SplitIntoContinousCurveLoops(vsi);
            if (continuousCurveLoops == null || continuousCurveLoops.Count != 1)
                return false;

            return true;
        }

        /// <summary>
        /// Same chain check as EdgesAreContinuous, but returns the chain's curves in order. It
        /// returns null when there is not exactly one chain or when any entry has no curve.
        /// </summary>
        public static IList<Curve> GetContinuousCurveLoopFromEdges(IList<EdgeAndTransform> edges)
        {
            List<IntersectionInfo> vsi = new List<IntersectionInfo>();
            foreach (EdgeAndTransform edgeInfo in edges)
            {
                IntersectionInfo info = new IntersectionInfo(edgeInfo.FreeFormFace0, edgeInfo.FreeFormFace1, edgeInfo.GetCurve());
                vsi.Add(info);
            }

            List<List<IntersectionInfo>> continuousCurveLoops = CurveCalculations.SplitIntoContinousCurveLoops(vsi);
            if (continuousCurveLoops == null || continuousCurveLoops.Count != 1)
                return null;

            var ret = new List<Curve>();
            foreach(IntersectionInfo info in continuousCurveLoops[0])
            {
                if (info == null || info.CurveTrf == null)
                    return null;
                ret.Add(info.CurveTrf);
            }

            return ret;
        }

        /// <summary>
        /// Tags 0 and 1 always count as edge constraints. Segment tags count while they fall within
        /// the current path curves. With 3 curves, tags 6–8 are accepted and tag 9 is not.
        /// </summary>
        private bool isEdgeConstraint(int handleTag, RebarUpdateCurvesData updateData)
        {
            if ((handleTag == 0) || (handleTag == 1))
                return true;

            Autodesk.Revit.DB.Structure.Rebar rebar = (updateData.GetDocument().GetElement(updateData.GetRebarId()) as Autodesk.Revit.DB.Structure.Rebar);
            Autodesk.Revit.DB.Structure.RebarFreeFormAccessor rebarFFA = rebar.GetFreeFormAccessor();
            if (handleTag >= 6 && handleTag < rebarFFA.GetComputationDataFor3DPathSet().GetCurves().Count + 6)
                return true;

            return false;
        }

        /// <summary>
        /// An empty message leaves any message already on the update data unchanged, but false is
        /// still returned.
        /// </summary>
        private bool postMessageAndReturnFalse(RebarCurvesData curvesData, string strErrorMessage)
        {
            if (strErrorMessage != "")
                curvesData.GetRebarUpdateCurvesData().ErrorMessage = strErrorMessage;
            return false;
        }

        /// <summary>
        /// The plane for a single straight path passes through the line's midpoint. Its normal is
        /// the stored termination plane normal at end 0.
        /// </summary>
        private Plane determineLinePlane(Autodesk.Revit.DB.Structure.RebarUpdateCurvesData updateData, Line line, IList<Plane> cuttingPlanes, IList<Curve> distribPath,
            ComposedFace distribPathFaces, ref string strErrorMessage)
        {
            Autodesk.Revit.DB.Structure.Rebar rebar = (updateData.GetDocument().GetElement(updateData.GetRebarId()) as Autodesk.Revit.DB.Structure.Rebar);
            Autodesk.Revit.DB.XYZ computedNormal = rebar.GetFreeFormAccessor().GetComputationDataFor3DPathSet().GetTerminationPlaneNormal(0);

            return Plane.CreateByNormalAndOrigin(computedNormal, line.Evaluate(0.5, true));
        }

        /// <summary>
        /// Produces one geometry per cutting plane. It first picks the plane nearest the starting
        /// frame that still cuts the path. From there it walks forward to the last plane and then
        /// back to the first, deriving each bar from its already computed neighbour by the
        /// transform between their frames. Edge constraints then get a second pass for bars that
        /// could not meet them directly. Missing termination normals default to each plane's
        /// normal.
        /// </summary>
        private IList<BarGeometryData> ComputeBarGeometries(BarGeometryData initialCurvesData, CoordSystemData startingCurvesCoordSystem, IList<Plane> cuttingPlanes,
            IList<Curve> originalDistribPath, ComposedFace distribPathFaces, RebarCurvesData curvesData, IList<EdgeConstraintInfo> segmentConstraints, out string strErrorMessage)
        {
            strErrorMessage = "";

            // allBarGeometry keeps each bar before edge constraints are applied and is the source
            // for the next neighbour, so one bar's edge offsets never carry into another.
            // computedBarGeometry holds the final, constrained result.
            BarGeometryData[] allBarGeometry = new BarGeometryData[cuttingPlanes.Count];
            BarGeometryData[] computedBarGeometry = new BarGeometryData[cuttingPlanes.Count];

            // First-pass bookkeeping for edge constraints. It records which handles failed on
            // which bar, plus the offset directions recorded by the lowest- and highest-index bars
            // that met every constraint.
            IDictionary<int, HashSet<int>> barIdxToHandlesThatCouldNotConstrain = new Dictionary<int, HashSet<int>>();
            IDictionary<int, XYZ> firstOffsetVecs = new Dictionary<int, XYZ>();
            IDictionary<int, XYZ> lastOffsetVecs = new Dictionary<int, XYZ>();

            int firstIdxThatIntersectsEdge = -1;
            int lastIdxThatIntersectsEdge = -1;

             bool allBarsOnPathExtension = true;

            // Computes bar idx from the neighbour lastComputedBarIndex (-1 means the adjusted
            // initial curves) and that neighbour's frame. The new frame is returned so the caller
            // can carry it to the next bar.
            Func<int, int, CoordSystemData, Tuple<CoordSystemData, string>> f = new Func<int, int, CoordSystemData, Tuple<CoordSystemData, string>>((idx, lastComputedBarIndex, prevCoordSys) =>
            {
                Plane cuttingPlane = cuttingPlanes[idx];
                Tuple<CoordSystemData, string> getCoordSys = ComputeCoordSystem(curvesData.GetRebarUpdateCurvesData().GetDocument(), originalDistribPath, distribPathFaces, cuttingPlane, true, prevCoordSys);
                if (getCoordSys.Item1 == null)
                    return getCoordSys;

                if (getCoordSys.Item1.IsOnPathExtension == false)
                    allBarsOnPathExtension = false;

                var prevGeom = lastComputedBarIndex == -1 ? initialCurvesData : allBarGeometry[lastComputedBarIndex];
                // The transform maps the previous frame onto the new one. For example, two frames
                // that differ only by a 2-unit shift along the path move the copied geometry by
                // the same 2 units.
                Transform trf = MathUtils.findTransformTo(prevCoordSys.CoordSystem, getCoordSys.Item1.CoordSystem);
                var geom = new BarGeometryData(prevGeom);
                geom.transform(trf);
                prevCoordSys = getCoordSys.Item1;
                    allBarGeometry[idx] = new BarGeometryData(geom);

                if (segmentConstraints.Count > 0)
                {
                    IDictionary<int, XYZ> localOffsetVecs = new Dictionary<int, XYZ>();
                    HashSet<int> localHandlesThatCouldNotConstrain = new HashSet<int>();
 
                    IList<Curve> origCurves = geom.Curves;
                    // A failure, or any handle that could not reach its edge, sends the bar to the
                    // second pass, unless the offset changed the number of curves, which is fatal.
                    if (!ApplyEdgeConstraints(ref origCurves, curvesData.GetRebarUpdateCurvesData().GetBarModelDiameter(), segmentConstraints, cuttingPlane, false, 
                        ref localOffsetVecs, ref localHandlesThatCouldNotConstrain) || localHandlesThatCouldNotConstrain.Count > 0)
                    {
                        if(origCurves.Count != geom.Curves.Count)
                        {
                            return new Tuple<CoordSystemData, string>(null, Properties.Resources.string_CannotApplyConstraintsToEdge);
                        }
                        else
                        {
                            barIdxToHandlesThatCouldNotConstrain[idx] = localHandlesThatCouldNotConstrain;
                        }
                    }
                    else
                    {
                        // The bars are visited forward and then backward, so the extremes are
                        // tracked by comparing indices rather than visit order.
                        if (firstIdxThatIntersectsEdge == -1 || idx < firstIdxThatIntersectsEdge)
                        {
                            firstIdxThatIntersectsEdge = idx;
                            firstOffsetVecs = localOffsetVecs;
                        }
                        if (lastIdxThatIntersectsEdge == -1 || idx > lastIdxThatIntersectsEdge)
                        {
                            lastIdxThatIntersectsEdge = idx;
                            lastOffsetVecs = localOffsetVecs;
                        }
                    }

                    geom.Curves = origCurves;
                }

                computedBarGeometry[idx] = geom;
                return getCoordSys;
            });

            // -1 means no cutting plane cuts the path, so every bar would lie on a path extension.
            int closestCuttingPlaneThatIntersectsPath = GetClosestCuttingPlaneThatIntersectsPath(cuttingPlanes, startingCurvesCoordSystem, originalDistribPath);
            if (closestCuttingPlaneThatIntersectsPath == -1)
            {
                strErrorMessage = Properties.Resources.string_AllBarsOnPathExtension;
                return null;
            }

            var cs = startingCurvesCoordSystem;
            // The first bar in the forward walk starts from the initial curves. Its frame replaces
            // startingCurvesCoordSystem so the backward walk begins from that same bar.
            for (int currentBarCount = closestCuttingPlaneThatIntersectsPath; currentBarCount < cuttingPlanes.Count; currentBarCount++)
            {
                var res = f(currentBarCount, currentBarCount == closestCuttingPlaneThatIntersectsPath ? -1 : currentBarCount - 1, cs);
                if (res.Item1 == null)
                {
                    strErrorMessage = res.Item2;
                    return null;
                }
                cs = res.Item1;
                if (currentBarCount == closestCuttingPlaneThatIntersectsPath)
                    startingCurvesCoordSystem = res.Item1;
            }

            cs = startingCurvesCoordSystem;
            // Backward walk: each bar idx is derived from bar idx+1, which is always computed
            // before it.
            for (int currentBarCount = closestCuttingPlaneThatIntersectsPath - 1; currentBarCount >= 0; currentBarCount--)
            {
                var res = f(currentBarCount, currentBarCount + 1, cs);

                if (res.Item1 == null)
                {
                    strErrorMessage = res.Item2;
                    return null;
                }
                cs = res.Item1;
            }

            // Set false inside f as soon as any bar's frame lies on the path itself.
            if(allBarsOnPathExtension)
            {
                strErrorMessage = Properties.Resources.string_AllBarsOnPathExtension;
                return null;
            }

            // The second pass needs offset directions from at least one fully constrained bar, so
            // edge constraints with no such bar are an error.
            if(segmentConstraints.Count > 0)
            {
                if(firstIdxThatIntersectsEdge == -1 || lastIdxThatIntersectsEdge == -1)
                {
                    strErrorMessage = Properties.Resources.string_CannotApplyConstraintsToEdge;
                    return null;
                }
            }

            // Bars below the first fully constrained index reuse that bar's offset directions, and
            // all others reuse the last one's. For example, with first = 2 and last = 7, bar 0
            // uses bar 2's directions and bar 9 uses bar 7's. Here the constraints are measured
            // against the edge extension lines.
            foreach (var (barIdx, handlesThatCouldNotConstrain) in barIdxToHandlesThatCouldNotConstrain)
            {
                IList<Curve> origCurves = computedBarGeometry[barIdx].Curves;
                HashSet<int> localHandlesThatCouldNotConstrain = handlesThatCouldNotConstrain;
                IDictionary<int, XYZ> closestOffsetVecs = barIdx < firstIdxThatIntersectsEdge ? firstOffsetVecs : lastOffsetVecs;

                if (!ApplyEdgeConstraints(ref origCurves, curvesData.GetRebarUpdateCurvesData().GetBarModelDiameter(), segmentConstraints, cuttingPlanes[barIdx], true, ref closestOffsetVecs, ref localHandlesThatCouldNotConstrain))
                {
                    strErrorMessage = Properties.Resources.string_CannotApplyConstraintsToEdge;
                    return null;
                }

                computedBarGeometry[barIdx].Curves = origCurves;

            }

            // Ends left without a termination normal get the normal of their bar's own cutting
            // plane.
            for(int i = 0; i < cuttingPlanes.Count; i++)
            {
                if(computedBarGeometry[i].terminationNormalAtStart == null)
                    computedBarGeometry[i].terminationNormalAtStart = cuttingPlanes[i].Normal;
                if (computedBarGeometry[i].terminationNormalAtEnd == null)
                    computedBarGeometry[i].terminationNormalAtEnd = cuttingPlanes[i].Normal;
            }
            return computedBarGeometry;
        }

        /// <summary>
        /// Returns the index of the cutting plane that cuts any path curve and whose origin is
        /// nearest the frame origin, or -1 when none cuts the path. On equal distances the lower
        /// index is kept, because the comparison is strict.
        /// </summary>
        private int GetClosestCuttingPlaneThatIntersectsPath(IList<Plane> cuttingPlanes, CoordSystemData coordSystem, IList<Curve> originalDistribPath)
        {
            int ret = -1;
            double distance = 0;
            for (int i = 0; i < cuttingPlanes.Count; i++)
            {
                bool found = false;
                foreach (Curve curve in originalDistribPath)
                {
                    List<XYZ> intPnts = FreeFormCurveUtils.IntersectWithCurve(cuttingPlanes[i], curve, DoubleUtils.GetTolerance(), true);
                    if (intPnts != null && intPnts.Count > 0)
                    {
                        found = true;
                        break;
                    }
                }
                if (found == false)
                    continue;

                if (ret == -1 || MathComparisonUtils.IsLessThan(cuttingPlanes[i].Origin.DistanceTo(coordSystem.CoordSystem.Origin), distance))
                {
                    distance = cuttingPlanes[i].Origin.DistanceTo(coordSystem.CoordSystem.Origin);
                    ret = i;
                }

            }

            return ret;
        }

        /// <summary>
        /// Moves the template curves so the point where they met the path matches the new path
        /// position, and stores that position. It then rotates the curves about the frame origin
        /// until their plane normal equals the normal chosen by the orientation option. The frame
        /// returned is the one at the plane with that normal, through the matching point on the
        /// path.
        /// </summary>
        private Tuple<CoordSystemData, string> ComputeInitialSystemAndAdjustInitialCurves(RebarCurvesData curvesData, Plane initialCurvesPlane,
            IList<Curve> distribPath, ComposedFace distribPathFaces, Autodesk.Revit.DB.XYZ uniqueOrientForParallelToFace, XYZ fixedVerticalDir,
            ref BarGeometryData initialCurvesData)
        {
            Autodesk.Revit.DB.Structure.RebarUpdateCurvesData updateData = curvesData.GetRebarUpdateCurvesData();

            Tuple<CoordSystemData, string> coordinateSystemData = ComputeCoordSystem(updateData.GetDocument(), distribPath, distribPathFaces, initialCurvesPlane, false, null);
            if (coordinateSystemData == null || coordinateSystemData.Item1 == null)
                return coordinateSystemData;

            Autodesk.Revit.DB.Structure.Rebar rebar = (updateData.GetDocument().GetElement(updateData.GetRebarId()) as Autodesk.Revit.DB.Structure.Rebar);

            XYZ coordinateSystemOrigin = coordinateSystemData.Item1.CoordSystem.Origin;
            XYZ pointToDeterminePositionFromPath = ReinforcementUtilities.ReinfUtilitiesWrapper.GetPointToDeterminePositionFromPath(rebar.GetFreeFormAccessor().GetComputationDataFor3DPathSet());
            XYZ translationVector = XYZ.Zero;
            if (pointToDeterminePositionFromPath != null)
            {
                // The curves are shifted by the frame origin minus the stored point. For example,
                // origin (10,0,0) and stored point (8,0,0) move the curves by (2,0,0).
                translationVector = coordinateSystemOrigin - pointToDeterminePositionFromPath;
                if (!translationVector.IsZeroLength())
                {
                    Transform trf = Transform.CreateTranslation(translationVector);
                    initialCurvesData.transform(trf);

                    coordinateSystemData = ComputeCoordSystem(updateData.GetDocument(), distribPath, distribPathFaces, initialCurvesPlane, false, null);
                    if (null == coordinateSystemData || null == coordinateSystemData.Item1)
                        return coordinateSystemData;
                }
            }
            ReinforcementUtilities.ReinfUtilitiesWrapper.SetPointToDeterminePositionFromPath(curvesData, coordinateSystemOrigin);

            // The curves' plane normal is flipped to agree with the path tangent at the origin.
            if (MathComparisonUtils.IsLessThan(coordinateSystemData.Item1.CoordSystem.BasisX.DotProduct(initialCurvesPlane.Normal), 0d))
                initialCurvesPlane = Plane.CreateByNormalAndOrigin(-initialCurvesPlane.Normal, initialCurvesPlane.Origin);

            XYZ planeNormal = null;
            XYZ rotationPoint = coordinateSystemData.Item1.CoordSystem.Origin;
            Autodesk.Revit.DB.Structure.FreeFormSetOrientationOptions useGlobalCoordSystem = rebar.GetFreeFormAccessor().FreeFormSetOrientationOptions;

            //Need to choose a Normal for the cooridante system. We can combine the faces that the constraints are attached to.
            if (useGlobalCoordSystem == Autodesk.Revit.DB.Structure.FreeFormSetOrientationOptions.ParallelToFace)
            {
                //The face we will be using is already selected.
                planeNormal = uniqueOrientForParallelToFace;
            }
            else if (useGlobalCoordSystem == Autodesk.Revit.DB.Structure.FreeFormSetOrientationOptions.RelativeToCoordinateSystem)
            {
                planeNormal = coordinateSystemData.Item1.CoordSystem.BasisX;
            }
            else
            {
                // For PerpendicularToFace, KeepVertical and other options, the normal comes from
                // RebarAlignedServer with the fixed vertical direction chosen in GenerateCurves.
                planeNormal = RebarAlignedServer.ComputePlaneNormal(initialCurvesPlane.Normal, null, fixedVerticalDir);
            }
            // Making the two normals agree in sign limits AngleTo to at most 90°, so the rotation
            // below never turns the curves over.
            if (MathComparisonUtils.IsLessThan(initialCurvesPlane.Normal.DotProduct(planeNormal), 0d))
                initialCurvesPlane = Plane.CreateByNormalAndOrigin(-initialCurvesPlane.Normal, initialCurvesPlane.Origin);

            if (!ReinforcementUtilities.MathUtils.IsParallelTo(initialCurvesPlane.Normal, planeNormal))
            {
                //make rotation
                XYZ axis = initialCurvesPlane.Normal.CrossProduct(planeNormal).Normalize();
                double rotationAngle = initialCurvesPlane.Normal.AngleTo(planeNormal);
                Transform rotation = Transform.CreateRotationAtPoint(axis, rotationAngle, rotationPoint);
                initialCurvesData.transform(rotation);
            }

            //Now that we have our Rebar orientation
            //  set the Plane to create the coordinate system to align with the constraint normal.
            //If using a 3d path, there is no straight line with which to identify the intersection point. In that case use coordinateSystemData.Item1.CoordSystem.Origin
            XYZ pointOnPath;
            // For RelativeToCoordinateSystem the frame origin is already on the path; otherwise
            // the point where a plane with the new normal meets the path is computed.
            if (useGlobalCoordSystem == Autodesk.Revit.DB.Structure.FreeFormSetOrientationOptions.RelativeToCoordinateSystem)
                pointOnPath = coordinateSystemData.Item1.CoordSystem.Origin;
            else
                pointOnPath = RebarAlignedServer.ComputePathPointForPlane(Plane.CreateByNormalAndOrigin(planeNormal, rotationPoint), distribPath, distribPath);
            return ComputeCoordSystem(updateData.GetDocument(), distribPath, distribPathFaces, Plane.CreateByNormalAndOrigin(planeNormal, pointOnPath), true, null);
        }

        /// <summary>
        /// Measures how far a bar is from a target edge inside the bar's plane, with a sign. In
        /// segment mode it is the distance from the edge's cut point to the unbounded segment. In
        /// end mode (forBarEnd, barEnd 0 or 1, Line only) it is the distance from the cut point to
        /// the plane through that bar end, perpendicular to the bar. The first edge cut exactly
        /// once decides the result; if none is, it returns false.
        /// </summary>
        internal static bool GetSignedDistanceToTargetEdge(Curve barSegment, IList<EdgeAndTransform> edgesAndTrf, Plane barCurvesPlane, out double offsetValue, out Autodesk.Revit.DB.XYZ faceNormAtIntersection,
                bool forBarEnd = false, int barEnd = -1, XYZ lastOffsetVec = null, double inputOffsetValue = 0)
        {
            faceNormAtIntersection = null;
            offsetValue = 0;

            if (forBarEnd && !(barSegment as Line != null))
                return false;
            if (forBarEnd)
            {
                if (barEnd < 0 || barEnd > 1)
                    return false;
            }

            foreach (var edgeTrfNormPnt in edgesAndTrf)
            {
                List<XYZ> intPnts = new List<XYZ>();

                // An unbounded line edge, such as an edge extension, is intersected as a ray.
                // Other edges are intersected as bounded curves.
                if(edgeTrfNormPnt.GetCurve() is Line edge && !edge.IsBound)
                {
                    intPnts.Add(FreeFormCurveUtils.IntersectWithRay(barCurvesPlane, edge, DoubleUtils.GetTolerance()));
                }
                else
                    intPnts = FreeFormCurveUtils.IntersectWithCurve(barCurvesPlane, edgeTrfNormPnt.GetCurve(), DoubleUtils.GetTolerance(), true);

                if (intPnts == null || intPnts.Count != 1 || intPnts[0] == null)
                    continue;

                XYZ dirOnTargetEdge = null;
                if (!forBarEnd)
                {
                    Curve modelCurve = barSegment.Clone();
                    modelCurve.MakeUnbound();

                    IntersectionResult ir = modelCurve.Project(intPnts[0]);
                    if (null == ir)
                        continue;

                    offsetValue = ir.Distance;
                    dirOnTargetEdge = (ir.XYZPoint - intPnts[0]).Normalize();
                }
                else
                {
                    Plane modelStartPlane = Plane.CreateByNormalAndOrigin(((Line)barSegment).Direction, barSegment.GetEndPoint(barEnd));
                    XYZ ret = ReinforcementUtilities.MathUtils.ProjectPoint(modelStartPlane, intPnts[0]);
                    offsetValue = ret.DistanceTo(intPnts[0]);
                    dirOnTargetEdge = (ret - intPnts[0]).Normalize();

                    // When the end already lies on the edge but a nonzero offset is wanted, the
                    // sign is taken from the bar direction. A start with a positive offset, or an
                    // end with a negative one, reverses it.
                    if (dirOnTargetEdge.IsZeroLength() && !MathComparisonUtils.IsAlmostZero(inputOffsetValue))
                    {
                        dirOnTargetEdge = ((Line)barSegment).Direction;
                        if (barEnd == 0 && MathComparisonUtils.IsGreaterThan(inputOffsetValue, 0d))
                            dirOnTargetEdge *= -1;
                        else if (barEnd == 1 && MathComparisonUtils.IsLessThan(inputOffsetValue, 0d))
                            dirOnTargetEdge *= -1;
                    }
                }

                if (!dirOnTargetEdge.IsZeroLength())
                {
                    // A recorded offset vector from an earlier pass fixes both the reported normal
                    // and the sign. The distance is negated when the edge-to-bar direction opposes
                    // that vector.
                    if (lastOffsetVec != null)
                    {
                        faceNormAtIntersection = lastOffsetVec.Normalize();
                        if (MathComparisonUtils.IsLessThan(dirOnTargetEdge.DotProduct(lastOffsetVec), 0d))
                            offsetValue = -offsetValue;
                    }
                    else
                    {
                        // Otherwise, of the two faces meeting at the edge, the one whose normal is
                        // most aligned with the edge-to-bar direction sets the sign. A negative
                        // dot makes the offset negative. -2 marks that no face gave a nonzero dot.
                        double minDotProd = -2;
                        for (int i = 0; i < 2; ++i)
                        {
                            var face = i == 0 ? edgeTrfNormPnt.FreeFormFace0 : edgeTrfNormPnt.FreeFormFace1;
                            XYZ facenorm = face.GetNormalForPoint(intPnts[0]);
                            if (facenorm == null)
                                continue;

                            double dotProd = facenorm.DotProduct(dirOnTargetEdge);
                            if (!MathComparisonUtils.IsAlmostZero(dotProd))
                            {
                                if (MathComparisonUtils.IsAlmostEqual(minDotProd, -2) || MathComparisonUtils.IsGreaterThan(Math.Abs(dotProd), Math.Abs(minDotProd)))
                                {
                                    minDotProd = dotProd;
                                    faceNormAtIntersection = facenorm;
                                }
                            }
                        }
                        if (!MathComparisonUtils.IsAlmostEqual(minDotProd, -2) && MathComparisonUtils.IsLessThan(minDotProd, 0))
                            offsetValue = -offsetValue;
                    }

                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Moves the bar so its constrained segments and ends sit the requested distance from their
        /// edges. Segments are offset together in one plane-normal direction with per-segment
        /// amounts, then the first and last lines are lengthened or shortened. If
        /// applyOnEdgeExtensions is false, it records offset vectors and the handles that failed.
        /// If true, it only reworks the handles listed as failed, against edge extension lines,
        /// using the recorded vectors.
        /// </summary>
        private bool ApplyEdgeConstraints(ref IList<Curve> barGeometry, double barModelDiameter, IList<EdgeConstraintInfo> edgeConstraints, Plane cuttingPlane,
            bool applyOnEdgeExtensions, ref IDictionary<int, XYZ> offsetVecs, ref HashSet<int> handlesThatCouldNotConstrain)
        {
            if (edgeConstraints.Count == 0)
                return true;

            XYZ directionToMove = null;
            Autodesk.Revit.DB.CurveLoop curves = Autodesk.Revit.DB.CurveLoop.Create(barGeometry);

            IList<double> offsetValues = new List<double>();
            for (int j = 0; j < barGeometry.Count; j++)
            {
                double currOffsetValue = 0;
                // Segment j of the bar is matched to handle tag j+6. Unconstrained segments get
                // offset 0, so the offset list always has one value per curve, as
                // CurveLoop.CreateViaOffset requires.
                int handleTag = j + 6;
                EdgeConstraintInfo info = edgeConstraints.FirstOrDefault(ec => (ec.handleTag == handleTag));
                if (info == null)
                {
                    offsetValues.Add(currOffsetValue);
                    continue;
                }

                if (applyOnEdgeExtensions && !handlesThatCouldNotConstrain.Contains(handleTag))
                {
                    offsetValues.Add(0);
                    continue;
                }

                double expectedDistanceAwayFromEdgeToWhichBarShouldBeMoved = info.GetDistance();
                double offsetValue;

                var edges = info.edgeAndTrfs;
                if (applyOnEdgeExtensions)
                {
                    // The constraint info's own edge list is cleared and replaced by a single
                    // extension line.
                    edges.Clear();
                    // Returns whichever edge extension has its origin nearer the unbounded bar
                    // segment. If only one projects, that one is used; if neither projects, null
                    // is returned.
                    static Line getEdgeExtension(Curve barCurve, EdgeConstraintInfo constraintInfo)
                    {
                        Curve mbarStartCurveUnbound = barCurve.Clone();
                        mbarStartCurveUnbound.MakeUnbound();

                        IntersectionResult irStart = mbarStartCurveUnbound.Project(constraintInfo.extensionAtStart.Origin);
                        IntersectionResult irEnd = mbarStartCurveUnbound.Project(constraintInfo.extensionAtEnd.Origin);

                        if (null == irEnd && null == irStart)
                            return null;
                        else if (null == irEnd)
                            return constraintInfo.extensionAtStart;
                        else if (null == irStart)
                            return constraintInfo.extensionAtEnd;

                        if (MathComparisonUtils.IsLessThan(irStart.Distance, irEnd.Distance))
                            return constraintInfo.extensionAtStart;
                        return constraintInfo.extensionAtEnd;
                    }
                    edges.Add(new EdgeAndTransform(getEdgeExtension(barGeometry[j], info)));
                }

                if (!GetSignedDistanceToTargetEdge(barGeometry[j], edges, cuttingPlane, out offsetValue, out XYZ faceNormAtIntersection,
                    false, -1, edgeConstraints.Count > 0 ? (applyOnEdgeExtensions ? offsetVecs[handleTag] : null) : null))
                {
                    // In the first pass a segment that misses its edge is left in place and its
                    // handle recorded; in the second pass it ends the method with false.
                    if (!applyOnEdgeExtensions)
                    {
                        offsetValues.Add(0);
                        handlesThatCouldNotConstrain.Add(handleTag);
                        continue;
                    }
                    return false;
                }

                // Cover to a host edge is measured to the bar surface, so half the model diameter
                // is added. For example, distance 0.1 with diameter 0.05 becomes 0.125.
                if (info.constraint.IsToHostEdgeCover())
                    offsetValue += barModelDiameter / 2;

                if (!applyOnEdgeExtensions)
                    offsetVecs[handleTag] = faceNormAtIntersection;

                // The offset is the wanted distance minus the measured one. For example, wanted
                // 0.2 and measured 0.125 give 0.075.
                currOffsetValue = expectedDistanceAwayFromEdgeToWhichBarShouldBeMoved - offsetValue;
                
                // The offset direction is chosen once, from the first constrained segment, and
                // shared by all segments. It starts as the cutting plane normal. It is flipped
                // when the sideways step, the wanted distance times (segment tangent × normal),
                // points against the face normal for a positive distance, or along it for a
                // negative one.
                if (directionToMove == null)
                {
                    directionToMove = cuttingPlane.Normal;
                    if (!MathComparisonUtils.IsAlmostZero(currOffsetValue) && faceNormAtIntersection != null)
                    {
                        if (MathComparisonUtils.IsAlmostZero(expectedDistanceAwayFromEdgeToWhichBarShouldBeMoved))
                            expectedDistanceAwayFromEdgeToWhichBarShouldBeMoved = currOffsetValue;
                        XYZ pathDir = CurveUtils.getCurveTangent(barGeometry[j], 0.5);
                        XYZ vecOfChange = expectedDistanceAwayFromEdgeToWhichBarShouldBeMoved * pathDir.CrossProduct(directionToMove).Normalize();
                        if (MathComparisonUtils.IsGreaterThan(expectedDistanceAwayFromEdgeToWhichBarShouldBeMoved, 0) && MathComparisonUtils.IsLessThan(faceNormAtIntersection.DotProduct(vecOfChange), 0))
                            directionToMove = -directionToMove;
                        if (MathComparisonUtils.IsLessThan(expectedDistanceAwayFromEdgeToWhichBarShouldBeMoved, 0) && MathComparisonUtils.IsGreaterThan(faceNormAtIntersection.DotProduct(vecOfChange), 0))
                            directionToMove = -directionToMove;
                    }
                }
                offsetValues.Add(currOffsetValue);

            }

            if (directionToMove != null)
            {
                // The whole loop is offset at once; if the resulting number of curves differs from
                // the original, the constraint cannot be applied.
                barGeometry = Autodesk.Revit.DB.CurveLoop.CreateViaOffset(curves, offsetValues, directionToMove).ToList();
                if (barGeometry.Count != curves.Count())
                    return false;
            }
              
            // Bar-end handles 0 and 1 act on the first and last curves, which must be lines. The
            // chosen end slides along the line by the missing distance, toward the side of the
            // face normal.
            for (int handleTag = 0; handleTag <= 1; handleTag++)
            {
                EdgeConstraintInfo info = edgeConstraints.FirstOrDefault(ec => (ec.handleTag == handleTag));
                if (info == null)
                    continue;

                if (applyOnEdgeExtensions && !handlesThatCouldNotConstrain.Contains(handleTag))
                    continue;

                Line bar = barGeometry[handleTag == 0 ? 0 : barGeometry.Count - 1] as Line;
                if (bar == null)
                    return false;

                int inOut = handleTag == 0 ? -1 : 1;
                XYZ directionToMoveBarEnd = bar.Direction * inOut;

                double expectedDistanceAwayFromEdgeToWhichBarShouldBeMoved = info.GetDistance();

                var edges = info.edgeAndTrfs;
                if (applyOnEdgeExtensions)
                {
                    edges.Clear();
                    // Same choice of extension as for segments, made for the end line.
                    static Line getEdgeExtension(Curve barCurve, EdgeConstraintInfo constraintInfo)
                    {
                        Curve mbarStartCurveUnbound = barCurve.Clone();
                        mbarStartCurveUnbound.MakeUnbound();

                        IntersectionResult irStart = mbarStartCurveUnbound.Project(constraintInfo.extensionAtStart.Origin);
                        IntersectionResult irEnd = mbarStartCurveUnbound.Project(constraintInfo.extensionAtEnd.Origin);

                        if (null == irEnd && null == irStart)
                            return null;
                        else if (null == irEnd)
                            return constraintInfo.extensionAtStart;
                        else if (null == irStart)
                            return constraintInfo.extensionAtEnd;

                        if (MathComparisonUtils.IsLessThan(irStart.Distance, irEnd.Distance))
                            return constraintInfo.extensionAtStart;
                        return constraintInfo.extensionAtEnd;
                    }
                    edges.Add(new EdgeAndTransform(getEdgeExtension(bar, info)));
                }

                if (!GetSignedDistanceToTargetEdge(bar, edges, cuttingPlane, out double offsetValue, out XYZ faceNormAtIntersection,
                true, handleTag, edgeConstraints.Count > 0 ? (applyOnEdgeExtensions ? offsetVecs[handleTag] : null) : null, expectedDistanceAwayFromEdgeToWhichBarShouldBeMoved))
                {
                    // In the first pass an end that cannot reach its edge is recorded for the
                    // second pass; in the second pass it is fatal.
                    if (!applyOnEdgeExtensions)
                        handlesThatCouldNotConstrain.Add(handleTag);
                    else
                        return false;
                    continue;
                }
                if (!applyOnEdgeExtensions)
                    offsetVecs[handleTag] = faceNormAtIntersection;

                double distanceToMoveAlongLine = expectedDistanceAwayFromEdgeToWhichBarShouldBeMoved - offsetValue;
                if (!MathComparisonUtils.IsAlmostZero(distanceToMoveAlongLine))
                {
                    if (faceNormAtIntersection == null)
                        return false;
                    if (MathComparisonUtils.IsLessThan(directionToMoveBarEnd.DotProduct(faceNormAtIntersection), 0d))
                        directionToMoveBarEnd = -directionToMoveBarEnd;

                    XYZ origin0;
                    XYZ origin1;
                    // Only the constrained end moves. For example, an end handle on
                    // (0,0,0)–(10,0,0) needing 0.5 along (1,0,0) becomes (0,0,0)–(10.5,0,0).
                    if (handleTag == 1)  // end
                    {
                        origin0 = bar.GetEndPoint(0);
                        origin1 = bar.GetEndPoint(1) + distanceToMoveAlongLine * directionToMoveBarEnd;
                    }
                    else  // start
                    {
                        origin0 = bar.GetEndPoint(0) + distanceToMoveAlongLine * directionToMoveBarEnd;
                        origin1 = bar.GetEndPoint(1);
                    }

                    Line ret = Line.CreateBound(origin0, origin1);
                    // The moved line must keep its direction, so an end cannot be pushed past the
                    // other end. It must also stay longer than the short-curve tolerance set in
                    // GenerateCurves.
                    if (!bar.Direction.IsAlmostEqualTo(ret.Direction))
                        return false;

                    if (!MathComparisonUtils.IsGreaterThan(ret.ApproximateLength, DoubleUtils.ShortCurveLenghtTollerance))
                        return false;
                     barGeometry[handleTag == 0 ? 0 : barGeometry.Count - 1] = ret;
                }
            }

            return true;
        }


    };
}
