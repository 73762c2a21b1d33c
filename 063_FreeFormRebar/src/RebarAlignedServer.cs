/*
 * Computes the geometry of aligned free-form rebar for Revit's rebar update service.
 * GenerateCurves turns the rebar's custom constraints into host, distribution-path, start, end and
 * orientation faces. It intersects the two path face sets into a distribution path, trims it,
 * places one cutting plane per bar by the layout rule, and intersects each plane with the host
 * faces to get each bar's ordered, offset curve loop and hook normal. TrimExtendCurves trims or
 * extends the resulting bar ends against the start and end handle constraints. The OldBar field
 * carries bar curves between these two entry points, and the remaining public methods declare,
 * name and place the eight handles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.ExternalService;
using System.Windows.Forms;
using ReinforcementUtilities;
using FreeFormRebar.Properties;

namespace FreeFormRebar
{
    /// <summary>
    /// This class updates a rebar's host-based geometry.
    /// </summary>
    class RebarAlignedServer : IRebarUpdateServer
    {
        /// <summary>
        /// Bar curves kept on the server instance between calls. GenerateCurves passes it by
        /// reference to BarGeomUtil.KeepDirectionForFirstBar, and TrimExtendCurves reads it to
        /// decide whether the bar already existed and, through its first entry, how mirrored
        /// segments should be flipped.
        /// </summary>
        private IList<IList<Curve>> OldBar;

        #region public members

        /// <summary>
        /// Builds every bar of the set in a fixed order: constraints to faces, faces to
        /// distribution path, path trimmed to start and end faces, path to cutting planes, and each
        /// plane intersected with the host faces. Each intersection is then stitched or chosen,
        /// ordered, approximated and offset. Any failure posts a message (when one is known) and
        /// returns false; any exception escapes only to the catch at the end, which returns false
        /// without a message.
        /// </summary>
        public bool GenerateCurves(RebarCurvesData data)
        {
            try
            {
                int maxStirrupSegments = 0;
                string errorMessage = "";
                // The short-curve tolerance is set from the document's application before any
                // curve is built or compared, because DoubleUtils uses it during the steps that
                // follow. TrimExtendCurves sets it again since it can run on its own.
                DoubleUtils.SetShortCurveLenghtTollerance(data.GetRebarUpdateCurvesData().GetDocument().Application.ShortCurveTolerance);
                RebarUpdateCurvesData updateData = data.GetRebarUpdateCurvesData();
                Document doc = updateData.GetDocument();

                // When only workshop instructions changed, the existing geometry stays valid, so
                // the method reports success without recomputing anything.
                if (ConstraintsUtils.areOnlyWorkshopInstructionsChanged(updateData))
                {
                    return true;
                }


                ComposedFace distribPathFace1 = null;  // Distribution Path Face 1
                ComposedFace distribPathFace2 = null;  // Distribution Path Face 2
                ComposedFace hostFaces = null;
                ComposedFace startFaces = null;
                ComposedFace endFaces = null;
                FreeFormFace orientationFace = null;
                XYZ fixedVerticalDirection = null;
                bool needClosedLoop;

                // ProcessConstraints fills all seven face/direction outputs and decides whether
                // the bar must be a closed loop, which is the case when the first distribution
                // path constraint is a cover constraint.
                if (!ProcessConstraints(updateData, out distribPathFace1, out distribPathFace2, out hostFaces, out startFaces, out endFaces, out orientationFace, out needClosedLoop, out fixedVerticalDirection, out errorMessage))
                {
                    return postMessageAndReturnFalse(data, errorMessage);
                }

                // A null path means the two distribution face sets did not meet in exactly one
                // continuous chain; errorMessage may be empty when a face had no reference.
                IList<Curve> distribPath = getDistributionPath(distribPathFace1, distribPathFace2, doc, out errorMessage);
                if (distribPath == null)
                {
                    return postMessageAndReturnFalse(data, errorMessage);
                }
                // A copy is taken before trimming because AdjustDistributionPath can clear the
                // list it is given; the untouched copy is later used by StitchCurvesAsStirrup to
                // count path intersections with each plane.
                List<Curve> untrimmedPath = new List<Curve>(distribPath);

                bool wasAdjustedInReversedOrder;
                // Trims or extends the path to the start and end faces. wasAdjustedInReversedOrder
                // tells whether the path direction was reversed to make this work.
                if (!AdjustDistributionPath(data, startFaces, endFaces, ref distribPath, out wasAdjustedInReversedOrder))
                {
                    return postMessageAndReturnFalse(data, "");
                }


                // The trimmed path is stored as the rebar's distribution path before the planes
                // are computed, so the handles are positioned from this path.
                data.SetDistributionPath(distribPath);

                Rebar theRebar = (updateData.GetDocument().GetElement(updateData.GetRebarId()) as Rebar);
                FreeFormSetOrientationOptions orientationOption = theRebar.GetFreeFormAccessor().FreeFormSetOrientationOptions;
                IList<Curve> straightDistribPath = new List<Curve>();

                // With the UseRebarPlane option, bars are spaced along a straight segment instead
                // of the curved path, and every plane takes the orientation face normal. The
                // short-circuit means CreateStraightPath only runs for that option, where
                // ProcessConstraints has already guaranteed an orientation face.
                if (orientationOption == FreeFormSetOrientationOptions.UseRebarPlane
                    && !CreateStraightPath(orientationFace.getPlanarFaceNormal(), distribPath, ref straightDistribPath, out errorMessage))
                {
                    return postMessageAndReturnFalse(data, errorMessage);
                }

                // orientationNormal stays null for every option except UseRebarPlane; in that case
                // ComputePlaneNormal derives each plane normal from the path tangent or from
                // fixedVerticalDirection.
                XYZ orientationNormal = orientationOption == FreeFormSetOrientationOptions.UseRebarPlane ? orientationFace.getPlanarFaceNormal() : null;

                // The straight path replaces the curved one for spacing only when it was built. An
                // empty result covers both the null return and the layout rules that return an
                // empty list together with a message.
                List<Plane> cuttingPlanes = getBestCuttingPlanes(hostFaces, straightDistribPath.Count == 0 ? distribPath : straightDistribPath, updateData, orientationNormal, fixedVerticalDirection, out errorMessage);
                if (cuttingPlanes == null || cuttingPlanes.Count <= 0)
                {
                    return postMessageAndReturnFalse(data, errorMessage);
                }

                BarData prevBar = new BarData();
                BarData prevStirrup = new BarData();
                // This must run before the loop, since it reads the data and OldBar while both
                // still describe the previous state of the bar.
                BarGeomUtil.KeepDirectionForFirstBar(data, ref OldBar);
                IList<BarData> allBarData = new List<BarData>();

                // prevBar and prevStirrup carry the last processed bar and the last closed bar
                // into the next iteration, so each bar is ordered relative to the one before it.
                for (int i = 0; i < cuttingPlanes.Count; i++)
                {
                    Plane cuttingPlane = cuttingPlanes[i];
                    if (cuttingPlane == null)
                    {
                        continue;
                    }

                    BarData barData = new BarData();
                    barData.planeOrigin = cuttingPlane.Origin;
                    barData.planeNormal = cuttingPlane.Normal;
                    // The plane axes are normalized so that later code can treat them as unit
                    // directions.
                    barData.planeXaxis = cuttingPlane.XVec.Normalize();
                    barData.planeYaxis = cuttingPlane.YVec.Normalize();
                    barData.barSegments = null;
                    barData.orderedLoop = null;

                    List<IntersectionInfo> allIntersectionSegments = new List<IntersectionInfo>();

                    // Every host face is cut by the plane; faces that yield no cutting face are
                    // skipped. The curves from all faces are pooled before being chained, because
                    // a bar may run across several faces.
                    foreach (FreeFormFace freeFormFace in hostFaces.Faces)
                    {
                        if (freeFormFace == null)
                        {
                            continue;
                        }
                        FreeFormFace cuttingFace = freeFormFace.getCuttingFace(cuttingPlane);
                        if (cuttingFace == null)
                        {
                            continue;
                        }

                        List<IntersectionInfo> intersections = freeFormFace.IntersectRevitFaceWithCreatedFace(doc, cuttingFace, cuttingPlane.Origin, true);
                        if (intersections != null)
                        {
                            allIntersectionSegments.AddRange(intersections);
                        }
                    }
                    // Chains the pooled segments into continuous curves. A null result means no
                    // usable curve lies in this bar's plane, and the whole update fails rather
                    // than skipping the bar.
                    List<List<IntersectionInfo>> barGeometries = CurveCalculations.SplitIntoContinousCurveLoops(allIntersectionSegments);
                    if (barGeometries == null)
                    {
                        return postMessageAndReturnFalse(data, Resources.string_no_intersection_with_bar_plane);
                    }

                    // Cover constraints on the first distribution path need a closed stirrup,
                    // stitched from one or more loops. Otherwise, ComputeBarGeometry takes one
                    // open chain, the one nearest the path when there are several.
                    if (needClosedLoop)
                    {
                        if (!StitchCurvesAsStirrup(data, ref barData, barGeometries, distribPath, straightDistribPath, cuttingPlane, untrimmedPath))
                        {
                            return postMessageAndReturnFalse(data, "");
                        }
                    }
                    else
                    {
                        ComputeBarGeometry(ref barData, barGeometries, distribPath, straightDistribPath, cuttingPlane);
                    }

                    // The curved path is passed only when a straight path exists. In that case
                    // plane origins lie on the straight segment, and the stirrup start must be
                    // found where the plane meets the real path.
                    IList<IntersectionInfo> orderedSegments = GetOrderedSegments(ref barData, prevBar, prevStirrup, ref allBarData, straightDistribPath.Count == 0 ? null : distribPath);

                    // Open bars are approximated here, segment by segment. Stirrups have already
                    // gone through BarGeomUtil.GetAproximatedCurves inside StitchCurvesAsStirrup.
                    if (!needClosedLoop)
                    {
                        ApproximateSegments(data, ref orderedSegments);
                    }

                    // The hook normal is always the plane normal or its negation, chosen from the
                    // side the host surface faces at the bar start.
                    barData.hookNormal = GetHookNormal(orderedSegments, barData.planeNormal);
                    // The offset runs opposite to the hook normal, using each segment's face
                    // offset. A null result means CurveLoop.CreateViaOffset failed inside
                    // GetOffsetCurves.
                    barData.orderedLoop = GetOffsetCurves(orderedSegments, -barData.hookNormal);
                    if (barData.orderedLoop == null)
                    {
                        return postMessageAndReturnFalse(data, Resources.string_CantOffsetCurveLoop);
                    }
                    // Offsetting can leave small gaps between consecutive curves; these are closed
                    // by stretching adjacent lines where possible.
                    barData.orderedLoop = correctUnconnectedCurves(barData.orderedLoop);
                    prevBar = barData;

                    // A bar whose first start meets its last end is treated as a stirrup. The
                    // largest stirrup segment count is kept so ProcessSpaceKeyCounter can wrap the
                    // cycle counter.
                    if (barData.barSegments[0].CurveTrf.GetEndPoint(0).IsAlmostEqualTo(barData.barSegments[barData.barSegments.Count - 1].CurveTrf.GetEndPoint(1)))
                    {
                        prevStirrup = barData;
                        if (maxStirrupSegments < barData.barSegments.Count)
                        {
                            maxStirrupSegments = barData.barSegments.Count;
                        }
                    }

                    allBarData.Add(barData);
                }

                // When the cycle counter changed but no bar is closed, there is nothing to rotate.
                // The counter is reset to 0 and the method returns true before any bar geometry is
                // added.
                if (data.GetRebarUpdateCurvesData().CycleCounterChanged && maxStirrupSegments == 0)
                {
                    data.GetRebarUpdateCurvesData().SetCycleCounter(0);
                    return true;
                }

                // Rotates the start segment of every stirrup by the stored cycle counter before
                // the loops are submitted.
                ProcessSpaceKeyCounter(data, allBarData, maxStirrupSegments);

                // Submits the loops in the order of allBarData, so bar index i in the update data
                // corresponds to the i-th non-null cutting plane.
                return ApplyBarGeometriesAndHookNormals(data, allBarData);
            }
            catch
            {
                return postMessageAndReturnFalse(data, "");
            }
        }

        /// <summary>
        /// Adjusts bar ends after the bars exist. Circular stirrups are extended along their
        /// circle; all other bars are trimmed or extended against the end constraints through
        /// RebarConstraintFinder. Afterwards both termination normals of each bar are set to its
        /// end-0 normal, negated when the segments were flipped for a mirror. Only
        /// InvalidTrimExtendFaceException leaves an error message; every other exception returns
        /// false silently.
        /// </summary>
        public bool TrimExtendCurves(RebarTrimExtendData data)
        {
            try
            {
                if (!DebugModes.isTrimExtendEnabled())
                {
                    return true;
                }

                if (ConstraintsUtils.areOnlyWorkshopInstructionsChanged(data.GetRebarUpdateCurvesData()))
                {
                    return true;
                }

                RebarCurveContainer curveContainer = new RebarCurveContainer(data);

                // A cycle counter change only needs trim and extend work when at least one bar is
                // closed. The scan stops at the first bar whose start and end points coincide.
                if (data.GetRebarUpdateCurvesData().CycleCounterChanged)
                {
                    bool isStirrup = false;
                    foreach (TrimExtendBarInfo barInfo in curveContainer.BarCurves)
                    {
                        XYZ startPoint = barInfo.Bar.ElementAt(0).Evaluate(0, true);
                        XYZ endPoint = barInfo.Bar.ElementAt(barInfo.Bar.Count - 1).Evaluate(1, true);

                        if (startPoint.IsAlmostEqualTo(endPoint))
                        {
                            isStirrup = true;
                            break;
                        }
                    }
                    if (!isStirrup)
                    {
                        return true;
                    }
                }
                DoubleUtils.SetShortCurveLenghtTollerance(data.GetRebarUpdateCurvesData().GetDocument().Application.ShortCurveTolerance);
                bool bHasToFlipSegments = false;
                // OldBar only counts as an already created bar when its curves could also be
                // extended to a circle; this flag decides whether new start and end constraints
                // are created for the circular case.
                bool wasBarAlreadyCreated = OldBar != null && RebarConstraintFinder.CurvesCanBeExtendedToACircle(OldBar);
                if (RebarConstraintFinder.CurvesCanBeExtendedToACircle(data))
                {
                    double radius = RebarConstraintFinder.CreateStartEndConstraintsForCircularStirrups(data, !wasBarAlreadyCreated);
                    RebarConstraintFinder.ExtendCurvesAlongCircle(data, radius);
                }
                else
                {
                    // The constraint finder resolves only target index 0.
                    List<int> resolveTargetIdx = new List<int>()
                    {
                        0
                    };

                    // A cycle counter change also counts as an existing bar, so the constraint
                    // finder treats the bar as already created.
                    wasBarAlreadyCreated = (wasBarAlreadyCreated) || data.GetRebarUpdateCurvesData().CycleCounterChanged;

                    RebarConstraintFinder rconstraintFinder = new RebarConstraintFinder(data, curveContainer, resolveTargetIdx, null, wasBarAlreadyCreated);

                    // Only the first stored bar's curves are used to decide whether the segments
                    // must be flipped for a mirrored bar; the value is null when nothing was
                    // stored.
                    IList<Curve> oldBar = OldBar == null ? null : OldBar[0];

                    bHasToFlipSegments = curveContainer.FlipCurveDirectionForMirror(rconstraintFinder, oldBar);

                    TrimExtendUtils.ExecuteTrimExtend(curveContainer, rconstraintFinder);
                }
                RebarUpdateCurvesData updateData = data.GetRebarUpdateCurvesData();

                // Both ends of every bar receive the same normal, taken from end 0. For example,
                // with bHasToFlipSegments true, a normal of (0,1,0) becomes (0,-1,0) on both ends.
                for (int i = 0; i < updateData.GetNumberOfBars(); i++)
                {
                    XYZ normal = updateData.GetTerminationPlaneNormalForBarIdx(0, i) * (bHasToFlipSegments ? -1 : 1);
                    updateData.SetTerminationPlaneNormalForBarIdx(0, i, normal);
                    updateData.SetTerminationPlaneNormalForBarIdx(1, i, normal);
                }
                return true;
            }
            catch (InvalidTrimExtendFaceException)
            {
                data.GetRebarUpdateCurvesData().ErrorMessage = Resources.string_trim_extend_invalid_faces;
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Registers six custom handles and then the start and end handle tags 6 and 7.
        /// GetHandlesPosition and ProcessConstraints depend on these tags, so the values must stay
        /// in step with them.
        /// </summary>
        public bool GetCustomHandles(RebarHandlesData data)
        {
            // add custom handles in order
            data.AddCustomHandle((int)AlignedDistributionRebarHandles.HostSurface);
            data.AddCustomHandle((int)AlignedDistributionRebarHandles.DistribPath1);
            data.AddCustomHandle((int)AlignedDistributionRebarHandles.DistribPath2);
            data.AddCustomHandle((int)AlignedDistributionRebarHandles.StartDistribPath);
            data.AddCustomHandle((int)AlignedDistributionRebarHandles.EndDistribPath);
            data.AddCustomHandle((int)AlignedDistributionRebarHandles.OrientationFace);

            // start and end handle tags for general rebar
            data.SetStartHandle(StartHandle);
            data.SetEndHandle(EndHandle);

            return true;
        }

        public string GetDescription()
        {
            return "External server that calculates Aligned reinforcement";
        }

        /// <summary>
        /// Maps each custom handle tag to its localized name; an unknown tag returns false without
        /// setting a name.
        /// </summary>
        public bool GetCustomHandleName(RebarHandleNameData handleNameData)
        {
            switch (handleNameData.GetCustomHandleTag())
            {
                case (int)AlignedDistributionRebarHandles.HostSurface:
                    {
                        handleNameData.SetCustomHandleName(Resources.string_host_surface);
                        break;
                    }
                case (int)AlignedDistributionRebarHandles.DistribPath1:
                    {
                        handleNameData.SetCustomHandleName(Resources.string_distribution_path1);
                        break;
                    }
                case (int)AlignedDistributionRebarHandles.DistribPath2:
                    {
                        handleNameData.SetCustomHandleName(Resources.string_distribution_path2);
                        break;
                    }
                case (int)AlignedDistributionRebarHandles.StartDistribPath:
                    {
                        handleNameData.SetCustomHandleName(Resources.string_start_distribution_path);
                        break;
                    }
                case (int)AlignedDistributionRebarHandles.EndDistribPath:
                    {
                        handleNameData.SetCustomHandleName(Resources.string_end_distribution_path);
                        break;
                    }
                case (int)AlignedDistributionRebarHandles.OrientationFace:
                    {
                        handleNameData.SetCustomHandleName(Resources.string_set_alignment);
                        break;
                    }
                default:
                    {
                        return false;
                    }
            }

            return true;
        }
        /// <summary>
        /// Tags of the start and end handles. ProcessConstraints skips constraints on these tags
        /// because TrimExtendCurves handles them instead.
        /// </summary>
        public const int StartHandle = 6;
        public const int EndHandle = 7;
        /// <summary>
        /// Places the handles by index: the host surface handle goes at the middle bar's
        /// bounding-box centre, and the path handles go at normalized positions along the
        /// distribution path. DistribPath1 is placed at 0.45 and DistribPath2 at 0.55, so they do
        /// not overlap, with the orientation handle between them at 0.5. The start and end handles
        /// go on the first bar's ends.
        /// </summary>
        public bool GetHandlesPosition(RebarHandlePositionData data)
        {
            try
            {
                // The division is integer division before the floor. For example, 5 bars give
                // index 2, and 4 bars also give index 2.
                int middleIndex = (int)Math.Floor((double)(data.GetNumberOfBars() / 2));
                XYZ middle = getMiddleOfBoundingBox(data.GetBarGeometry(middleIndex));
                data.SetPosition(0, middle);  // HostSurface
                IList<Curve> distribPath = data.GetDistributionPath();
                // Without a stored distribution path, only the host surface handle is placed, and
                // the method still reports success.
                if (distribPath == null)
                {
                    return true;
                }

                XYZ X = FreeFormCurveUtils.Evaluate(distribPath, 0.45);
                XYZ Z = FreeFormCurveUtils.Evaluate(distribPath, 0.55);
                XYZ Y = FreeFormCurveUtils.Evaluate(distribPath, 0.5);
                XYZ Start = FreeFormCurveUtils.Evaluate(distribPath, 0);
                XYZ End = FreeFormCurveUtils.Evaluate(distribPath, 1);
                data.SetPosition(1, X);  // DistribPath1
                data.SetPosition(2, Z);  // DistribPath2
                data.SetPosition(5, Y);  // Orientation
                data.SetPosition(3, Start);  // DistribPathStart
                data.SetPosition(4, End);  // DistribPathEnd

                IList<Curve> bar = data.GetBarGeometry(0);
                XYZ barStart = bar[0].Evaluate(0, true);
                XYZ barEnd = bar[bar.Count - 1].Evaluate(1, true);
                data.SetPosition(6, barStart);  // StartHandle
                data.SetPosition(7, barEnd);  // EndHandle
            }
            catch
            {
                return false;
            }

            return true;
        }

        public string GetName()
        {
            return "Aligned Distribution Server";
        }

        public Guid GetServerId()
        {
            return new Guid("78CE2A95-71E7-4FE2-96EE-A38554320EA6");
        }

        public ExternalServiceId GetServiceId()
        {
            return ExternalServices.BuiltInExternalServices.RebarUpdateService;
        }

        public string GetVendorId()
        {
            return "ADSK";
        }
        #endregion
        #region private members

        /// <summary>
        /// An empty message leaves any earlier ErrorMessage in place, so a caller can fail without
        /// overwriting a message set by a deeper step.
        /// </summary>
        public bool postMessageAndReturnFalse(RebarCurvesData data, string strErrorMessage)
        {
            if (strErrorMessage != "")
            {
                data.GetRebarUpdateCurvesData().ErrorMessage = strErrorMessage;
            }
            return false;
        }

        /// <summary>
        /// Sorts every target of every custom constraint (except the start and end handle tags)
        /// into face groups by handle tag. It then checks that host faces and both distribution
        /// path face sets exist, and that the orientation option has the face it needs. An unknown
        /// tag, or an offset that cannot be read, returns false with no message.
        /// </summary>
        public bool ProcessConstraints(RebarUpdateCurvesData updateData, out ComposedFace distribPathFace1, out ComposedFace distribPathFace2, out ComposedFace hostFaces,
            out ComposedFace startFaces, out ComposedFace endFaces, out FreeFormFace orientationFace, out bool bNeedToCloseLoop, out XYZ fixedVerticalDirection, out string strErrorMessage)
        {
            bNeedToCloseLoop = false;
            strErrorMessage = "";
            distribPathFace1 = new ComposedFace();
            distribPathFace2 = new ComposedFace();
            hostFaces = new ComposedFace();
            startFaces = new ComposedFace();
            endFaces = new ComposedFace();
            orientationFace = null;
            fixedVerticalDirection = null;

            IList<RebarConstraint> rConstraints = updateData.GetCustomConstraints();

            foreach (RebarConstraint rConstraint in rConstraints)
            {
                if (rConstraint.GetCustomHandleTag() == StartHandle || rConstraint.GetCustomHandleTag() == EndHandle)
                {
                    continue;
                }

                int numberOfTargets = rConstraint.NumberOfTargets;
                for (int targetIdx = 0; targetIdx < numberOfTargets; targetIdx++)
                {
                    // Each target of a constraint becomes its own FreeFormFace, so a constraint
                    // with three targets adds three faces to the same group.
                    FreeFormFace freeFormFace = new FreeFormFace(rConstraint, targetIdx, -1);

                    switch ((AlignedDistributionRebarHandles)rConstraint.GetCustomHandleTag())
                    {
                        case AlignedDistributionRebarHandles.HostSurface:
                            {
                                // Host targets without face geometry are dropped. Each kept face
                                // carries its own offset, which GetOffsetCurves later applies per
                                // segment.
                                if (freeFormFace.Face != null)
                                {

                                    double offset;
                                    if (!ConstraintsUtils.getOffsetFromConstraintAtTarget(updateData, rConstraint, targetIdx, out offset))
                                    {
                                        return false;
                                    }
                                    freeFormFace.Offset = offset;
                                    hostFaces.Faces.Add(freeFormFace);

                                }
                                break;
                            }
                        case AlignedDistributionRebarHandles.StartDistribPath:
                            {
                                // Start and end faces are kept even without face geometry. The
                                // group offset becomes the target offset with the largest
                                // magnitude, sign kept; for example, offsets 0.1 and -0.3 leave
                                // -0.3.
                                startFaces.Faces.Add(freeFormFace);
                                double offset;
                                if (!ConstraintsUtils.getOffsetFromConstraintAtTarget(updateData, rConstraint, targetIdx, out offset))
                                {
                                    return false;
                                }
                                if (Math.Abs(offset) > Math.Abs(startFaces.Offset))
                                {
                                    startFaces.Offset = offset;
                                }

                                break;
                            }
                        case AlignedDistributionRebarHandles.EndDistribPath:
                            {
                                endFaces.Faces.Add(freeFormFace);
                                double offset;
                                if (!ConstraintsUtils.getOffsetFromConstraintAtTarget(updateData, rConstraint, targetIdx, out offset))
                                {
                                    return false;
                                }
                                if (Math.Abs(offset) > Math.Abs(endFaces.Offset))
                                {
                                    endFaces.Offset = offset;
                                }
                                break;
                            }

                        case AlignedDistributionRebarHandles.DistribPath1:
                            {
                                // The cover flag of each DistribPath1 constraint overwrites the
                                // previous one, so the last such constraint decides whether bars
                                // are built as closed stirrups.
                                bNeedToCloseLoop = rConstraint.IsToCover();
                                if (freeFormFace.Face != null)
                                {
                                    distribPathFace1.Faces.Add(freeFormFace);
                                }

                                break;
                            }
                        case AlignedDistributionRebarHandles.DistribPath2:
                            {
                                if (freeFormFace.Face != null)
                                {
                                    distribPathFace2.Faces.Add(freeFormFace);
                                }
                                break;
                            }
                        case AlignedDistributionRebarHandles.OrientationFace:
                            {
                                // The orientation face must be a single planar target; more than
                                // one target fails even if all of them are planar.
                                if (numberOfTargets != 1)
                                {
                                    strErrorMessage = Resources.string_MultipleOrientationFacesOrNotPlanar;
                                    return false;
                                }
                                if (!freeFormFace.isPlanarFace())
                                {
                                    strErrorMessage = Resources.string_orientation_face_not_planar;
                                    return false;
                                }
                                orientationFace = freeFormFace;
                                break;
                            }
                        default:
                            {
                                return false;
                            }
                    }
                }
            }
            if (hostFaces.Faces == null || hostFaces.Faces.Count == 0)
            {
                strErrorMessage = Resources.string_no_host_faces_selected;
                return false;
            }
            if (distribPathFace1.Faces == null || distribPathFace1.Faces.Count == 0 ||
                distribPathFace2.Faces == null || distribPathFace2.Faces.Count == 0)
            {
                strErrorMessage = Resources.string_NoFacesForDistribPath;
                return false;
            }

            Rebar rebar = (updateData.GetDocument().GetElement(updateData.GetRebarId()) as Rebar);
            FreeFormSetOrientationOptions orientationOption = rebar.GetFreeFormAccessor().FreeFormSetOrientationOptions;
            // Both the rebar-plane option and the vertical option read the orientation face later,
            // so its absence is reported here before any geometry work.
            if (orientationOption == FreeFormSetOrientationOptions.UseRebarPlane ||
               orientationOption == FreeFormSetOrientationOptions.UseVertical)
            {
                if (orientationFace == null)
                {
                    strErrorMessage = Resources.string_no_orientation_face;
                    return false;
                }
            }

            // Horizontal bars use the global Z axis as the fixed vertical direction. UseVertical
            // uses the orientation face normal. Other options leave it null.
            if (orientationOption == FreeFormSetOrientationOptions.Horizontal)
            {
                fixedVerticalDirection = XYZ.BasisZ;
            }
            else if (orientationOption == FreeFormSetOrientationOptions.UseVertical)
            {
                PlanarFace planarFace = orientationFace.Face as PlanarFace;
                fixedVerticalDirection = planarFace.FaceNormal;
            }

            return true;
        }

        /// <summary>
        /// Fits the distribution path to the start and end faces. A closed path is only shortened
        /// by negative offsets. An open path is first approximated, then trimmed or extended in
        /// both directions; the direction whose result matches the expected length is kept. When
        /// neither matches, one of the two results is still taken and true is returned. Any
        /// exception returns false.
        /// </summary>
        public static bool AdjustDistributionPath(RebarCurvesData data, ComposedFace startFaces, ComposedFace endFaces, ref IList<Curve> distribPath, out bool wasAdjustedInReversedOrder)
        {
            wasAdjustedInReversedOrder = false;
            try
            {
                // With no start or end faces, the path is returned untouched.
                if (startFaces.Faces.Count == 0 && endFaces.Faces.Count == 0)
                {
                    return true;
                }

                XYZ nearPoint = distribPath[0].GetEndPoint(0);
                XYZ farPoint = distribPath[distribPath.Count - 1].GetEndPoint(1);

                // On a closed path, a negative offset trims that much length from the respective
                // end. For example, with length 10 and start offset -1, the cut is at param 0.1.
                // The end cut uses the already shortened length: with length 9 and end offset -2,
                // the cut is at param 7/9.
                if (nearPoint.IsAlmostEqualTo(farPoint))
                {
                    if (startFaces.Offset < 0)
                    {
                        double distPathTOlenght = distribPath.Sum(xx => xx.ApproximateLength);
                        double param = (startFaces.Offset * -1) / distPathTOlenght;
                        distribPath = FreeFormCurveUtils.TrimToParam(distribPath, param, true);
                    }
                    if (endFaces.Offset < 0)
                    {
                        double distPathTOlenght = distribPath.Sum(xx => xx.ApproximateLength);
                        double param = (distPathTOlenght + endFaces.Offset) / distPathTOlenght;
                        distribPath = FreeFormCurveUtils.TrimToParam(distribPath, param, false);
                    }

                    return true;
                }

                // A start or end face that contains one of the path's own curves cannot bound it,
                // so it is removed before trimming. The index is stepped back after each removal
                // so the next face is not skipped.
                foreach (Curve curve in distribPath)
                {
                    for (int i = 0; i < startFaces.Faces.Count; i++)
                    {
                        if (startFaces.Faces[i].ContainsCurve(curve))
                        {
                            startFaces.Faces.RemoveAt(i);
                            --i;
                        }
                    }

                    for (int i = 0; i < endFaces.Faces.Count; i++)
                    {
                        if (endFaces.Faces[i].ContainsCurve(curve))
                        {
                            endFaces.Faces.RemoveAt(i);
                            --i;
                        }
                    }
                }

                IList<Curve> extendDistribPath = new List<Curve>();
                // The path is run through the rebar's free-form validation to get approximated
                // curves. The added geometry is cleared right away so it does not count as a bar
                // of this rebar.
                if (data.AddBarGeometry(distribPath) != RebarFreeFormValidationResult.Success)
                {
                    return false;
                }
                extendDistribPath = data.GetAddedBarGeometry(0);
                data.ClearAllAddedBarGeometry();

                List<TrimExtendBarInfo> barsInfo = new List<TrimExtendBarInfo>();
                List<TrimExtendBarInfo> barsInfoReversed = new List<TrimExtendBarInfo>();

                double distance = 0;
                double distanceReversed = 0;

                List<Curve> notReversedCurves = new List<Curve>();
                List<Curve> reversedCurves = new List<Curve>();

                // The expected length after trimming and extension is the path length plus both
                // group offsets. A result counts as correct only when it matches this length
                // within drawTolerance.
                double trimExtendLength = 0;
                for (int i = 0; i < extendDistribPath.Count; ++i)
                {
                    notReversedCurves.Add(extendDistribPath[i].Clone());
                    // The reversed list runs the curves back to front, each itself reversed, so
                    // the same trim and extend call can work from the other path end.
                    Curve reversedCurve = extendDistribPath[extendDistribPath.Count - i - 1].CreateReversed();
                    reversedCurves.Add(reversedCurve);
                    trimExtendLength += extendDistribPath[i].Length;
                }
                trimExtendLength += startFaces.Offset + endFaces.Offset;

                barsInfo.Add(new TrimExtendBarInfo { Bar = notReversedCurves, Status = TrimExtendBarStatus.NoneResolved, barDiameter = 0 });

                if (TrimExtendUtils.Execute(barsInfo, startFaces, endFaces))
                {
                    foreach (Curve curve in barsInfo[0].Bar)
                    {
                        distance += curve.ApproximateLength;
                    }
                    if (DoubleUtils.AreEqual(trimExtendLength, distance, DoubleUtils.drawTolerance))
                    {
                        distribPath = barsInfo[0].Bar;
                        return true;
                    }
                }
                barsInfoReversed.Add(new TrimExtendBarInfo { Bar = reversedCurves, Status = TrimExtendBarStatus.NoneResolved, barDiameter = 0 });
                if (TrimExtendUtils.Execute(barsInfoReversed, startFaces, endFaces))
                {
                    foreach (Curve curveReversed in barsInfoReversed[0].Bar)
                    {
                        distanceReversed += curveReversed.ApproximateLength;
                    }
                    if (DoubleUtils.AreEqual(trimExtendLength, distanceReversed, DoubleUtils.drawTolerance))
                    {
                        distribPath = barsInfoReversed[0].Bar;
                        wasAdjustedInReversedOrder = true;
                        return true;
                    }
                }
                // Neither direction matched the expected length. The forward result is kept when
                // its measured length is larger than the reversed one; otherwise the reversed one
                // is kept. A failed attempt keeps a measured length of 0.
                distribPath.Clear();
                if (distanceReversed < distance)
                {
                    distribPath = barsInfo[0].Bar;
                }
                else
                {
                    distribPath = barsInfoReversed[0].Bar;
                    wasAdjustedInReversedOrder = true;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Picks a cutting plane normal. Without an orientation or a fixed vertical, the path
        /// tangent is used. An orientation normal is returned as is or negated, following
        /// BarGeomUtil.vecsAreParallel and the dot product with the tangent. A fixed vertical
        /// yields the tangent with its vertical part removed, and null when the tangent is itself
        /// vertical.
        /// </summary>
        public static XYZ ComputePlaneNormal(XYZ pathNorm, XYZ orientation, XYZ fixedVerticalDirection)
        {
            if (orientation == null && fixedVerticalDirection == null)
            {
                return pathNorm;
            }

            if (orientation != null)
            {
                // When vecsAreParallel returns 0, the sign is taken from the dot product with the
                // tangent. A return of -1 gives the negated orientation, and any other value gives
                // the orientation unchanged.
                int retVal = BarGeomUtil.vecsAreParallel(pathNorm, orientation);
                if (retVal == 0)
                {
                    if (pathNorm.DotProduct(orientation) > 0)
                    {
                        return orientation;
                    }
                    return orientation * -1;
                }
                if (retVal == -1)
                {
                    return orientation * -1;
                }
                return orientation;
            }

            // A tangent perpendicular to the vertical already gives a plane that contains the
            // vertical, so it is kept. A tangent parallel to the vertical leaves no such plane,
            // and the null return becomes the "bar planes too close" message.
            double orthogonality = fixedVerticalDirection.DotProduct(pathNorm);
            if (DoubleUtils.AreEqual(orthogonality, 0, DoubleUtils.drawTolerance))
            {
                return pathNorm;
            }
            if (DoubleUtils.AreEqual(Math.Abs(orthogonality), 1, DoubleUtils.drawTolerance))
            {
                return null;
            }

            // The two cross products remove the tangent's component along the vertical. For
            // example, with vertical (0,0,1) and tangent (1,0,1)/√2, tan is (0,1,0) and the
            // aligned normal is (1,0,0). Its dot product with the tangent is positive, so it is
            // not flipped.
            XYZ tan = fixedVerticalDirection.CrossProduct(pathNorm).Normalize();
            XYZ alignedPlaneNormal = tan.CrossProduct(fixedVerticalDirection).Normalize();

            if (DoubleUtils.IsLessThan(pathNorm.DotProduct(alignedPlaneNormal), 0, DoubleUtils.drawTolerance))
            {
                alignedPlaneNormal *= -1;
            }

            return alignedPlaneNormal;
        }

        /// <summary>
        /// Computes the planes on the full path. If the first or last plane misses all host faces,
        /// it walks inward in fixed steps until a plane hits them and trims the path there, then
        /// computes the planes again on the trimmed path. The trimmed path stays local to this
        /// method; only the planes come back.
        /// </summary>
        static List<Plane> getBestCuttingPlanes(ComposedFace hostFaces, IList<Curve> distribPath, RebarUpdateCurvesData updateData, XYZ orientation,
        XYZ fixedVerticalDirection, out string strErrorMessage)
        {
            strErrorMessage = "";

            List<Plane> allCuttingPlanes = getAllCuttingPlanes(distribPath, updateData, orientation, fixedVerticalDirection, out strErrorMessage);
            if (allCuttingPlanes == null || allCuttingPlanes.Count <= 0)
            {
                return null;
            }

            // Despite their names, these flags are true when the end plane does not intersect the
            // host faces, which means that end needs trimming.
            bool startIntersection = !isPlaneIntersectingFaces(hostFaces, allCuttingPlanes[0], updateData.GetDocument());
            bool endIntersection = !isPlaneIntersectingFaces(hostFaces, allCuttingPlanes[allCuttingPlanes.Count - 1], updateData.GetDocument());

            if (!startIntersection && !endIntersection)
            {
                return allCuttingPlanes;
            }

            if (startIntersection)
            {
                bool trimIntersectionFound = false;
                double distPathTOlenght = distribPath.Sum(xx => xx.ApproximateLength);

                // The search steps by twenty times DoubleUtils.GetFiveMillimetersTolerance(), so a
                // hit can be found up to one step beyond the real edge of the host. If no step
                // within the path length hits, the method fails with a message.
                double step = DoubleUtils.GetFiveMillimetersTolerance() * 20;
                double trim = step;
                while (trim < distPathTOlenght)
                {
                    double param = trim / distPathTOlenght;
                    XYZ planePoint = new XYZ();
                    XYZ planeNorm = new XYZ();
                    planePoint = FreeFormCurveUtils.Evaluate(distribPath, param, ref planeNorm);

                    // Search planes use the orientation normal when there is one, and otherwise
                    // the raw path tangent, not the normal from ComputePlaneNormal.
                    Plane extensionPlane = Plane.CreateByNormalAndOrigin(orientation != null ? orientation : planeNorm, planePoint);
                    if (isPlaneIntersectingFaces(hostFaces, extensionPlane, updateData.GetDocument()))
                    {
                        distribPath = FreeFormCurveUtils.TrimToParam(distribPath, param, true);

                        trimIntersectionFound = true;
                        break;
                    }
                    trim += step;
                }
                if (trimIntersectionFound == false)
                {
                    strErrorMessage = Resources.string_NoIntersectionWithHostSurfaces;
                    return null;
                }
            }

            if (endIntersection)
            {
                bool trimIntersectionFound = false;
                double distPathTOlenght = distribPath.Sum(xx => xx.ApproximateLength);
                double step = DoubleUtils.GetFiveMillimetersTolerance() * 20;
                // The end-side search starts at the full length, in parameter terms at 1, and
                // moves towards the start. Its length is measured on the path as it stands after
                // any start trim.
                double trim = distPathTOlenght;
                while (trim > 0)
                {
                    double param = trim / distPathTOlenght;
                    XYZ planePoint = new XYZ();
                    XYZ planeNorm = new XYZ();
                    planePoint = FreeFormCurveUtils.Evaluate(distribPath, param, ref planeNorm);

                    Plane extensionPlane = Plane.CreateByNormalAndOrigin(orientation != null ? orientation : planeNorm, planePoint);
                    if (isPlaneIntersectingFaces(hostFaces, extensionPlane, updateData.GetDocument()))
                    {
                        distribPath = FreeFormCurveUtils.TrimToParam(distribPath, param, false);
                        trimIntersectionFound = true;
                        break;
                    }
                    trim -= step;
                }
                if (trimIntersectionFound == false)
                {
                    strErrorMessage = Resources.string_NoIntersectionWithHostSurfaces;
                    return null;
                }
            }

            return getAllCuttingPlanes(distribPath, updateData, orientation, fixedVerticalDirection, out strErrorMessage);
        }
        /// <summary>
        /// Places one plane per bar along the path by the rebar's layout rule. Each plane takes its
        /// origin on the path and its normal from ComputePlaneNormal at that point. On a closed
        /// path, the duplicate plane that lands back on the start is dropped. A zero-length path
        /// gives an empty list. Invalid spacing returns an empty list with a message, and a null
        /// normal returns null.
        /// </summary>
        public static List<Plane> getAllCuttingPlanes(IList<Curve> distribPath, RebarUpdateCurvesData updateData, XYZ orientation,
            XYZ fixedVerticalDirection, out string strErrorMessage)
        {

            strErrorMessage = "";
            List<Plane> allCuttingPlanes = new List<Plane>();
            double distPathTOlenght = distribPath.Sum(xx => xx.ApproximateLength);
            if (DoubleUtils.AreEqual(distPathTOlenght, 0))
            {
                return allCuttingPlanes;
            }

            bool isClosedCurve = distribPath[0].GetEndPoint(0).IsAlmostEqualTo(distribPath[distribPath.Count - 1].GetEndPoint(1));
            RebarLayoutRule layoutRule = updateData.GetLayoutRule();
            switch (layoutRule)
            {
                case RebarLayoutRule.Single:
                    {
                        XYZ middlePoint = new XYZ();
                        XYZ middleNormal = new XYZ();
                        middlePoint = FreeFormCurveUtils.Evaluate(distribPath, 0.5, ref middleNormal);
                        XYZ planeNorm = ComputePlaneNormal(middleNormal, orientation, fixedVerticalDirection);
                        if (planeNorm == null)
                        {
                            strErrorMessage = Resources.string_bar_planes_too_close;
                            return null;
                        }
                        allCuttingPlanes.Add(Plane.CreateByNormalAndOrigin(planeNorm, middlePoint));
                        break;
                    }
                case RebarLayoutRule.FixedNumber:
                    {
                        int barsNumber = updateData.GetBarsNumber();
                        // A closed path adds one extra sample so that, after the last plane is
                        // removed, bars are evenly spaced around the loop. For example, 4 bars
                        // sample params 0, 0.25, 0.5, 0.75 and 1, and the plane at 1 is dropped.
                        if (isClosedCurve)
                        {
                            barsNumber++;
                        }
                        for (double i = 0; i < barsNumber; i++)
                        {
                            double param = i / (barsNumber - 1);
                            XYZ planePoint = new XYZ();
                            XYZ planeNorm = new XYZ();
                            planePoint = FreeFormCurveUtils.Evaluate(distribPath, param, ref planeNorm);
                            XYZ cuttingPlaneNorm = ComputePlaneNormal(planeNorm, orientation, fixedVerticalDirection);
                            if (cuttingPlaneNorm == null)
                            {
                                strErrorMessage = Resources.string_bar_planes_too_close;
                                return null;
                            }
                            allCuttingPlanes.Add(Plane.CreateByNormalAndOrigin(cuttingPlaneNorm, planePoint));
                        }
                        if (isClosedCurve)
                        {
                            allCuttingPlanes.RemoveAt(allCuttingPlanes.Count - 1);
                        }

                        break;
                    }
                case RebarLayoutRule.MaximumSpacing:
                    {
                        // The path is divided into equal gaps no longer than the spacing. For
                        // example, length 10 and spacing 3 give 3 + 2 = 5 planes at quarter
                        // points. Length 9 gives an exact fit, so the count drops to 4 and the
                        // gaps are exactly 3.
                        int barsNumber = (int)Math.Abs(distPathTOlenght / updateData.Spacing) + 2;

                        if (DoubleUtils.AreEqual((barsNumber - 2) * updateData.Spacing, distPathTOlenght))
                        {
                            --barsNumber;
                        }

                        for (double i = 0; i < barsNumber; i++)
                        {
                            double param = i / (barsNumber - 1);
                            XYZ planePoint = new XYZ();
                            XYZ planeNorm = new XYZ();
                            planePoint = FreeFormCurveUtils.Evaluate(distribPath, param, ref planeNorm);
                            XYZ cuttingPlaneNorm = ComputePlaneNormal(planeNorm, orientation, fixedVerticalDirection);
                            if (cuttingPlaneNorm == null)
                            {
                                strErrorMessage = Resources.string_bar_planes_too_close;
                                return null;
                            }
                            allCuttingPlanes.Add(Plane.CreateByNormalAndOrigin(cuttingPlaneNorm, planePoint));
                        }
                        if (isClosedCurve)
                        {
                            allCuttingPlanes.RemoveAt(allCuttingPlanes.Count - 1);
                        }
                        break;
                    }
                case RebarLayoutRule.MinimumClearSpacing:
                    {
                        // The count is the whole spacings that fit plus one, reduced by one on an
                        // exact fit. For example, length 10 and spacing 3 give 4 planes at thirds
                        // (gap 3.33). Length 9 gives 3 planes at params 0, 0.5 and 1 (gap 4.5).
                        int numberOfBars = (int)Math.Abs(distPathTOlenght / updateData.Spacing) + 1;
                        if (DoubleUtils.AreEqual((numberOfBars - 1) * updateData.Spacing, distPathTOlenght))
                        {
                            --numberOfBars;
                        }
                        for (double i = 0; i < numberOfBars; i++)
                        {
                            double param = i / (numberOfBars - 1);
                            XYZ planePoint = new XYZ();
                            XYZ planeNorm = new XYZ();
                            planePoint = FreeFormCurveUtils.Evaluate(distribPath, param, ref planeNorm);
                            XYZ cuttingPlaneNorm = ComputePlaneNormal(planeNorm, orientation, fixedVerticalDirection);
                            if (cuttingPlaneNorm == null)
                            {
                                strErrorMessage = Resources.string_bar_planes_too_close;
                                return null;
                            }
                            allCuttingPlanes.Add(Plane.CreateByNormalAndOrigin(cuttingPlaneNorm, planePoint));
                        }
                        if (isClosedCurve)
                        {
                            allCuttingPlanes.RemoveAt(allCuttingPlanes.Count - 1);
                        }
                        break;
                    }
                case RebarLayoutRule.NumberWithSpacing:
                    {
                        int numberOfBars = updateData.GetBarsNumber();
                        double internalSpacing = updateData.Spacing;

                        // An open path needs room for n - 1 gaps and a closed path for n gaps. For
                        // example, 4 bars at spacing 2 need length 6 when open and 8 when closed;
                        // the closed path also fails on exactly 8, where the last bar would land
                        // back on the first.
                        if (distPathTOlenght < (isClosedCurve ? numberOfBars : numberOfBars - 1) * internalSpacing)
                        {
                            strErrorMessage = Resources.string_incorrect_number_with_spacing;
                            return allCuttingPlanes;
                        }

                        if (isClosedCurve && DoubleUtils.AreEqual(distPathTOlenght, numberOfBars * internalSpacing))
                        {
                            strErrorMessage = Resources.string_incorrect_number_with_spacing;
                            return allCuttingPlanes;
                        }

                        // Planes sit at multiples of the spacing from the path start. Any path
                        // length left over stays beyond the last bar instead of being spread out.
                        for (int i = 0; i < numberOfBars; i++)
                        {
                            double originDistance = i * internalSpacing;
                            double param = originDistance / distPathTOlenght;
                            XYZ planePoint = new XYZ();
                            XYZ planeNorm = new XYZ();
                            planePoint = FreeFormCurveUtils.Evaluate(distribPath, param, ref planeNorm);
                            XYZ cuttingPlaneNorm = ComputePlaneNormal(planeNorm, orientation, fixedVerticalDirection);
                            if (cuttingPlaneNorm == null)
                            {
                                strErrorMessage = Resources.string_bar_planes_too_close;
                                return null;
                            }
                            allCuttingPlanes.Add(Plane.CreateByNormalAndOrigin(cuttingPlaneNorm, planePoint));
                        }
                        break;
                    }
                case RebarLayoutRule.ArrayLength:
                    {
                        Element element = updateData.GetDocument().GetElement(updateData.GetRebarId());
                        Rebar rebarElement = element as Rebar;
                        if (rebarElement == null)
                        {
                            return null;
                        }
                        // The spacings come from the rebar's layout formula for this path length.
                        // Bar i sits at the sum of the first i spacings; for example, spacings 1
                        // and 2 put bars at 0, 1 and 3.
                        IList<double> spacings = Rebar.ComputeSpacingsBetweenBars(element.Document, rebarElement.GetLayoutFormula(false), distPathTOlenght);
                        int barsNumber = spacings.Count + 1;

                        double totalLenghtAllSpaces = spacings.Sum();
                        if (MathUtils.AlmostEqual(totalLenghtAllSpaces, 0) || MathUtils.isStrictlyLessThan(distPathTOlenght, totalLenghtAllSpaces))
                        {
                            strErrorMessage = Resources.string_incorrect_number_with_spacing;
                            return allCuttingPlanes;
                        }

                        for (int i = 0; i < barsNumber; i++)
                        {
                            double originDistance = spacings != null ? spacings.Take(i).Sum() : 0;
                            double param = originDistance / distPathTOlenght;
                            XYZ planePoint = new XYZ();
                            XYZ planeNorm = new XYZ();
                            planePoint = FreeFormCurveUtils.Evaluate(distribPath, param, ref planeNorm);
                            XYZ cuttingPlaneNorm = ComputePlaneNormal(planeNorm, orientation, fixedVerticalDirection);
                            if (cuttingPlaneNorm == null)
                            {
                                strErrorMessage = Resources.string_bar_planes_too_close;
                                return null;
                            }
                            allCuttingPlanes.Add(Plane.CreateByNormalAndOrigin(cuttingPlaneNorm, planePoint));
                        }
                        break;
                    }
            }
            // Plane lists longer than 1002 are rejected with the too-many-bars message instead of
            // being returned.
            if (allCuttingPlanes.Count > 1002)
            {
                strErrorMessage = Resources.string_too_many_bars;
                return null;
            }
            return allCuttingPlanes;
        }

        /// <summary>
        /// Reports whether the plane meets any host face, by the same intersection calls
        /// GenerateCurves uses per bar. The first face that returns a non-null intersection list
        /// settles the answer.
        /// </summary>
        public static bool isPlaneIntersectingFaces(ComposedFace hostFaces, Plane cuttingPlane, Document doc)
        {
            List<IntersectionInfo> allIntersectionSegments = new List<IntersectionInfo>();

            foreach (FreeFormFace freeFormFace in hostFaces.Faces)
            {
                if (freeFormFace == null)
                {
                    continue;
                }
                FreeFormFace cuttingFace = freeFormFace.getCuttingFace(cuttingPlane);
                if (cuttingFace == null)
                {
                    continue;
                }

                List<IntersectionInfo> intersections = freeFormFace.IntersectRevitFaceWithCreatedFace(doc, cuttingFace, cuttingPlane.Origin, true);
                if (intersections != null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Picks the loop the bar should follow. A loop with a curve passing through the path point
        /// (projection distance zero within the distance-to-face tolerance) wins at once.
        /// Otherwise, the loop whose start or end point is nearest wins, and on ties within
        /// drawTolerance the earlier loop is kept. mainIndex stays -1 when null is returned.
        /// </summary>
        List<IntersectionInfo> getIntersectionCloserToPath(List<List<IntersectionInfo>> allIntersections, XYZ pntOnPath, out int mainIndex)
        {
            int minIdx = -1;
            mainIndex = -1;
            double mindist = Double.MaxValue;
            for (int i = 0; i < allIntersections.Count; ++i)
            {
                List<IntersectionInfo> curveGeomInfo = allIntersections[i];
                foreach (IntersectionInfo c in curveGeomInfo)
                {
                    if (c.CurveTrf == null)
                    {
                        continue;
                    }
                    IntersectionResult res = c.CurveTrf.Project(pntOnPath);

                    if (res != null && DoubleUtils.AreEqual(res.Distance, 0, DoubleUtils.GetDistToFaceTolerance()))
                    {
                        mainIndex = i;
                        return allIntersections[i];
                    }
                }
                XYZ start = curveGeomInfo[0].CurveTrf.GetEndPoint(0);
                XYZ end = curveGeomInfo[curveGeomInfo.Count - 1].CurveTrf.GetEndPoint(1);

                double dstSt = pntOnPath.DistanceTo(start);
                double dstEnd = pntOnPath.DistanceTo(end);

                if (DoubleUtils.IsLessThan(dstSt, mindist, DoubleUtils.drawTolerance) && !DoubleUtils.AreEqual(dstSt, mindist, DoubleUtils.drawTolerance))
                {
                    mindist = dstSt;
                    minIdx = i;
                }
                if (DoubleUtils.IsLessThan(dstEnd, mindist, DoubleUtils.drawTolerance) && !DoubleUtils.AreEqual(dstEnd, mindist, DoubleUtils.drawTolerance))
                {
                    mindist = dstEnd;
                    minIdx = i;
                }
            }

            if (minIdx == -1 || allIntersections[minIdx].Count == 0)
            {
                return null;
            }
            mainIndex = minIdx;
            return allIntersections[minIdx];
        }

        /// <summary>
        /// Intersects every face of the first distribution set with every face of the second and
        /// chains all the curves into the path. The same reference in both sets, or a non-tangent
        /// pair that meets in more than one chain, fails. A face without a reference returns null
        /// with no message. The pooled curves must form exactly one continuous chain.
        /// </summary>
        public static IList<Curve> getDistributionPath(ComposedFace distribPathFace1, ComposedFace distribPathFace2, Document doc, out string errorMessage)
        {
            errorMessage = "";

            List<IntersectionInfo> allIntersection = new List<IntersectionInfo>();

            // The solid intersection cache is reset so that results from an earlier update are not
            // reused for these faces.
            SolidIntersections.InitSolidIntersectionCache();

            bool hasTangencyEdge = false;
            foreach (FreeFormFace freeFormFace in distribPathFace1.Faces)
            {
                if (freeFormFace.Reference == null)
                {
                    return null;
                }
                foreach (FreeFormFace freeFormFace2 in distribPathFace2.Faces)
                {
                    if (freeFormFace2.Reference == null)
                    {
                        return null;
                    }
                    if (freeFormFace.Reference.EqualTo(freeFormFace2.Reference))
                    {
                        errorMessage = Resources.string_DistribPathMultipleIntersections;
                        return null;
                    }
                    List<IntersectionInfo> intersections = freeFormFace.IntersectWith(freeFormFace2, doc);

                    // Curves along which the two faces only touch are collected without the
                    // single-chain check. Several such chains may exist, and one of them is chosen
                    // afterwards.
                    if (ContainsOnlyEdgesFromTangentFaces(intersections))
                    {
                        hasTangencyEdge = true;
                        allIntersection.AddRange(intersections);
                        continue;
                    }
                    else if (intersections != null && intersections.Count > 0)
                    {
                        List<List<IntersectionInfo>> barGeometries = CurveCalculations.SplitIntoContinousCurveLoops(intersections);
                        if (barGeometries == null || barGeometries.Count != 1)
                        {
                            errorMessage = Resources.string_DistribPathMultipleIntersections;
                            return null;
                        }
                        allIntersection.AddRange(intersections);
                    }
                }
            }
            // default selection between possible result paths
            if (hasTangencyEdge)
            {
                allIntersection = ChooseDistribPathWithEdgesFromTangentFaces(allIntersection);
                if (allIntersection == null || allIntersection.Count == 0)
                {
                    errorMessage = Resources.string_DistribPathMultipleIntersections;
                    return null;
                }
            }
            List<List<IntersectionInfo>> loopIntersections = CurveCalculations.SplitIntoContinousCurveLoops(allIntersection);
            if (loopIntersections == null || loopIntersections.Count != 1)
            {
                errorMessage = Resources.string_DiscontinousPath;
                return null;
            }
            IList<Curve> distPath = new List<Curve>();
            foreach (IntersectionInfo info in loopIntersections[0])
            {

                if (info == null || info.CurveTrf == null)
                {
                    return null;
                }
                distPath.Add(info.CurveTrf);
            }

            return distPath;
        }

        /// <summary>
        /// Resolves several candidate chains from touching faces. A single chain is kept as is.
        /// Otherwise every chain must consist of tangent edges only. The shortest chain wins, and
        /// on equal length the chain with the smaller end point by GeomUtils.isSmallerThen wins, so
        /// the choice does not depend on face order.
        /// </summary>
        private static List<IntersectionInfo> ChooseDistribPathWithEdgesFromTangentFaces(List<IntersectionInfo> allIntersection)
        {

            List<List<IntersectionInfo>> loops = CurveCalculations.SplitIntoContinousCurveLoops(allIntersection);
            if (loops == null || loops.Count == 0)
            {
                return null;
            }

            if (loops.Count == 1)
            {
                return allIntersection;
            }

            double currentLenght = Double.MaxValue;
            XYZ currentPoint = null;
            List<IntersectionInfo> bestMatch = null;
            foreach (List<IntersectionInfo> candidate in loops)
            {

                if (!ContainsOnlyEdgesFromTangentFaces(candidate))
                {
                    return null;
                }

                double candidateLenght = IntersectionInfoUtils.GetTotalLenght(candidate);
                XYZ candidateStart = candidate[0].CurveTrf.GetEndPoint(0);
                XYZ canditateEnd = candidate[candidate.Count - 1].CurveTrf.GetEndPoint(1);

                // Each candidate is represented by the smaller of its two end points, which makes
                // the tie-break independent of the chain's direction.
                XYZ candidatePoint = GeomUtils.isSmallerThen(candidateStart, canditateEnd) ? candidateStart : canditateEnd;

                if (currentLenght > candidateLenght)
                {
                    currentLenght = candidateLenght;
                    currentPoint = candidatePoint;
                    bestMatch = candidate;
                }
                if (DoubleUtils.AreEqual(currentLenght, candidateLenght) && GeomUtils.isSmallerThen(candidatePoint, currentPoint))
                {
                    currentLenght = candidateLenght;
                    currentPoint = candidatePoint;
                    bestMatch = candidate;
                    continue;
                }
            }
            return bestMatch;
        }

        /// <summary>
        /// Checks at the start point of each curve that the normals of both faces are parallel or
        /// opposite within drawTolerance. A null entry, or a point that cannot be projected onto
        /// either face, fails the check. A null list returns false and an empty list returns true.
        /// </summary>
        private static bool ContainsOnlyEdgesFromTangentFaces(List<IntersectionInfo> partialIntersection)
        {
            if (partialIntersection == null)
            {
                return false;
            }

            foreach (var info in partialIntersection)
            {
                if (info == null)
                {
                    return false;
                }
                XYZ firstFaceNormal = null;
                XYZ secondFaceNormal = null;

                IntersectionResult firstFaceResultProjection;
                info.FirstFace.ProjectPointOnFace(info.CurveTrf.GetEndPoint(0), out firstFaceResultProjection);
                if (firstFaceResultProjection != null)
                {
                    firstFaceNormal = info.FirstFace.ComputeNormal(firstFaceResultProjection.UVPoint);
                }

                if (firstFaceNormal == null)
                {
                    return false;
                }

                IntersectionResult secondFaceResultProjection;
                info.SecondFace.ProjectPointOnFace(info.CurveTrf.GetEndPoint(0), out secondFaceResultProjection);
                if (secondFaceResultProjection != null)
                {
                    secondFaceNormal = info.SecondFace.ComputeNormal(secondFaceResultProjection.UVPoint);
                }

                if (secondFaceNormal == null)
                {
                    return false;
                }

                double orthogonality = firstFaceNormal.DotProduct(secondFaceNormal);
                if (!DoubleUtils.AreEqual(orthogonality, 1, DoubleUtils.drawTolerance) && !DoubleUtils.AreEqual(orthogonality, -1, DoubleUtils.drawTolerance))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the centre of a box around three samples per curve (both ends and the middle),
        /// so curves that bulge between samples can extend outside this box.
        /// </summary>
        public XYZ getMiddleOfBoundingBox(IList<Curve> curves)
        {
            BoundingBox bbox = new BoundingBox();
            foreach (Curve c in curves)
            {
                bbox.AddPoint(c.Evaluate(0, true));
                bbox.AddPoint(c.Evaluate(0.5, true));
                bbox.AddPoint(c.Evaluate(1, true));
            }
            XYZ middle = bbox.Min + ((bbox.Max - bbox.Min) / 2);
            return middle;
        }

        /// <summary>
        /// Derives the hook normal from the first segment's start. The surface normal there is
        /// crossed with the tangent, negated, and then snapped to the plane normal or its opposite
        /// by the sign of their dot product. For example, surface normal Z and tangent X give -Y;
        /// with plane normal Y the result is -Y. If the first face gives no normal, the alternate
        /// face is tried, and the method throws when neither works.
        /// </summary>
        public XYZ GetHookNormal(IList<IntersectionInfo> orderedSegments, XYZ planeNormal)
        {
            XYZ normal = new XYZ();
            if (orderedSegments == null || orderedSegments.Count <= 0)
            {
                throw new InvalidOperationException("Invalid method arguments");
            }

            XYZ startPoint = orderedSegments[0].CurveTrf.GetEndPoint(0);
            Transform transform = orderedSegments[0].CurveTrf.ComputeDerivatives(0, true);
            XYZ tangent = transform.BasisX;
            XYZ surfaceNormal = null;
            orderedSegments[0].FirstFace.ProjectPointOnSurface(startPoint, out surfaceNormal);
            if (surfaceNormal == null)
            {
                if (orderedSegments[0].AlternateFace == null)
                {
                    throw new InvalidOperationException("No face normal");
                }
                orderedSegments[0].AlternateFace.ProjectPointOnSurface(startPoint, out surfaceNormal);
                if (surfaceNormal == null)
                {
                    throw new InvalidOperationException("No altface normal");
                }
            }

            normal = surfaceNormal.CrossProduct(tangent);
            normal = (normal * -1).Normalize();

            double align = normal.DotProduct(planeNormal);
            if (align > 0)
            {
                normal = planeNormal;
            }
            else
            {
                normal = -planeNormal;
            }

            return normal;
        }

        /// <summary>
        /// Returns the index of the segment whose start point is nearest the given point, or the
        /// plane origin when none is given. A segment within drawTolerance of the current best does
        /// not replace it, and an empty list gives -1.
        /// </summary>
        public int GetClosestBarToPoint(BarData bardata, XYZ prevPoint = null)
        {
            double minDist = Double.MaxValue;
            int minDistIdx = -1;

            XYZ start = (prevPoint == null) ? bardata.planeOrigin : prevPoint;
            for (int i = 0; i < bardata.barSegments.Count; ++i)
            {
                var curveTrf = bardata.barSegments[i].CurveTrf;

                XYZ start2 = curveTrf.GetEndPoint(0);

                double dist = start2.DistanceTo(start);

                if (DoubleUtils.IsLessThan(dist, minDist, DoubleUtils.drawTolerance))
                {
                    minDistIdx = i;
                    minDist = dist;
                }
            }
            return minDistIdx;
        }

        /// <summary>
        /// Fixes each bar's start and direction so that consecutive bars match. A stirrup is
        /// rotated to start near where its plane meets the path. The first open bar starts at the
        /// end nearest its plane origin, and later open bars are aligned to the previous bar. Empty
        /// segment lists throw.
        /// </summary>
        public IList<IntersectionInfo> GetOrderedSegments(ref BarData bardata, BarData prevBar, BarData prevStirrup,
            ref IList<BarData> allBarData, IList<Curve> distribPath)
        {
            if (bardata.barSegments.Count <= 0)
            {
                throw new InvalidOperationException("Empty segment list");
            }

            IList<IntersectionInfo> orderedSegments = new List<IntersectionInfo>();

            Curve firstSegment = bardata.barSegments[0].CurveTrf;
            Curve lastSegment = bardata.barSegments[bardata.barSegments.Count - 1].CurveTrf;

            bool isStirrup = firstSegment.GetEndPoint(0).IsAlmostEqualTo(lastSegment.GetEndPoint(1));

            if (isStirrup)
            {
                XYZ closerPoint = null;
                if (distribPath != null)
                {
                    // Only when the curved path is given (straight path in use) is the stirrup
                    // start taken from the plane's intersection with the path nearest the plane
                    // origin; otherwise closerPoint stays null and the plane origin is used.
                    Plane planeBar = Plane.CreateByNormalAndOrigin(bardata.planeNormal, bardata.planeOrigin);
                    List<XYZ> intersecPoints = new List<XYZ>();
                    foreach (Curve o in distribPath)
                    {
                        List<XYZ> intersec = FreeFormCurveUtils.IntersectWithCurve(planeBar, o, DoubleUtils.GetTolerance(), false);
                        if (intersec != null)
                        {
                            intersecPoints.AddRange(intersec);
                        }
                    }

                    if (intersecPoints.Count > 0)
                    {
                        XYZ origin = bardata.planeOrigin;
                        closerPoint = intersecPoints.OrderBy(xx => xx.DistanceTo(origin)).First();
                    }
                }
                ArrangeSegmentsCloserToPoint(ref bardata, closerPoint);
                // The first stirrup after open bars aligns all earlier bars to its direction, so a
                // set that begins with open bars ends up oriented like its stirrups.
                if (prevBar.barSegments != null && prevStirrup.barSegments == null)
                {
                    ReorderPreviousBars(ref allBarData, bardata);
                }
            }
            else  // CheckLineOrArc
            {
                // check for flipped segments in arcs and lines
                if (prevBar.barSegments == null)
                {
                    XYZ start = bardata.barSegments[0].CurveTrf.GetEndPoint(0);
                    XYZ end = bardata.barSegments[bardata.barSegments.Count - 1].CurveTrf.GetEndPoint(1);

                    // The bar is reversed when its end is not farther from the plane origin than
                    // its start, ties included, so it starts at the end nearer the origin.
                    if (DoubleUtils.IsLessOrAlmostEqual(end.DistanceTo(bardata.planeOrigin), start.DistanceTo(bardata.planeOrigin), DoubleUtils.drawTolerance))
                    {
                        bardata.barSegments = IntersectionInfoUtils.GetReversedCurves(bardata.barSegments);
                    }
                }
                else
                {
                    BarGeomUtil.AlignBars(prevBar.barSegments, ref bardata.barSegments);
                }
            }

            foreach (IntersectionInfo c in bardata.barSegments)
            {
                orderedSegments.Add(c);
            }
            if (orderedSegments.Count == 0)
            {
                throw new InvalidOperationException("Empty segment list");
            }
            return orderedSegments;
        }

        /// <summary>
        /// Offsets the loop by each segment's face offset towards offsetNorm, unless offsetting is
        /// disabled by debug mode. Runs of smoothly joined segments take one common offset, the
        /// largest in magnitude, so a smooth joint does not get two different offsets. Any
        /// exception returns null.
        /// </summary>
        public CurveLoop GetOffsetCurves(IList<IntersectionInfo> curveInfos, XYZ offsetNorm)
        {
            try
            {
                CurveLoop CurveLoop = new CurveLoop();
                IList<double> exteriorOffsets = new List<double>();
                foreach (IntersectionInfo info in curveInfos)
                {
                    CurveLoop.Append(info.CurveTrf);
                    exteriorOffsets.Add(info.FirstFace.Offset);
                }

                if (!DebugModes.isOffsetEnabled())
                {
                    return CurveLoop;
                }

                double angleTolerance = DebugModes.GetToleranceBetweenTangentFaces();

                IList<Tuple<int, int>> tangentIntervals = new List<Tuple<int, int>>();

                int tangentCurves = 0;
                // Counts consecutive tangent junctions; at the first corner the run is closed as
                // an index range. For example, junctions 0-1 and 1-2 tangent and 2-3 a corner give
                // the range (0,3), covering curves 0 to 2.
                for (int i = 0; i < curveInfos.Count - 1; ++i)
                {
                    Curve firstCurve = curveInfos[i].CurveTrf;
                    Curve nextCurve = curveInfos[i + 1].CurveTrf;
                    XYZ firstDeriv = firstCurve.ComputeDerivatives(1, true).BasisX.Normalize();
                    XYZ secondDeriv = nextCurve.ComputeDerivatives(0, true).BasisX.Normalize();
                    double angle = firstDeriv.AngleOnPlaneTo(secondDeriv, offsetNorm);

                    if (DoubleUtils.AreEqual(angle, 0, angleTolerance) || DoubleUtils.AreEqual(angle, Math.PI, angleTolerance) ||
                        DoubleUtils.AreEqual(angle, 2 * Math.PI, angleTolerance))
                    {
                        tangentCurves++;
                    }
                    else
                    {
                        if (tangentCurves > 0)
                        {
                            tangentIntervals.Add(new Tuple<int, int>(i - tangentCurves, i + 1));
                        }
                        tangentCurves = 0;
                    }
                }
                // A run still open after the last junction ends at the last curve. For example,
                // with four curves and only junction 2-3 tangent, the range is (2,4).
                if (tangentCurves > 0)
                {
                    tangentIntervals.Add(new Tuple<int, int>(curveInfos.Count - 1 - tangentCurves, curveInfos.Count));
                }

                foreach (Tuple<int, int> t in tangentIntervals)
                {
                    double offset = 0;
                    for (int j = t.Item1; j < t.Item2; ++j)
                    {
                        if (Math.Abs(exteriorOffsets[j]) > Math.Abs(offset))
                        {
                            offset = exteriorOffsets[j];
                        }
                    }
                    for (int j = t.Item1; j < t.Item2; ++j)
                    {
                        exteriorOffsets[j] = offset;
                    }
                }

                return CurveLoop.CreateViaOffset(CurveLoop, exteriorOffsets, offsetNorm);
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Closes gaps between consecutive curves. A line after a gap is restarted at the previous
        /// end; otherwise a line before the gap is stretched to the current start. Gaps between two
        /// non-line curves stay, and if building the loop throws, a copy of the original loop is
        /// returned.
        /// </summary>
        CurveLoop correctUnconnectedCurves(CurveLoop OriginalLoop)
        {
            try
            {
                List<Curve> OriginalCurves = OriginalLoop.Cast<Curve>().ToList();
                IList<Curve> CorrectedCurves = new List<Curve>();
                CorrectedCurves.Add(OriginalCurves[0]);
                for (int i = 1 ; i < OriginalCurves.Count ; i++)
                {
                    XYZ CurrentCurveStart = OriginalCurves[i ].GetEndPoint(0);
                    XYZ PreviousCurveEnd = OriginalCurves[i - 1].GetEndPoint(1);
                    if (!CurrentCurveStart.IsAlmostEqualTo(PreviousCurveEnd))
                    {
                        if (OriginalCurves[i ] is Line lineA)
                        {
                            Line replacement = Line.CreateBound(PreviousCurveEnd, lineA.GetEndPoint(1));
                            CorrectedCurves.Add(replacement);
                            continue;
                        }
                        if (OriginalCurves[i - 1] is Line lineB)
                        {
                            // The start is read from the already corrected list, so a line that
                            // was itself restarted at the previous gap keeps its new start.
                            Line replacement = Line.CreateBound(CorrectedCurves[CorrectedCurves.Count - 1].GetEndPoint(0), CurrentCurveStart );
                            CorrectedCurves.RemoveAt(CorrectedCurves.Count-1);
                            CorrectedCurves.Add(replacement);
                            CorrectedCurves.Add(OriginalCurves[i ]);
                            continue;
                        }
                    }
                    CorrectedCurves.Add(OriginalCurves[i ]);
                }
                CurveLoop CorrectedLoop = CurveLoop.Create(CorrectedCurves);
                return CorrectedLoop;
            }
            catch { }
            return CurveLoop.CreateViaCopy(OriginalLoop);
        }

        #endregion
        #region static member
        /// <summary>
        /// Builds a straight path as a single line from the path start to its projection on the
        /// plane through the path end, with the orientation normal. The line therefore runs along
        /// that normal, and its length is the distance between the path ends measured along the
        /// normal. Too short a line fails with the "bar planes too close" message.
        /// </summary>
        public static bool CreateStraightPath(XYZ planeNormal, IList<Curve> distribPath,
            ref IList<Curve> straightDistribPath, out string errMessage)
        {
            errMessage = "";
            try
            {
                Curve straightDistribLine = null;
                Plane alignPlane = Plane.CreateByNormalAndOrigin(planeNormal, distribPath[distribPath.Count - 1].GetEndPoint(1));

                UV zeroPoint;
                double distance;

                XYZ startPoint = distribPath[0].GetEndPoint(0);

                alignPlane.Project(startPoint, out zeroPoint, out distance);

                XYZ straihgtPathEnd = alignPlane.XVec * zeroPoint.U + alignPlane.YVec * zeroPoint.V + alignPlane.Origin;

                if (!CheckPathLength(startPoint.DistanceTo(straihgtPathEnd)))
                {
                    errMessage = Resources.string_bar_planes_too_close;
                    return false;
                }

                straightDistribLine = Line.CreateBound(startPoint, straihgtPathEnd);

                if (straightDistribLine == null)
                {
                    return false;
                }

                straightDistribPath.Add(straightDistribLine);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The minimum length is forty times DoubleUtils.GetFiveMillimetersTolerance().
        /// </summary>
        static bool CheckPathLength(double length)
        {

            const double minLen = 4 * 10;

            if (length < (DoubleUtils.GetFiveMillimetersTolerance() * minLen))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// For an open bar, one chain is needed: the only one, or the one nearest the path point.
        /// When none can be chosen, the method throws and GenerateCurves fails through its catch.
        /// </summary>
        private void ComputeBarGeometry(ref BarData barData, List<List<IntersectionInfo>> barGeometries,
           IList<Curve> distribPath, IList<Curve> straightDistribPath, Plane cuttingPlane)
        {

            if (barGeometries.Count > 1)
            {
                XYZ projectOnPath = ComputePathPointForPlane(cuttingPlane, distribPath, straightDistribPath);
                int mainIdx;
                List<IntersectionInfo> main = getIntersectionCloserToPath(barGeometries, projectOnPath, out mainIdx);
                if (main == null)
                {
                    throw new InvalidOperationException("Unable to compute bar geometry");
                }

                barData.barSegments = main;
                return;
            }
            barData.barSegments = barGeometries[0];
        }

        /// <summary>
        /// Without a straight path, the plane origins already lie on the path. With one, the
        /// origins lie on the straight line, so the point is the plane's intersection with the
        /// first path curve that returns a result, taking the intersection nearest the origin when
        /// there are several.
        /// </summary>
        public static XYZ ComputePathPointForPlane(Plane cuttingPlane, IList<Curve> distribPath, IList<Curve> straightDistribPath)
        {
            if (straightDistribPath.Count == 0)
            {
                return cuttingPlane.Origin;
            }

            //find intersection between the plane origin and distribution path
            IList<XYZ> pcInter = new List<XYZ>();
            foreach (Curve dp in distribPath)
            {
                pcInter = FreeFormCurveUtils.IntersectWithCurve(cuttingPlane, dp, DoubleUtils.GetTolerance(), false);
                if (pcInter != null)
                {
                    break;
                }
            }

            XYZ result = null;
            if (pcInter == null)
            {
                result = cuttingPlane.Origin;
            }
            else if (pcInter.Count == 1)
            {
                result = pcInter[0];
            }
            else
            {
                double minDist = Double.MaxValue;
                foreach (XYZ p in pcInter)
                {
                    if (DoubleUtils.IsLessThan(cuttingPlane.Origin.DistanceTo(p), minDist, DoubleUtils.drawTolerance))
                    {
                        minDist = cuttingPlane.Origin.DistanceTo(p);
                        result = p;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Builds a closed stirrup through a sequence of attempts. A main loop that is already
        /// closed is used as is. Several loops met by the untrimmed path are stitched together;
        /// otherwise all loops are stitched around the main one. Failing that, the main loop is
        /// approximated and closed alone, and if that fails too it is kept open. Only a missing
        /// main loop or a failed approximation returns false.
        /// </summary>
        private bool StitchCurvesAsStirrup(RebarCurvesData data, ref BarData barData,
                    List<List<IntersectionInfo>> barGeometries, IList<Curve> distribPath, IList<Curve> straightDistribPath,
                                                            Plane cuttingPlane, List<Curve> untrimmedPath)
        {
            int mainIndex;
            try
            {
                #region Aligned Stirrup
                if (barGeometries.Count > 1)
                {
                    //find main loop for stitching
                    XYZ projectOnPath = ComputePathPointForPlane(cuttingPlane, distribPath, straightDistribPath);
                    List<IntersectionInfo> main = getIntersectionCloserToPath(barGeometries, projectOnPath, out mainIndex);
                    if (main == null)
                    {
                        return false;
                    }
                    if (BarGeomUtil.isClosedLoop(main))
                    {
                        barData.barSegments = BarGeomUtil.GetAproximatedCurves(data, main);
                        return true;
                    }
                    //find possible loops to connect too
                    List<int> resolveCurvesIdx;
                    int resolveIdx;

                    // The untrimmed path is used here so that loops beyond the trimmed ends still
                    // count when deciding which loops the path crosses.
                    bool bMultipleIntersections = BarGeomUtil.MultiplePathIntersections(cuttingPlane, untrimmedPath, barGeometries, mainIndex, out resolveCurvesIdx, out resolveIdx);

                    if (bMultipleIntersections)
                    {
                        List<List<IntersectionInfo>> barGeomResolvable = new List<List<IntersectionInfo>>();
                        
                        foreach (int idx in resolveCurvesIdx)
                        {
                            barGeomResolvable.Add(barGeometries[idx]);
                        }

                        if (barGeomResolvable.Count > 1)
                        {
                            return BarGeomUtil.StitchMultipleLoops(data, ref barData, barGeomResolvable, resolveIdx);
                        }
                    }
                    //close loop and approximate result by distance
                    if (!bMultipleIntersections && BarGeomUtil.StitchMultipleLoops(data, ref barData, barGeometries, mainIndex))
                    {
                        return true;
                    }
                    
                    List<IntersectionInfo> approxSegments = BarGeomUtil.GetAproximatedCurves(data, barGeometries[mainIndex]);
                    if (approxSegments == null)
                    {
                        return false;
                    }

                    if (BarGeomUtil.StitchSingleLoop(data, ref barData, approxSegments))
                    {
                        return true;
                    }
                    barData.barSegments = approxSegments;
                    return true;
                }
                else // single loop
                {
                    List<IntersectionInfo> approxSegments = BarGeomUtil.GetAproximatedCurves(data, barGeometries[0]);
                    if (approxSegments == null)
                    {
                        return false;
                    }

                    if (BarGeomUtil.StitchSingleLoop(data, ref barData, approxSegments))
                    {
                        return true;
                    }
                    barData.barSegments = approxSegments;
                    return true;
                }
                #endregion
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Approximates each segment on its own through the rebar's free-form validation, since
        /// this may split one segment into several. Every resulting curve keeps a copy of its
        /// source segment's face data, and the caller's list is refilled in place. Validation
        /// failure throws.
        /// </summary>
        void ApproximateSegments(RebarCurvesData data, ref IList<IntersectionInfo> orderedSegments)
        {
            IList<IntersectionInfo> orderedClonedSegments = new List<IntersectionInfo>();
            IList<Curve> tempCurves = new List<Curve>();
            foreach (IntersectionInfo orderedInfo in orderedSegments)
            {
                tempCurves.Add(orderedInfo.CurveTrf);
                if (data.AddBarGeometry(tempCurves) != RebarFreeFormValidationResult.Success)
                {
                    throw new InvalidOperationException("Unable to approximate the given curves");
                }
                tempCurves = data.GetAddedBarGeometry(0);//may change the number of segments!!!!!
                data.ClearAllAddedBarGeometry();
                foreach (Curve c in tempCurves)
                {
                    IntersectionInfo clonedInfo = new IntersectionInfo(orderedInfo);
                    clonedInfo.CurveTrf = c;
                    orderedClonedSegments.Add(clonedInfo);
                }
                tempCurves.Clear();
            }

            orderedSegments.Clear();
            foreach (IntersectionInfo i in orderedClonedSegments)
            {
                orderedSegments.Add(i);
            }
        }

        /// <summary>
        /// Adds the loops as bars in list order and sets both termination normals of bar i to its
        /// hook normal. The first rejected loop stops the loop and fails without a message.
        /// </summary>
        bool ApplyBarGeometriesAndHookNormals(RebarCurvesData data, IList<BarData> allBarData)
        {
            for (int i = 0; i < allBarData.Count; ++i)
            {
                RebarFreeFormValidationResult validationResult = data.AddBarGeometry(allBarData[i].orderedLoop);
                if (validationResult != RebarFreeFormValidationResult.Success)
                {
                    return postMessageAndReturnFalse(data, "");
                }
                data.GetRebarUpdateCurvesData().SetTerminationPlaneNormalForBarIdx(0, i, allBarData[i].hookNormal);
                data.GetRebarUpdateCurvesData().SetTerminationPlaneNormalForBarIdx(1, i, allBarData[i].hookNormal);
            }

            return true;
        }

        /// <summary>
        /// Rotates the segments so the nearest one comes first, keeping the cyclic order. For
        /// example, four segments with the nearest at index 2 become 2, 3, 0, 1.
        /// </summary>
        void ArrangeSegmentsCloserToPoint(ref BarData bardata, XYZ prevPnt)
        {
            IList<IntersectionInfo> newOrder = new List<IntersectionInfo>();
            int closestIdx = GetClosestBarToPoint(bardata, prevPnt);
            for (int i = 0; i < bardata.barSegments.Count; ++i)
            {
                int idx = (closestIdx + i) % bardata.barSegments.Count;
                newOrder.Add(bardata.barSegments[idx]);
            }
            bardata.barSegments.Clear();
            bardata.barSegments.AddRange(newOrder);
        }

        /// <summary>
        /// Aligns each earlier bar to the stirrup. When AlignBars reports a change, the already
        /// offset loop is flipped and the hook normal negated so they stay consistent with the
        /// reversed segments.
        /// </summary>
        void ReorderPreviousBars(ref IList<BarData> prevBars, BarData stirrup)
        {
            for (int i = 0; i < prevBars.Count; ++i)
            {
                var curBar = prevBars[i];
                if (BarGeomUtil.AlignBars(stirrup.barSegments, ref curBar.barSegments))
                {
                    curBar.orderedLoop.Flip();
                    curBar.hookNormal *= -1;
                }
                prevBars[i] = curBar;
            }
        }

        /// <summary>
        /// Rotates each stirrup's start by the stored cycle counter, wrapped by the largest stirrup
        /// segment count and then by the loop's own length. For example, a maximum of 4 and a
        /// counter of 5 store 1, so a four-curve loop is reordered 1, 2, 3, 0. The wrapped counter
        /// is stored back so later presses keep cycling.
        /// </summary>
        void ProcessSpaceKeyCounter(RebarCurvesData data, IList<BarData> allBarData, int maxStirrupCorners)
        {
            if (maxStirrupCorners == 0)
            {
                return;
            }

            for (int i = 0; i < allBarData.Count; ++i)
            {
                var barData = allBarData[i];
                bool isStirrup = barData.barSegments.First().CurveTrf.GetEndPoint(0).IsAlmostEqualTo(barData.barSegments.Last().CurveTrf.GetEndPoint(1));
                if (isStirrup)
                {
                    int counter = data.GetRebarUpdateCurvesData().GetCycleCounter() % maxStirrupCorners;
                    data.GetRebarUpdateCurvesData().SetCycleCounter(counter);
                    if (counter > 0)
                    {
                        IList<Curve> curves = barData.orderedLoop.ToList();
                        int numberOfSegments = curves.Count;
                        int startingSegment = counter % numberOfSegments;
                        if (startingSegment > 0)
                        {
                            IList<Curve> newLoop = new List<Curve>();
                            for (int x = startingSegment; x < numberOfSegments; ++x)
                            {
                                newLoop.Add(curves[x]);
                            }
                            for (int y = 0; y < startingSegment; ++y)
                            {
                                newLoop.Add(curves[y]);
                            }
                            // If the rotated loop reports a plane normal opposite to the original
                            // (dot product near -1), the loop is flipped and the hook normal
                            // negated so the bar keeps its former side.
                            Plane originalPlane = barData.orderedLoop.GetPlane();
                            barData.orderedLoop = CurveLoop.Create(newLoop);
                            Plane rearrangedPlane = barData.orderedLoop.GetPlane();
                            if (originalPlane != null && rearrangedPlane != null)
                            {
                                var retVal = originalPlane.Normal.DotProduct(rearrangedPlane.Normal);
                                if (MathComparisonUtils.IsAlmostEqual(retVal, -1))
                                {
                                    barData.hookNormal = barData.hookNormal * -1;
                                    barData.orderedLoop.Flip();
                                }
                            }
                            allBarData[i] = barData;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
