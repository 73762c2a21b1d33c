/*
 * Exposes reinforcement helpers as static methods, and most of them pass their arguments straight
 * to ReinforcementUtils or to a member of a Revit API object. A few reshape the call on the way:
 * an out parameter is returned as a tuple, the RVT filleting option is mapped to
 * ReinforcementFilletingOptions, and splice info is built before it is attached. Some logic lives
 * here itself. It wraps geometry as augmentation objects for externally tagged non-BReps, and
 * copies listening dimension data into ListeningDimensionInfo records. It also finds a matching
 * rebar constraint by comparing targets and tells spiral and lapped-circle rebar apart. The class
 * has no fields, so calls share no state and need no order.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ReinforcementUtilities
{
    //This class contain wrapper for public APIs by DesignAutomation
    public static class ReinfUtilitiesWrapper
    {
        //-----------------------------------------------------------------------------------------
        public static IList<Curve> AddHooksToCurves(Document document, IList<Curve> curveChain, RebarBendData rebarBendData, RebarShapeMultiplanarDefinition pMultiplanarDefinition)
        {
            // Pure delegation, as with most members here; any checking of the arguments or failure
            // behavior comes from ReinforcementUtils.
            return ReinforcementUtils.AddHooksToCurves(document, curveChain, rebarBendData, pMultiplanarDefinition);
        }
        //----------------------------------------------------------------------------
        public static Curve ComputeFilletBetweenCurves(Curve firstCurve, Curve secondCurve, double filletRadius)
        {
            return ReinforcementUtils.ComputeFilletBetweenCurves(firstCurve, secondCurve, filletRadius);
        }
        //-----------------------------------------------------------------------------------

        public static (bool foundNormal, XYZ normal) GetBarBendingPlaneNormalAtIndex(Element reinforcementElement, int barPositionIndex)
        {
            // ReinforcementUtils reports the normal through an out parameter, and this method
            // repacks the flag and the normal into one tuple; when found is false, normal is
            // whatever the out call left in it.
            bool found = ReinforcementUtils.GetBarBendingPlaneNormalAtIndex(reinforcementElement, barPositionIndex, out XYZ normal);
            return (found, normal);
        }
        //-----------------------------------------------------------------
        public static RebarBendData GetBendDataAtIndex(Element reinforcementElement, int barPositionIndex)
        {
            return ReinforcementUtils.GetBendDataAtIndex(reinforcementElement, barPositionIndex);
        }
        //--------------------------------------------------------------------------------------------

        public static ElementId GetEndTreatmentAtIndexAtEnd(Element reinforcementElement, int barPositionIndex, int end)
        {
            return ReinforcementUtils.GetEndTreatmentAtIndexAtEnd(reinforcementElement, barPositionIndex, end);
        }
        //------------------------------------------------------------------------------------------------------------------
        public static void AddGeometryObjectToExternallyTaggedNonBReps(ExternallyTaggedNonBReps container, ExternalGeometryId geometryId, GeometryObject geometryObject, bool referencable)
        {
            // The augmentation object is first given the Annotation usage; only when referencable
            // is true is SetUsage called again with Referencing, and the object is added to the
            // container after that.
            AugmentationGeometryObject augGeom = new AugmentationGeometryObject(geometryId, geometryObject);
            augGeom.SetUsage(ExternallyTaggedNonBRepUsage.Annotation);
            if (referencable)
            {
                augGeom.SetUsage(ExternallyTaggedNonBRepUsage.Referencing);
            }

            container.Add(augGeom);
        }

        public static void AddGeometryObjectsToExternallyTaggedNonBReps(ExternallyTaggedNonBReps container, ExternalGeometryId geometryId, IList<GeometryObject> geometryObject, bool referencable)
        {
            // Same as the single-object overload, but the whole list is wrapped under one
            // ExternalGeometryId, so it goes into the container as a single augmentation entry.
            AugmentationGeometryObject augGeom = new AugmentationGeometryObject(geometryId, geometryObject);
            augGeom.SetUsage(ExternallyTaggedNonBRepUsage.Annotation);
            if (referencable)
            {
                augGeom.SetUsage(ExternallyTaggedNonBRepUsage.Referencing);
            }

            container.Add(augGeom);
        }
        //-----------------------------------------------------------------------------------------------
        public static void AddGeometryForCenterlinesForViewToExternallyTaggedNonBReps(ExternallyTaggedNonBReps container, ExternalGeometryId geometryId, IList<Curve> curves, View view, Element reinforcementElement, int barPositionIndex, ElementId projectionGraphicsStyle, ElementId cutGraphicsStyle,
            bool testInViewVisibility, bool drawRibbon)
        {
            // ReinforcementUtils builds the bar's centerline geometry for this view using the
            // projection and cut graphics styles.
            GeometryObject geometryObject = ReinforcementUtils.GetFullGeometryForCenterlinesForView(curves, view, reinforcementElement, barPositionIndex, projectionGraphicsStyle, cutGraphicsStyle,
                testInViewVisibility, drawRibbon);

            // Referencable is passed as true here, so centerline geometry always gets the
            // Referencing usage call as well as Annotation.
            AddGeometryObjectToExternallyTaggedNonBReps(container, geometryId, geometryObject, true);

        }
        //----------------------------------------------------------------------------------------------------

        public static ElementId GetHookAtIndexAtEnd(Element reinforcementElement, int barPositionIndex, int end)
        {
            return ReinforcementUtils.GetHookAtIndexAtEnd(reinforcementElement, barPositionIndex, end);
        }
        //-------------------------------------------------------------------------
        public static double GetHookLengthAtIndex(Element reinforcementElement, int barPositionIndex, int end)
        {
            return ReinforcementUtils.GetHookLengthAtIndex(reinforcementElement, barPositionIndex, end);
        }
        //------------------------------------------------------------------------------------------------------------------------------
        public static double GetTerminationRotationAngleAtIndexAtEnd(Element reinforcementElement, int barPositionIndex, int end)
        {
            return ReinforcementUtils.GetTerminationRotationAngleAtIndexAtEnd(reinforcementElement, barPositionIndex, end);
        }
        //------------------------------------------------------------------------------------------------------------
        public static ParameterValue GetParameterValueAtIndex(Element reinforcementElement, int barPositionIndex, ElementId parameterId)
        {
            return ReinforcementUtils.GetParameterValueAtIndex(reinforcementElement, barPositionIndex, parameterId);
        }
        //-----------------------------------------------------------------
        public static ElementId GetRebarShapeIdAtIndex(Element reinforcementElement, int barPositionIndex)
        {
            return ReinforcementUtils.GetRebarShapeIdAtIndex(reinforcementElement, barPositionIndex);
        }
        //------------------------------------------------------------------------
        public static IList<Curve> GetReinforcementCurvesAsInFamily(Element reinforcementElement, bool suppressHooks, RVTReinforcementFilletingOptions filletingOption,
            MultiplanarOption multiplanarOption, int barPositionIndex)
        {
            // The RVT filleting option is translated before delegating;
            // toReinforcementFilletingOptions holds the mapping.
            return ReinforcementUtils.GetReinforcementCurvesAsInFamily(reinforcementElement, suppressHooks, toReinforcementFilletingOptions(filletingOption),
                multiplanarOption, barPositionIndex);
        }
        //------------------------------------------------------------------------------------------------------------
        public static IList<Curve> GetTransformedCenterlineCurvesAtIndex(Element reinforcementElement, bool adjustForSelfIntersection, bool suppressHooks, RVTReinforcementFilletingOptions filletingOption,
            MultiplanarOption multiplanarOption, int barPositionIndex)
        {
            // Uses the same filleting translation as GetReinforcementCurvesAsInFamily and passes
            // the self-intersection flag through unchanged.
            return ReinforcementUtils.GetTransformedCenterlineCurvesAtIndex(reinforcementElement, adjustForSelfIntersection, suppressHooks, toReinforcementFilletingOptions(filletingOption),
                multiplanarOption, barPositionIndex);
        }
        //----------------------------------------------------------------------------------------------------------

        public static bool RebarShapeMatchesCurvesOfOneBar(RebarShape rebarShape, Autodesk.Revit.DB.Element reinforcementElement, int barPositionIndex)
        {
            return ReinforcementUtils.RebarShapeMatchesCurvesOfOneBar(rebarShape, reinforcementElement, barPositionIndex);
        }
        //-----------------------------------------------------------------------------------------------
        private static ReinforcementFilletingOptions toReinforcementFilletingOptions(RVTReinforcementFilletingOptions options)
        {
            // IncludeDrawnArcs maps to IncludeDrawnArcs and UntrimmedSegments maps to None; every
            // other value falls through to IncludeComputedArcs, so an unlisted option produces
            // computed fillets rather than an error.
            if (options == RVTReinforcementFilletingOptions.IncludeDrawnArcs)
            {
                return ReinforcementFilletingOptions.IncludeDrawnArcs;
            }
            else if (options == RVTReinforcementFilletingOptions.UntrimmedSegments)
            {
                return ReinforcementFilletingOptions.None;
            }
            else
            {
                return ReinforcementFilletingOptions.IncludeComputedArcs;
            }
        }

        //--------------------------------------------------------------------------------------------
        public static bool HasOnlyPerpendicularSegments(this RebarShape shape)
        {
            // Declared as an extension method so the shape property can be read with method-call
            // syntax.
            return shape.HasOnlyPerpendicularSegments;
        }

        public static Curve GetReferenceLineForMeasuringSegment(int segmentIdx, bool atStart, IList<Curve> centerlines, XYZ barPlaneNormal, double barDiameter,  double outOfPlaneBendDiameter,
             ElementId hookAtStart, ElementId hookAtEnd)
        {
            return ReinforcementUtils.GetReferenceLineForMeasuringSegment(segmentIdx, atStart, centerlines, barPlaneNormal, barDiameter, outOfPlaneBendDiameter, hookAtStart, hookAtEnd);
        }

        //-----------------------------------------------------------
        public static IList<ListeningDimensionInfo> GetListeningDimensionInfos(RebarShape shape)
        {
            IList<ListeningDimensionInfo> result = new List<ListeningDimensionInfo>();
            // Only segment-based shape definitions can be passed to GetListeningDimensions; for
            // any other definition, such as one by arc, the method returns the empty list rather
            // than null.
            var shapeDef = shape.GetRebarShapeDefinition() as RebarShapeDefinitionBySegments;
            if (shapeDef is null) return result;

            IList<RebarShapeListeningDimension> histogram = ReinforcementUtils.GetListeningDimensions(shapeDef);
            foreach (var c in histogram)
            {
                // Null entries are skipped, so the result can hold fewer items than
                // GetListeningDimensions returned.
                if (c is not null)
                {
                    ListeningDimensionInfo dimInfo = new ListeningDimensionInfo();
                    // For vertex id, edge id, end reference type and reference on edge, index 0
                    // fills the AtStart field and index 1 fills the AtEnd field; paramId and
                    // dimDir take one value per dimension.
                    dimInfo.paramId = c.GetParamId();
                    dimInfo.vertexIdAtStart = c.GetVertexId(0);
                    dimInfo.vertexIdAtEnd = c.GetVertexId(1);
                    dimInfo.edgeIdAtStart = c.GetEdgeId(0);
                    dimInfo.edgeIdAtEnd = c.GetEdgeId(1);
                    dimInfo.dimDir = c.GetDir();
                    dimInfo.refTypeAtStart = c.GetEndRefType(0);
                    dimInfo.refTypeAtEnd = c.GetEndRefType(1);
                    dimInfo.refOnEgdeAtStart = c.GetEnd(0);
                    dimInfo.refOnEgdeAtEnd = c.GetEnd(1);
                    result.Add(dimInfo);
                }
            }
            return result;
        }
        //----------------------------------------------------------------------------------------
        public static bool DoesBarExistAtPosition(Element reinforcementElement, int barPositionIndex)
        {
            // Whether a bar exists at a position is answered by IsBarIncluded.
            return ReinforcementUtils.IsBarIncluded(reinforcementElement, barPositionIndex);
        }
        //--------------------------------------------------------------------------------
        public static int GetNumberOfBarPositions(Element reinforcementElement)
        {
            return ReinforcementUtils.GetNumberOfBarPositions(reinforcementElement);
        }
        //---------------------------------------------------------------------------------------
        public static void SetSpliceInfo(Rebar parentRebar, ElementId childRebarId, int parentRebarEnd,
                                              bool spliceDirParallelToDistribPath, ElementId spliceTypeId,
                                              RebarSplicePosition spliceLinePos)
        {
            // The splice info is built from the child rebar id, direction flag, splice type and
            // line position, then attached to the given end of the parent rebar.
            parentRebar.SetSpliceInformation(RebarSplice.CreateSpliceInfo(childRebarId, spliceDirParallelToDistribPath, spliceTypeId, spliceLinePos),
                                               parentRebarEnd);
        }
        //---------------------------------------------------------------------------------------
        public static void SetNullSpliceInfo(Rebar parentRebar, int parentRebarEnd)
        {
            // Passes null in place of a RebarSplice for that end of the parent rebar.
            parentRebar.SetSpliceInformation(null, parentRebarEnd);
        }
        //--------------------------------------------------------------
        public static bool IsSpliceDirectionParallelToDistributionPath(RebarSplice spliceInfo)
        {
            return spliceInfo.SpliceDirParallelToDistribPath;
        }
        //---------------------------------------------------------
        public static ElementId GetCrankAtIndexAtEnd(Element reinforcementElement, int barPositionIndex, int end)
        {
            return ReinforcementUtils.GetCrankAtIndexAtEnd(reinforcementElement, barPositionIndex, end);
        }
        //-------------------------------------------------------------
        public static IList<Curve> AddCrankToCurves(IList<Curve> curveChain, RebarBendData rebarBendData)
        {
            return ReinforcementUtils.AddCrankToCurves(curveChain, rebarBendData);
        }
        //-----------------------------------------------------------------------------
        public static RebarBendData ScaleCrankDimensions(RebarBendData rebarBendData, double scalingFactor, double filletRadius)
        {
            return ReinforcementUtils.ScaleCrankDimensions(rebarBendData, scalingFactor, filletRadius);
        }
        //-------------------------------------------------------------------
        public static double GetCrankLength(Element reinforcementElement, int end)
        {
            return ReinforcementUtils.GetCrankStraightLengthAtEnd(reinforcementElement, end);
        }
        //-------------------------------------------------------------------
        public static double GetCrankStraightLength(Element reinforcementElement, int end)
        {
            return ReinforcementUtils.GetCrankLengthAtEnd(reinforcementElement, end);
        }
        //-----------------------------------------------------

        public static RebarConstraint FindMatchingTargetConstraint(RebarConstraint originalConstr, IList<RebarConstraint> possibleConstraints)
        {
            // Candidates are tested in list order and the first one whose targets match is
            // returned, so later duplicates are never looked at. The result is null when none
            // match or the list is empty. The returned candidate may have been modified in place.
            foreach (RebarConstraint constr in possibleConstraints)
            {
                if (AreConstraintTargetsTheSame(originalConstr, constr))
                { 
                    // Settings are copied onto the candidate only when the original's target
                    // element is a Rebar and the candidate is a rebar-to-rebar constraint that
                    // does not target a bar bend or hook bend; otherwise the match is returned
                    // unchanged.
                    Rebar targetRebar = originalConstr.GetTargetElement() as Rebar;
                    if (targetRebar is not null && constr.IsToOtherRebar() && !constr.TargetIsBarBend() && !constr.TargetIsHookBend())
                    {
                        // The binding-handle flag is not copied when the target rebar uses a
                        // perimeter layout and the original constraint is an opposite-edge offset.
                        if (!(targetRebar.LayoutRule == RebarLayoutRule.Perimeter && originalConstr.GetTargetRebarConstraintType() == TargetRebarConstraintType.OppositeEdgeOffset))
                        {
                            constr.SetToBindHandleWithTarget(originalConstr.IsBindingHandleWithTarget());
                        }
                        // Clear bar spacing is copied only for constraints that do not constrain
                        // the rebar ends.
                        if (!constr.ConstrainsRebarEnds())
                        {
                            constr.SetToUseClearBarSpacing(originalConstr.IsUsingClearBarSpacing());
                        }
                        // Once the rebar conditions above hold, the distance to the target rebar
                        // is copied in every case.
                        constr.SetDistanceToTargetRebar(originalConstr.GetDistanceToTargetRebar());
                    }
                    return constr;
                }
            }
            return null;
        }
        //---------------------------------------------------------
        private static bool AreConstraintTargetsTheSame(RebarConstraint rc1, RebarConstraint rc2)
        {

            // A null on either side counts as no match instead of throwing.
            if (rc1 is null || rc2 is null) return false;

            // The cheap checks come first: target count, constraint type and target element id
            // must all be equal.
            if (rc1.NumberOfTargets != rc2.NumberOfTargets) return false;
            if (rc1.GetConstraintType() != rc2.GetConstraintType()) return false;

            if (rc1.GetTargetElement().Id != rc2.GetTargetElement().Id) return false;
            // Which of the extra checks run is decided by rc1's flags alone.
            if (rc1.IsToOtherRebar())
            {
                if (rc1.GetTargetRebarConstraintType() != rc2.GetTargetRebarConstraintType()) return false;
                // A constraint whose target is a hook bend or bar bend never counts as the same,
                // even when it is compared with itself.
                if (rc1.TargetIsHookBend() || rc1.TargetIsBarBend()) return false;
                // Edge numbers are compared only when the target constraint type is an edge type.
                if (rc1.TargetRebarConstraintTypeIsEdge() && rc1.GetTargetRebarEdgeNumber() != rc2.GetTargetRebarEdgeNumber()) return false;
            }
            if (rc1.IsToHostFaceOrCover())
            {
                // Each target j is compared in turn. The cover types must be both null or both
                // non-null, and the cover distances must be almost equal. The host face type,
                // reference element id, reference type and linked element id must all be
                // identical.
                for (int j = 0; j < rc1.NumberOfTargets; j++)
                {
                    if (rc1.GetTargetCoverType(j) == null && rc2.GetTargetCoverType(j) != null || rc1.GetTargetCoverType(j) != null && rc2.GetTargetCoverType(j) == null) return false;

                    // The check above ensures that rc2's cover type is non-null here whenever
                    // rc1's is, so reading its CoverDistance is reached only with both present.
                    if (rc1.GetTargetCoverType(j) != null && !rc1.GetTargetCoverType(j).CoverDistance.IsAlmostEqual(rc2.GetTargetCoverType(j).CoverDistance)) return false;
                    if (rc1.GetRebarConstraintTargetHostFaceType(j) != rc2.GetRebarConstraintTargetHostFaceType(j)) return false;
                    if (rc1.GetTargetHostFaceReference(j).ElementId != rc2.GetTargetHostFaceReference(j).ElementId) return false;
                    if (rc1.GetTargetHostFaceReference(j).ElementReferenceType != rc2.GetTargetHostFaceReference(j).ElementReferenceType) return false;
                    if (rc1.GetTargetHostFaceReference(j).LinkedElementId != rc2.GetTargetHostFaceReference(j).LinkedElementId) return false;
                }
            }
            if (rc1.IsToCover())
            {
                // The distances are compared within a tolerance through MathComparisonUtils rather
                // than for exact equality.
                if (!MathComparisonUtils.IsAlmostEqual(rc1.GetDistanceToTargetCover(), rc2.GetDistanceToTargetCover())) return false;
            }
            if (rc1.IsFixedDistanceToHostFace())
            {
                if (!MathComparisonUtils.IsAlmostEqual(rc1.GetDistanceToTargetHostFace(), rc2.GetDistanceToTargetHostFace())) return false;
            }
            // Reached only when every check that applies to rc1 has passed.
            return true;
        }

        //-----------------------------------------------------
        public static ElementId GetParamDefinedBySpiralHeightFormula(RebarShape shape)
        {
            return shape.GetParamDefinedBySpiralHeightFormula();
        }
        //------------------------
        public static ElementId GetParamDefinedBySpiralPitchFormula(RebarShape shape)
        {
            return shape.GetParamDefinedBySpiralPitchFormula();

        }
        //---------------------------------------------------------------
        public static ElementId GetParamDefinedBySpiralDiameterFormula(RebarShape shape)
        {
            return shape.GetParamDefinedBySpiralDiameterFormula();

        }
        //------------------------------------------------
        public static bool isDefaultFFRForPlacingAlong3dPath(Document doc, ElementId rebarId)
        {
            return ReinforcementUtils.IsDefaultFFRForPlacingAlong3dPath(doc, rebarId);

        }
        //-----------------------------------------------------------------------------------------
        public static bool IsRebarFreeFromWithAllBarsInSamePlane(Rebar rebar, out Plane plane)
        {
            // An out plane with normal BasisZ through the origin is created, and that same plane
            // object is handed to the rebar method and returned to the caller.
            plane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero);
            return rebar.IsRebarFreeFromWithAllBarsInSamePlane(plane);
        }
        //-------------------------------------------------------
        public static Plane GetViewCutPlane(View view)
        {
            return ReinforcementUtils.GetViewCutPlane(view);
        }
        //-----------------------------------------------------------
        public static bool AreOrientationOptionsChanged(RebarUpdateCurvesData updateData)
        {
            return updateData.AreOrientationOptionsChanged;
        }
        //----------------------------------------
        public static void SetTerminationOrientation(RebarUpdateCurvesData updateData, int barEnd, RebarTerminationOrientation orientation)
        {
            updateData.SetTerminationOrientation(barEnd, orientation);
        }
        //--------------------------------------------------
        public static int GetClosestBarVisibleInView(Rebar rebar, View view)
        {
            // The value comes from GetClosestBarIndexInView and is a bar index.
            return ReinforcementUtils.GetClosestBarIndexInView(rebar, view);
        }
        //------------------
        public static XYZ ComputeInteriorDirectionForLappedCircleOrSpiral(Rebar rebarTarget, int barIndex)
        {
            return ReinforcementUtils.ComputeInteriorDirectionForLappedCircleOrSpiral(rebarTarget, barIndex);
        }
        //-------------------------------------------
        public static void SetNewConstraint(RebarConstraint newConstraint, RebarCurvesData curvesData)
        {
            curvesData.SetNewPreferredConstraint(newConstraint);
        }
        //------------------------------------------------
        public static void PostRemoveSpliceError(RebarTrimExtendData trimExtendData)
        {
            trimExtendData.PostRemoveSpliceError();
        }
        //-------------------------------------------------------

        public static XYZ GetPointToDeterminePositionFromPath(ComputationDataFor3DPathSet compData)
        {
            return compData.GetPointToDeterminePositionFromPath();
        }
        //-----------------------
        public static void SetPointToDeterminePositionFromPath(RebarCurvesData curvesData, XYZ point)
        {
            curvesData.SetPointToDeterminePositionFromPath(point);
        }
        //--------------------
        public static int GetKnownTotalNumberOfBars(Rebar rebar)
        {
            return rebar.GetKnownTotalNumberOfBars();
        }
        //-------------------------------------------------------------------------------
        /// <summary>
        ///      Determine whether the rebar is a spiral rebar
        /// </summary>
        /// <param name="rebar">   Rebar element </param>
        public static bool isSpiral(Rebar rebar)
        {
            // Only shape-driven rebar with exactly one rebar shape is tested further; free-form
            // rebar and rebar with several shapes return false.
            if (!rebar.IsRebarShapeDriven())
            {
                return false;
            }
            IList<ElementId> allRebarShapeIds = rebar.GetAllRebarShapeIds();

            if (allRebarShapeIds.Count != 1)
            {
                return false;
            }
            RebarShape shape = rebar.Document.GetElement(allRebarShapeIds[0]) as RebarShape;

            // The shape must be defined by arc; any other definition returns false before the arc
            // type is read.
            RebarShapeDefinitionByArc shapeDefByArc = shape.GetRebarShapeDefinition() as RebarShapeDefinitionByArc;
            if (shapeDefByArc is null)
            {
                return false;
            }
            // True only for the Spiral arc type, so a lapped-circle definition gives false.
            return shapeDefByArc.Type == RebarShapeDefinitionByArcType.Spiral;
        }
        //--------------------
        public static bool isLappedCircle(Rebar rebar)
        {
            // Shape-driven rebar is judged from its single shape definition, as in isSpiral, but
            // the test is for the LappedCircle type.
            if (rebar.IsRebarShapeDriven())
            {
                IList<ElementId> allRebarShapeIds = rebar.GetAllRebarShapeIds();

                if (allRebarShapeIds.Count != 1)
                {
                    return false;
                }
                RebarShape shape = rebar.Document.GetElement(allRebarShapeIds[0]) as RebarShape;

                RebarShapeDefinitionByArc shapeDefByArc = shape.GetRebarShapeDefinition() as RebarShapeDefinitionByArc;
                if (shapeDefByArc is null)
                {
                    return false;
                }
                return shapeDefByArc.Type == RebarShapeDefinitionByArcType.LappedCircle;
            }
            else //determine if it is a lapped circle or spiral from curves
            {
                // For free-form rebar, every bar position must pass the curve test and any failing
                // position returns false at once; a rebar with no positions skips the loop and
                // returns true.
                for (int position = 0; position < rebar.NumberOfBarPositions; position++)
                {
                    // Hooks and bend radii are suppressed and all multiplanar curves are included,
                    // so only the main bar curves are checked.
                    IList<Curve> curves = rebar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeAllMultiplanarCurves, position);

                    // At least two curves are required, so a chain with a single curve is
                    // rejected.
                    if (curves.Count < 2)
                    {
                        return false;
                    }

                    // Every curve, starting with the first, must be an Arc; a line anywhere in the
                    // chain returns false.
                    Arc arc0 = curves[0] as Arc;
                    if (arc0 == null)
                    {
                        return false;
                    }

                    // The running total starts from the first arc's Length and then adds each
                    // later arc's ApproximateLength.
                    double chainLength = arc0.Length;
                    for (int i = 1; i < curves.Count; i++)
                    {
                        Arc arcI = curves[i] as Arc;
                        if (arcI == null)
                        {
                            return false;
                        }

                        // All arcs should have the same center and radius
                        if (!arc0.Radius.IsAlmostEqual(arcI.Radius))
                        {
                            return false;
                        }
                        if (!arc0.Center.IsAlmostEqualTo(arcI.Center))
                        {
                            return false;
                        }

                        chainLength += arcI.ApproximateLength;
                    }

                    // The sum of the length of all arcs should be more than circumference of one ring.

                    if (MathComparisonUtils.IsLessThan(chainLength, 2.0 * Math.PI * arc0.Radius))
                    {
                        // The arcs must together cover at least one full ring. For example, a
                        // radius of 1 gives a circumference of about 6.283, so two arcs of 3.0 sum
                        // to 6.0 and fail, while two arcs of 3.2 sum to 6.4 and pass.
                        return false;
                    }
                }
            }
            // Reached only on the free-form path once every position has passed, since the
            // shape-driven branch always returns earlier.
            return true;
        }
        //-------------------------------------------------
        public static IList<XYZ> IntersectSurfaceWithCurve(Surface surf, Curve curve)
        {
            return ReinforcementUtils.IntersectSurfaceWithCurve(surf, curve);
        }

    }
}
