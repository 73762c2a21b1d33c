using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.DB.Structure;
using RebarSplice.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RebarSplice
{
    /// <summary>
    /// This class represents the custom implementation of spice information for freeform rebar.
    /// Using this splice information, freeform rebar can perform splice operations like: 
    /// 1. Morphed splice 
    /// 2. Unify of morphed splice rebar
    /// 3. Inherit constraints from other rebar during morphed splice
    /// 4. Update shifted bar in morphed spice
    /// 5. Update constraint of rebar 
    /// </summary>
    public class RebarMorphedSpliceServer : IRebarSpliceServer
    {
        /// <summary>
        /// Carry out morphed splice on rebar and return list of rebar Ids.
        /// If rebar cannot be spliced then return empty list. 
        /// </summary>
        /// <param name="doc">The document of rebar</param>
        /// <param name="rebarToSpliceId">ElementId of rebar to splice</param>
        /// <param name="spliceOptions">The rebar splice options containing lengths and types</param>
        /// <param name="spliceGeometries">The rebar splice geometries containing origin and normal of spliced rebar</param>
        /// <returns>List of spliced rebar</returns>
        public IList<ElementId> SpliceRebar(Document doc, ElementId rebarToSpliceId, RebarSpliceOptions spliceOptions, IList<RebarSpliceGeometry> spliceGeometries)
        {
            // The working list starts with the input bar; each successful split replaces one id
            // with the two new halves, so after n geometries it can hold up to n+1 ids.
            IList<ElementId> splicedRebarIds = new List<ElementId>() {rebarToSpliceId};

            using (SubTransaction subTransaction = new SubTransaction(doc))
            {
                subTransaction.Start();

                // Each splice geometry is tried against every bar produced so far, because only
                // the piece that crosses that plane can be split by it.
                for (int spliceIndex = 0; spliceIndex <  spliceGeometries.Count; spliceIndex++)
                {
                    foreach (ElementId splicedRebarId in splicedRebarIds)
                    {
                        Rebar splicedRebar = doc.GetElement(splicedRebarId) as Rebar;

                        // Pieces that fail the splice check are skipped silently; a geometry that
                        // fits no piece leaves the list unchanged.
                        if (splicedRebar != null && RebarSpliceUtils.CanRebarBeSpliced(splicedRebar, spliceOptions, spliceGeometries[spliceIndex]) == RebarSpliceError.NoError)
                        {
                            // A null result or a result with other than two ids means this piece
                            // was not split, and the next piece is tried.
                            var spliceRebarResult = spliceFreeFromRebar(splicedRebar, spliceOptions, spliceGeometries[spliceIndex]);
                            if (spliceRebarResult != null && spliceRebarResult.Count == 2)
                            {
                                // Changing the list ends the foreach enumeration, so the break
                                // right after this is required; without it the enumerator throws
                                // on its next step.
                                splicedRebarIds.Remove(splicedRebarId);
                                splicedRebarIds.Add(spliceRebarResult[0]);
                                splicedRebarIds.Add(spliceRebarResult[1]);
                                break;
                            }
                        }
                    }
                }
                
                // return empty list if we didn't succeed splicing the rebar we passed in
                if (splicedRebarIds.Count == 1 && splicedRebarIds[0] == rebarToSpliceId) return new List<ElementId>();

                // The commit is reached only when at least one split succeeded; on the early empty
                // return the subtransaction is disposed without commit.
                subTransaction.Commit();
            }

            return splicedRebarIds;
        }

        /// <summary>
        /// Transform lap position of one spliced free form rebar to another spliced free for rebar
        /// </summary>
        /// <param name="doc">The document</param>
        /// <param name="sourceRebarId">Id of spliced rebar to copy lap position transform from</param>
        /// <param name="sourceEnd">End 0 or 1 of rebar to copy lap position from.</param>
        /// <param name="targetRebarId">Id of spliced rebar to apply lap position transform to</param>
        /// <param name="targetEnd">End 0 or 1 of rebar to apply to</param>
        /// <param name="transform">Transform to apply</param>
        /// <returns></returns>
        public bool TransformLapPosition(Document doc, ElementId sourceRebarId, int sourceEnd, ElementId targetRebarId, int targetEnd, Transform transform)
        {
            // Both the source end and the target end get the transformed surface.
            Func<Document, ElementId, int, Transform, bool> TransformSurface = (Document doc, ElementId rebarId, int rebarEnd, Transform transform) =>
            {
                Rebar rebar = doc.GetElement(rebarId) as Rebar;

                if (rebar == null) return false;

                RebarConstraintsManager manager = rebar.GetRebarConstraintsManager();

                if (manager == null) return false;

                // Choose the first handle that corresponds to the given end.
                RebarConstrainedHandle rebarEndHandle = manager.GetAllHandles().FirstOrDefault(handle => rebarEnd == 0 ? handle.GetHandleType() == RebarHandleType.StartOfBar : handle.GetHandleType() == RebarHandleType.EndOfBar);

                // If no handles found then handle null accordingly.
                if (rebarEndHandle == null) return false;

                // Retrieve preferred constraint for target end, preferred constraint is a constraint to surface 
                RebarConstraint constraint = manager.GetPreferredConstraintOnHandle(rebarEndHandle);

                // Only ends held by a surface constraint can be moved; host-face, cover and edge
                // constraints leave the method returning false.
                if (constraint == null || !constraint.IsToSurface()) return false;

                // get existing surface and project it onto splice surface
                Plane targetSurface = constraint.GetSurfaceForConstraintToSurface() as Plane;

                // Non-planar surfaces are rejected because the new constraint is built from a
                // plane's normal and origin.
                if (targetSurface == null) return false;

                // The normal is mapped with OfVector so the transform's translation does not shift
                // it, and the origin with OfPoint so it does.
                var projectedNormal = transform.OfVector(targetSurface.Normal);
                var projectedOrigin = transform.OfPoint(targetSurface.Origin);

                // The new plane replaces the preferred constraint on that end handle.
                RebarConstraint surfaceConstraint = RebarConstraint.CreateConstraintToSurface(rebarEndHandle, Plane.CreateByNormalAndOrigin(projectedNormal, projectedOrigin));
                manager.SetPreferredConstraint(surfaceConstraint);

                return true;
            };

            // transform spliced rebar
            if (!TransformSurface(doc, sourceRebarId, sourceEnd, transform))
            {
                return false;
            }

            if (!TransformSurface(doc, targetRebarId, targetEnd, transform))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Unify morphed spliced rebar and returns unify rebar
        /// </summary>
        /// <param name="doc">The document</param>
        /// <param name="firstRebarId">The first rebar to unify</param>
        /// <param name="secondRebarId">The second rebar to unify</param>
        /// <returns>The unify splice rebar</returns>
        public ElementId UnifyRebars(Document doc, ElementId firstRebarId, ElementId secondRebarId)
        {
            ElementId unifiedRebarId = ElementId.InvalidElementId;

            using (SubTransaction subTransaction = new SubTransaction(doc))
            {
                subTransaction.Start();

                // Get the first rebar and determine the spliced chain  to ensure order of spliced chain
                Rebar firstRebar = doc.GetElement(firstRebarId) as Rebar;
                // The chain order decides which bar is treated as "first", so its end and its
                // properties win on the unified bar.
                var spliceChain = RebarSpliceUtils.GetSpliceChain(firstRebar);

                // rearrange second and first rebars in correct topological order
                if (spliceChain.IndexOf(firstRebarId) < spliceChain.IndexOf(secondRebarId))
                {
                    // After the swap, firstRebarId is whichever of the two comes later in the
                    // chain, or the second when neither is found, because IndexOf then returns -1
                    // for both.
                    var temp = firstRebarId;
                    firstRebarId = secondRebarId;
                    secondRebarId = temp;
                }

                // Copy the first rebar and move to unify. Creates a new rebar with properties of first rebar but location of second rebar.
                var rebarCopyIds = ElementTransformUtils.CopyElement(doc, firstRebarId, XYZ.Zero).ToList();

                // A copy that produced zero or several elements is rejected before any properties
                // are changed.
                if (rebarCopyIds == null || rebarCopyIds.Count != 1)
                {
                    // This return skips commit, so disposing the subtransaction discards the copy.
                    return ElementId.InvalidElementId;
                }

                unifiedRebarId = rebarCopyIds[0];

                var unifiedRebar = doc.GetElement(unifiedRebarId) as Rebar;
                // The copy's id is held apart from this element, which is the bar chosen above
                // after the swap.
                var firstRebar1 = doc.GetElement(firstRebarId) as Rebar;
                var secondRebar = doc.GetElement(secondRebarId) as Rebar;

                // Initialize smaller bar type reference.
                RebarBarType smallerType = doc.GetElement(firstRebar1.GetTypeId()) as RebarBarType;

                // Find the smaller rebar bar type based on diameter.
                var secondRebarType = doc.GetElement(secondRebar.GetTypeId()) as RebarBarType;

                // Both bar types have to resolve before diameters can be compared.
                if (smallerType == null || secondRebarType == null)
                {
                    // Rollback the subtransaction if bar types could not be resolved.
                    subTransaction.RollBack();
                    return ElementId.InvalidElementId;
                }

                // The unified bar keeps the first bar's type unless the second's model diameter is
                // strictly smaller; equal diameters keep the first.
                ElementId smallerBarTypeId = smallerType.Id;

                if (MathComparisonUtils.IsLessThan(secondRebarType.BarModelDiameter, smallerType.BarModelDiameter))
                {
                    smallerBarTypeId = secondRebarType.Id;
                }

                // Set the rebar bar type of spliced free form rebar to smaller rebar bar type
                unifiedRebar.ChangeTypeId(smallerBarTypeId);
                // fix constraints of unify rebar
                int firstRebarEnd = -1;
                // Both stay -1 if the first bar has no splice pointing to the second; the 1 - end
                // arithmetic below then yields 2.
                int firstRebarSpliceEnd = -1;

                // The end of the first bar that laps the second is found, along with which end of
                // the second it meets.
                for (int index = 0; index < 2; index++)
                {
                    var spliceEnd = firstRebar1.GetRebarSplice(index);

                    if (spliceEnd != null && spliceEnd.ConnectedRebarId == secondRebarId)
                    {
                        firstRebarEnd = index;
                        firstRebarSpliceEnd = spliceEnd.ConnectedRebarEnd;
                        break;
                    }
                }

                // The unified bar's free end, 1 - firstRebarEnd, is the first bar's outer end, and
                // firstRebarEnd on the unified bar takes the second bar's outer end.
                Autodesk.Revit.DB.Structure.RebarSplice.ConnectUnifiedRebarToChain(doc, unifiedRebar.Id, firstRebarId, secondRebarId, firstRebarEnd, firstRebarSpliceEnd, 1 - firstRebarEnd, firstRebarEnd);

                // transfer constraints of two spliced rebars to unify
                transferConstraints(firstRebar1, unifiedRebar, 1 - firstRebarEnd, 1 - firstRebarEnd);
                // The second bar's outer end, 1 - firstRebarSpliceEnd, drives the unified bar's
                // end at firstRebarEnd.
                transferConstraints(secondRebar, unifiedRebar, 1 - firstRebarSpliceEnd, firstRebarEnd);

                // transfer all other parameters and constraints of first rebar to unify rebar
                SpliceUtils.resetMovedBars(unifiedRebar);
                // Both ends are cleared first so nothing copied from the first bar's lapped end
                // stays on the unified bar.
                for (int index = 0; index < 2; index++)
                {
                    unifiedRebar.SetHookTypeId(index, ElementId.InvalidElementId);
                    unifiedRebar.SetEndTreatmentTypeId(index, ElementId.InvalidElementId);
                    unifiedRebar.SetCrankTypeId(index, ElementId.InvalidElementId);
                }
                // The outer end of the first bar keeps its hook, end treatment, crank and
                // termination settings.
                unifiedRebar.SetHookTypeId(1 - firstRebarEnd, firstRebar1.GetHookTypeId(1 - firstRebarEnd));
                unifiedRebar.SetEndTreatmentTypeId(1 - firstRebarEnd, firstRebar1.GetEndTreatmentTypeId(1 - firstRebarEnd));
                unifiedRebar.SetCrankTypeId(1 - firstRebarEnd, firstRebar1.GetCrankTypeId(1 - firstRebarEnd));
                unifiedRebar.SetTerminationOrientation(1 - firstRebarEnd, firstRebar1.GetTerminationOrientation(1 - firstRebarEnd));
                unifiedRebar.SetTerminationRotationAngle(1 - firstRebarEnd, firstRebar1.GetTerminationRotationAngle(1 - firstRebarEnd));

                // The other end of the unified bar takes the second bar's outer-end settings, so
                // each end of the unified bar matches the bar it replaces.
                unifiedRebar.SetHookTypeId(firstRebarEnd, secondRebar.GetHookTypeId(1 - firstRebarSpliceEnd));
                unifiedRebar.SetEndTreatmentTypeId(firstRebarEnd, secondRebar.GetEndTreatmentTypeId(1 - firstRebarSpliceEnd));
                unifiedRebar.SetCrankTypeId(firstRebarEnd, secondRebar.GetCrankTypeId(1 - firstRebarSpliceEnd));
                unifiedRebar.SetTerminationOrientation(firstRebarEnd, secondRebar.GetTerminationOrientation(1 - firstRebarSpliceEnd));
                unifiedRebar.SetTerminationRotationAngle(firstRebarEnd, secondRebar.GetTerminationRotationAngle(1 - firstRebarSpliceEnd));

                // The override stays off unless one source bar had it on; either bar turning it on
                // enables it for the whole unified bar.
                unifiedRebar.EnableCrankLengthOverride(false);
                if (firstRebar1.IsCrankLengthOverrideEnabled())
                {
                    unifiedRebar.EnableCrankLengthOverride(true);

                    // Crank values are copied only for an end that actually carries a crank type.
                    if (firstRebar1.GetCrankTypeId(1 - firstRebarEnd) != ElementId.InvalidElementId)
                    {
                        unifiedRebar.SetCrankRatioOverride(1 - firstRebarEnd, firstRebar1.GetCrankRatio(1 - firstRebarEnd));
                        unifiedRebar.SetCrankOffsetLengthOverride(1 - firstRebarEnd, firstRebar1.GetCrankOffsetLength(1 - firstRebarEnd));
                        unifiedRebar.SetCrankLengthOverride(1 - firstRebarEnd, firstRebar1.GetCrankLength(1 - firstRebarEnd));
                    }
                }

                if (secondRebar.IsCrankLengthOverrideEnabled())
                {
                    unifiedRebar.EnableCrankLengthOverride(true);

                    if (secondRebar.GetCrankTypeId(1 - firstRebarSpliceEnd) != ElementId.InvalidElementId)
                    {
                        unifiedRebar.SetCrankRatioOverride(firstRebarEnd, secondRebar.GetCrankRatio(1 - firstRebarSpliceEnd));
                        unifiedRebar.SetCrankOffsetLengthOverride(firstRebarEnd, secondRebar.GetCrankOffsetLength(1 - firstRebarSpliceEnd));
                        unifiedRebar.SetCrankLengthOverride(firstRebarEnd, secondRebar.GetCrankLength(1 - firstRebarSpliceEnd));
                    }
                }

                // Moved bars come only from the first bar; the second bar's moved bar settings are
                // not carried over.
                SpliceUtils.transferMovedBars(firstRebar1, unifiedRebar);
                // reset spliced info for first and second rebars
                firstRebar1.SetSpliceInformation(null, 0);
                firstRebar1.SetSpliceInformation(null, 1);
                secondRebar.SetSpliceInformation(null, 0);
                secondRebar.SetSpliceInformation(null, 1);

                // Regeneration comes before the annotation transfer so the new bar's geometry is
                // current when annotations are rehosted.
                doc.Regenerate();

                // Transfer annotations between rebars.
                RebarSpliceUtils.TransferAnnotationsBetweenRebars(doc, new[] { firstRebar1.Id, secondRebar.Id }, new[] { unifiedRebarId }, false, true);

                // delete the spliced rebars
                doc.Delete(firstRebarId);
                doc.Delete(secondRebarId);

                subTransaction.Commit();
            }

            return unifiedRebarId;
        }

        /// <summary>
        /// Update shifted bar in morphed splice
        /// </summary>
        /// <param name="doc">The document</param>
        /// <param name="rebarId">The shifted bar Id</param>
        /// <param name="barEnd">The shifted bar end</param>
        public void UpdateShiftedBarInSplice(Document doc, ElementId rebarId, int barEnd)
        {
            return;
        }


        /// <summary>
        /// Set preferred constraint on rebar using constraint. This also transfers constraints on spliced rebars
        /// </summary>
        /// <param name="constraint">Constraint to set</param>
        public void SetPreferredConstraint(RebarConstraint constraint)
        {
            // Non-custom handles are the bar's start and end; custom handles are the edge and end
            // handles that get copied along the whole splice chain.
            var initialHandle = constraint.GetRebarConstrainedHandle();
            var manager = initialHandle.GetRebarConstraintsManager();

            if (!initialHandle.IsCustomHandle())
            {
                // The constraint is applied to this bar first; only a planar surface constraint at
                // a spliced end is mirrored onto the connected bar.
                manager.SetPreferredConstraint(constraint);
                if (!constraint.IsToSurface())
                {
                    return;
                }

                Plane desiredPlane = constraint.GetSurfaceForConstraintToSurface() as Plane;
                if (desiredPlane == null)
                {
                    return;
                }

                Rebar rebar = manager.GetRebar();

                // The start handle maps to end 0 and every other handle type maps to end 1.
                var existingSplice = rebar.GetRebarSplice(initialHandle.GetHandleType() == RebarHandleType.StartOfBar ? 0 : 1);

                if (existingSplice == null)
                {
                    return;
                }

                // The lapped end of the connected bar is pinned to the same plane, keeping both
                // bars on one lap plane.
                Rebar splicedRebar = rebar.Document.GetElement(existingSplice.ConnectedRebarId) as Rebar;

                var splicedRebarManager = splicedRebar.GetRebarConstraintsManager();
                RebarConstrainedHandle spliceRebarEndHandle = splicedRebarManager.GetAllHandles().FirstOrDefault(h => (int)h.GetHandleType() ==
                                                                            (existingSplice.ConnectedRebarEnd == 0 ? (int)RebarHandleType.StartOfBar : (int)RebarHandleType.EndOfBar));

                RebarConstraint surfaceConstraint = RebarConstraint.CreateConstraintToSurface(spliceRebarEndHandle, desiredPlane);
                splicedRebarManager.SetPreferredConstraint(surfaceConstraint);

                return;
            }

            Rebar baseRebar = manager.GetRebar();
            // For a custom handle, the same constraint is repeated on every bar in the chain so
            // lapped bars move together.
            var toSpliceRebars = RebarSpliceUtils.GetSpliceChain(baseRebar);


            foreach (var rebarId in toSpliceRebars)
            {
                if (manager.GetRebar().Document.GetElement(rebarId) is Rebar toSpliceRebar)
                {
                    // Get the handle of spliced rebar with handle on second rebar
                    var toSpliceRebarManager = toSpliceRebar.GetRebarConstraintsManager();
                    // The handle is matched by custom tag, so each bar in the chain has to carry a
                    // handle with the same tag.
                    RebarConstrainedHandle toSpliceRebarEndHandle =
                       toSpliceRebarManager.GetAllHandles().FirstOrDefault(h => h.IsCustomHandle() && h.GetCustomHandleTag() == initialHandle.GetCustomHandleTag());

                    // Transfer constraint on edge 
                    if (toSpliceRebarEndHandle.GetCustomHandleTag() == 1)
                    {
                        var edgeProps = constraint.GetConstraintToRebarEdgeProperties();
                        RebarConstraint spliceEndEdgeConstraint = RebarConstraint.CreateConstraintToRebarEdge(toSpliceRebarEndHandle, edgeProps);
                        toSpliceRebarManager.SetPreferredConstraint(spliceEndEdgeConstraint);
                    }
                    else // transfer constraint on end
                    {
                        RebarConstraint spliceEndTargetConstraint = RebarConstraint.CreateConstraintToCustomTarget(toSpliceRebarEndHandle, constraint.GetDistanceToCustomTarget());
                        toSpliceRebarManager.SetPreferredConstraint(spliceEndTargetConstraint);
                    }
                }
            }
        }

        /// <summary>
        /// Determine if spliced connection to rebar can be kept at end based on position of rebar
        /// </summary>
        /// <param name="rebar">Rebar to check</param>
        /// <param name="end">End 0 -> false 1 -> true</param>
        /// <returns>True -> can keep connection, false-> cannot keep connection</returns>
        public bool CanKeepSpliceConnectionAtEnd(Rebar rebar, int end)
        {
            // get splice
            Autodesk.Revit.DB.Structure.RebarSplice splice = rebar.GetRebarSplice(end);

            // An end without a splice has no connection to keep.
            if (splice == null)
            {
                return false;
            }

            // get spliced rebar
            Rebar splicedRebar = rebar.Document.GetElement(splice.ConnectedRebarId) as Rebar;

            var rebarConstraintManager = rebar.GetRebarConstraintsManager();
            var splicedRebarConstraintManager = splicedRebar.GetRebarConstraintsManager();

            if (rebarConstraintManager == null || splicedRebarConstraintManager == null)
            {
                return false;
            }

            // obtain others 
            ElementId otherRebarId = ElementId.InvalidElementId;
            // Both bars have to be driven by an edge constraint to another rebar through the tag 1
            // handle.
            RebarConstrainedHandle rebarEdgeRebarHandle =
            rebarConstraintManager.GetAllHandles().FirstOrDefault(h => h.IsCustomHandle() && h.GetCustomHandleTag() == 1);
            RebarConstrainedHandle splicedRebarEdgeRebarHandle =
            splicedRebarConstraintManager.GetAllHandles().FirstOrDefault(h => h.IsCustomHandle() && h.GetCustomHandleTag() == 1);

            if (rebarEdgeRebarHandle == null || splicedRebarEdgeRebarHandle == null)
            {
                return false;
            }

            RebarConstraint edgeConstraintRebarSpliced = rebarConstraintManager.GetPreferredConstraintOnHandle(rebarEdgeRebarHandle);

            // if these rebar are spliced then they must have other targets
            if (edgeConstraintRebarSpliced == null || !edgeConstraintRebarSpliced.IsToOtherRebar())
            {
                return false;
            }

            // get other rebar
            var edgePropsRebarSpliced = edgeConstraintRebarSpliced.GetConstraintToRebarEdgeProperties();

            // if no edge prop then return false (should be one)
            if (edgePropsRebarSpliced.Count == 0)
            {
                return false;
            }

            RebarConstraint edgeConstraintSplicedRebar = splicedRebarConstraintManager.GetPreferredConstraintOnHandle(splicedRebarEdgeRebarHandle);

            // if these rebar are spliced then they must have other targets
            if (edgeConstraintSplicedRebar == null || !edgeConstraintSplicedRebar.IsToOtherRebar())
            {
                return false;
            }

            // get other rebar
            var edgePropsSplicedRebar = edgeConstraintSplicedRebar.GetConstraintToRebarEdgeProperties();

            // if number of edge properties not same return false
            if (edgePropsRebarSpliced.Count != edgePropsSplicedRebar.Count)
            {
                return false;
            }

            // if all edge properties aren't shared then not fully spliced on that end
            foreach (var edgeProp1 in edgePropsRebarSpliced)
            {
                bool hasSameEdgeProp = false;

                foreach (var edgeProp2 in edgePropsSplicedRebar)
                {
                    if (edgeProp1.GetTargetRebarEdge().TargetRebarId == edgeProp2.GetTargetRebarEdge().TargetRebarId &&
                       edgeProp1.GetTargetRebarEdge().TargetEdgeIndex == edgeProp2.GetTargetRebarEdge().TargetEdgeIndex &&
                       MathComparisonUtils.IsAlmostEqual(edgeProp1.DistanceToTargetRebar, edgeProp2.DistanceToTargetRebar))
                    {
                        hasSameEdgeProp = true;
                        break;
                    }
                }

                if (!hasSameEdgeProp) return false;

                // After the loop this holds the target bar of the last matching edge property.
                otherRebarId = edgeProp1.GetTargetRebarEdge().TargetRebarId;
            }

            Rebar otherRebar = rebar.Document.GetElement(otherRebarId) as Rebar;

            if (otherRebar == null)
            {
                return false;
            }

            // then ensure that other end is spliced in a regular manner, mostly target based on custom handle 
            // we don't want to keep splice connection when we have base rebar spliced to multiple rebars or end condition driven by target like cover/host face
            if (!ReinforcementUtilities.ReinfUtilitiesWrapper.isLappedCircle(otherRebar) && !ReinforcementUtilities.ReinfUtilitiesWrapper.isSpiral(otherRebar))
            {
                for (int setEnd = 0; setEnd < 2; setEnd++)
                {
                    RebarConstrainedHandle rebarCustomHandle =
                    rebarConstraintManager.GetAllHandles().FirstOrDefault(h => h.IsCustomHandle() && h.GetCustomHandleTag() == (setEnd == 0 ? 2 : 3));
                    // The second lookup reads the spliced bar's manager, so the end target
                    // distances of both bars are compared.
                    RebarConstrainedHandle otherCustomHandle =
                    splicedRebarConstraintManager.GetAllHandles().FirstOrDefault(h => h.IsCustomHandle() && h.GetCustomHandleTag() == (setEnd == 0 ? 2 : 3));

                    if (rebarCustomHandle == null || otherCustomHandle == null)
                    {
                        return false;
                    }

                    RebarConstraint rebarCustomTargetConstraint = rebarConstraintManager.GetPreferredConstraintOnHandle(rebarCustomHandle);
                    RebarConstraint otherCustomTargetConstraint = splicedRebarConstraintManager.GetPreferredConstraintOnHandle(otherCustomHandle);

                    if (rebarCustomTargetConstraint == null || !rebarCustomTargetConstraint.IsToCustomTarget() ||
                        otherCustomTargetConstraint == null || !otherCustomTargetConstraint.IsToCustomTarget())
                    {
                        return false;
                    }

                    // Find out if both of the end targets are at the same distance the pass or fail
                    if (!MathComparisonUtils.IsAlmostEqual(rebarCustomTargetConstraint.GetDistanceToCustomTarget(), otherCustomTargetConstraint.GetDistanceToCustomTarget()))
                    {
                        return false;
                    }
                }
            }

            // obtain target surface constraint to obtain splice normal and origin
            RebarConstrainedHandle rebarConstrainedHandle = 
                rebarConstraintManager.GetAllHandles().FirstOrDefault(h => (int)h.GetHandleType() == (end == 0 ? (int)RebarHandleType.StartOfBar : (int)RebarHandleType.EndOfBar));

            RebarConstrainedHandle splicedConstrainedHandle =
               splicedRebarConstraintManager.GetAllHandles().FirstOrDefault(h => (int)h.GetHandleType() == (splice.ConnectedRebarEnd == 0 ? (int)RebarHandleType.StartOfBar : (int)RebarHandleType.EndOfBar));

            if (rebarConstrainedHandle == null || splicedConstrainedHandle == null)
            {
                return false;
            }

            RebarConstraint rebarConstraint = rebarConstraintManager.GetPreferredConstraintOnHandle(rebarConstrainedHandle);
            RebarConstraint splicedRebarConstraint = splicedRebarConstraintManager.GetPreferredConstraintOnHandle(splicedConstrainedHandle);

            if (rebarConstraint == null || !rebarConstraint.IsToSurface() || splicedRebarConstraint == null || !splicedRebarConstraint.IsToSurface())
            {
                return false;
            }

            Plane rebarSurface = rebarConstraint.GetSurfaceForConstraintToSurface() as Plane;
            Plane splicedRebarSurface = splicedRebarConstraint.GetSurfaceForConstraintToSurface() as Plane;

            if (rebarSurface == null || splicedRebarSurface == null)
            {
                return false;
            }

            // check plane normal (align or anti align)
            double dot = rebarSurface.Normal.DotProduct(splicedRebarSurface.Normal);

            if (!MathComparisonUtils.IsAlmostEqual(dot, 1.0) && !MathComparisonUtils.IsAlmostEqual(dot, -1.0))
            {
                return false;
            }

            // Check if projecting one origin on other results in almost equal projection.
            XYZ projectedOtherOrigin = ReinforcementUtilities.MathUtils.ProjectPoint(rebarSurface, splicedRebarSurface.Origin);
            XYZ diffVector = projectedOtherOrigin - splicedRebarSurface.Origin;

            if (!diffVector.IsAlmostEqualTo(XYZ.Zero))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Get description
        /// </summary>
        /// <returns></returns>
        public string GetDescription()
        {
            return "The Splice Server for Morphed Free Form";
        }

        /// <summary>
        /// Get name
        /// </summary>
        /// <returns></returns>
        public string GetName()
        {
            return "Morphed Splice Server";
        }

        /// <summary>
        /// Get the splice server Id
        /// </summary>
        /// <returns>The server Id</returns>
        public Guid GetServerId()
        {
            // This fixed id identifies the server to the splice service, so changing it registers
            // a different server.
            return new Guid("53C01998-9FE7-46CE-820B-FC51808BB7A5");
        }

        /// <summary>
        /// Get the service Id
        /// </summary>
        /// <returns>The external service Id</returns>
        public ExternalServiceId GetServiceId()
        {
            return ExternalServices.BuiltInExternalServices.RebarSpliceService;
        }

        /// <summary>
        /// Get the vendor Id
        /// </summary>
        /// <returns>The vendor Id</returns>
        public string GetVendorId()
        {
            return "VNDR";
        }

        /// <summary>
        /// Spliced free form rebar from a rebar to splice using rebar splice options and geometry. Returns 2 no splice rebar as result of spliced operation or 
        /// null if the operation was unable to carry out
        /// </summary>
        /// <param name="rebarToSplice">The rebar to splice</param>
        /// <param name="spliceOptions">Rebar splice options containing lengths and types</param>
        /// <param name="spliceGeometry">Rebar splice geometry containing origin and normal of rebar</param>
        /// <returns>The spliced rebar after operation is performed</returns>
		private IList<ElementId> spliceFreeFromRebar(Rebar rebarToSplice, RebarSpliceOptions spliceOptions, RebarSpliceGeometry spliceGeometry)
        {
            var doc = rebarToSplice.Document;
            IList<ElementId> splicedRebarIds = new List<ElementId>();

            using (SubTransaction subTransaction = new SubTransaction(doc))
            {
                subTransaction.Start();

                // copy rebar to create test spliced rebars
                var rebarCopyIds = ElementTransformUtils.CopyElement(doc, rebarToSplice.Id, XYZ.Zero).ToList();
                var rebarCopyId1 = ElementTransformUtils.CopyElement(doc, rebarToSplice.Id, XYZ.Zero).ToList();

                // fail if copied rebars couldn't be created 
                if (rebarCopyIds.Count != 1 || rebarCopyId1.Count != 1)
                {
                    return null;
                }

                var splicedRebar1 = doc.GetElement(rebarCopyIds[0]) as Rebar;
                var splicedRebar2 = doc.GetElement(rebarCopyId1[0]) as Rebar;

                // also fail if elements couldn't be obtained
                if (splicedRebar1 == null || splicedRebar2 == null)
                {
                    return null;
                }

                // join rebars to chain using splice options
                Autodesk.Revit.DB.Structure.RebarSplice.ConnectSplicedRebarsToChain(doc, rebarToSplice.Id, splicedRebar1.Id, splicedRebar2.Id, 1, 0, 0, 1, spliceOptions.SpliceTypeId, spliceOptions.SplicePosition);
                List<Rebar> splicedRebars = new List<Rebar>() { splicedRebar1, splicedRebar2 };

                // add surface target constraint using spliced geometry normal and origin
                for (int index = 0; index < 2; index++)
                {
                    var rebar = splicedRebars[index];

                    // transfer constraints of rebar to splice
                    transferConstraints(rebarToSplice, rebar, index, index);

                    // This manager is fetched on every pass but not read.
                    var rebarManager = rebarToSplice.GetRebarConstraintsManager();
                    var splicedRebarManager = rebar.GetRebarConstraintsManager();

                    // The lapped end is end 1 for the first copy and end 0 for the second,
                    // matching the chain connection above.
                    RebarConstrainedHandle splicedHandle = splicedRebarManager.GetAllHandles().FirstOrDefault(handle => (int)handle.GetHandleType() == (index == 0 ? (int)RebarHandleType.EndOfBar : (int)RebarHandleType.StartOfBar));

                    if (splicedHandle == null)
                    {
                        return null;
                    }
                    
                    // Set constraint to surface handle on spliced end using geometry normal and origin
                    RebarConstraint spliceConstraint = RebarConstraint.CreateConstraintToSurface(splicedHandle, Plane.CreateByNormalAndOrigin(spliceGeometry.SpliceNormal, spliceGeometry.SpliceOrigin));
                    splicedRebarManager.SetPreferredConstraint(spliceConstraint);
                }

                // setting up hard parameters and termination robustly
                splicedRebar1.SetHookTypeId(1, ElementId.InvalidElementId);
                splicedRebar1.SetEndTreatmentTypeId(1, ElementId.InvalidElementId);
                splicedRebar1.SetCrankTypeId(1, ElementId.InvalidElementId);
                splicedRebar1.SetTerminationRotationAngle(1, 0);
                splicedRebar2.SetHookTypeId(0, ElementId.InvalidElementId);
                splicedRebar2.SetEndTreatmentTypeId(0, ElementId.InvalidElementId);
                splicedRebar2.SetCrankTypeId(0, ElementId.InvalidElementId);
                splicedRebar2.SetTerminationRotationAngle(0, 0);

                splicedRebar1.EnableCrankLengthOverride(false);
                splicedRebar2.EnableCrankLengthOverride(false);
                // Crank overrides are kept only on each piece's outer end, and only where that end
                // carries a crank type.
                if (rebarToSplice.IsCrankLengthOverrideEnabled())
                {
                    splicedRebar1.EnableCrankLengthOverride(true);
                    if (rebarToSplice.GetCrankTypeId(0) != ElementId.InvalidElementId)
                    {
                        splicedRebar1.SetCrankRatioOverride(0, rebarToSplice.GetCrankRatio(0));
                        splicedRebar1.SetCrankOffsetLengthOverride(0, rebarToSplice.GetCrankOffsetLength(0));
                        splicedRebar1.SetCrankLengthOverride(0, rebarToSplice.GetCrankLength(0));
                    }
                    splicedRebar2.EnableCrankLengthOverride(true);
                    if (rebarToSplice.GetCrankTypeId(1) != ElementId.InvalidElementId)
                    {
                        splicedRebar2.SetCrankRatioOverride(1, rebarToSplice.GetCrankRatio(1));
                        splicedRebar2.SetCrankOffsetLengthOverride(1, rebarToSplice.GetCrankOffsetLength(1));
                        splicedRebar2.SetCrankLengthOverride(1, rebarToSplice.GetCrankLength(1));
                    }
                }

                // Moved bars are reset before copying so nothing the copies inherited is counted
                // twice.
                SpliceUtils.resetMovedBars(splicedRebar1);
                SpliceUtils.resetMovedBars(splicedRebar2);

                SpliceUtils.transferMovedBars(rebarToSplice, splicedRebar1);
                SpliceUtils.transferMovedBars(rebarToSplice, splicedRebar2);

                // The original's splice links are cleared before it is deleted.
                rebarToSplice.SetSpliceInformation(null, 0);
                rebarToSplice.SetSpliceInformation(null, 1);

                // Regeneration comes before the annotation transfer so the new halves have current
                // geometry.
                doc.Regenerate();

                splicedRebarIds.Add(splicedRebar1.Id);
                splicedRebarIds.Add(splicedRebar2.Id);
                RebarSpliceUtils.TransferAnnotationsBetweenRebars(doc, new[] { rebarToSplice.Id }, splicedRebarIds, false, true);

                // delete the rebar that was spliced
                doc.Delete(rebarToSplice.Id);

                subTransaction.Commit();
            }

            return splicedRebarIds;
        }

        /// <summary>
        /// Transfers constraint of one rebar to another
        /// </summary>
        /// <param name="sourceRebar">The source rebar</param>
        /// <param name="targetRebar">The target rebar</param>
        private void transferConstraints(Rebar sourceRebar, Rebar targetRebar, int fromEnd, int toEnd)
        {
            var sourceManager = sourceRebar.GetRebarConstraintsManager();
            var targetManager = targetRebar.GetRebarConstraintsManager();

            var sourceHandles = sourceManager.GetAllHandles();
            var targetHandles = targetManager.GetAllHandles();

            // transfer constraint on edge if already constraint on edge
            RebarConstrainedHandle sourceMovedEdgeHandle = sourceHandles.FirstOrDefault(handle => handle.IsCustomHandle() && handle.GetCustomHandleTag() == 1);           
            // This assumes the target has a tag 1 handle whenever the source does; no null check
            // is made before the constraint is created.
            RebarConstrainedHandle targetMovedEdgeHandle = targetHandles.FirstOrDefault(handle => handle.IsCustomHandle() && handle.GetCustomHandleTag() == 1);

            var moveEdgeConstraint = sourceManager.GetPreferredConstraintOnHandle(sourceMovedEdgeHandle);
            if (moveEdgeConstraint != null)
            {
                var edgePropes = moveEdgeConstraint.GetConstraintToRebarEdgeProperties();
                RebarConstraint targetEdgeConstraint = RebarConstraint.CreateConstraintToRebarEdge(targetMovedEdgeHandle, edgePropes);
                targetManager.SetPreferredConstraint(targetEdgeConstraint);
            }

            // transfer constraint on custom handles for end bars if already has a constraint on end 
            for (int index = 0; index < 2; index++)
            {
                // Tags 2 and 3 are the end handles for the start and end sets, copied as
                // custom-target distances.
                int desiredTag = index == 0 ? 2 : 3; 
                RebarConstrainedHandle sourceMovedCustomHandle = sourceHandles.FirstOrDefault(handle => handle.IsCustomHandle() && handle.GetCustomHandleTag() == desiredTag);
                RebarConstrainedHandle targetMovedCustomHandle = targetHandles.FirstOrDefault(handle => handle.IsCustomHandle() && handle.GetCustomHandleTag() == desiredTag);

                var movedEndBarConstraint = sourceManager.GetPreferredConstraintOnHandle(sourceMovedCustomHandle);
                if (movedEndBarConstraint != null)
                {
                    RebarConstraint targetEndConstraint = RebarConstraint.CreateConstraintToCustomTarget(targetMovedCustomHandle, movedEndBarConstraint.GetDistanceToCustomTarget());
                    targetManager.SetPreferredConstraint(targetEndConstraint);
                }
            }


            // transfer the end driver constraint
            {
                // fromEnd picks the source end whose driver is copied; toEnd picks the target end
                // that receives it.
                var movedEndType = fromEnd == 0 ? RebarHandleType.StartOfBar : RebarHandleType.EndOfBar;
                var connectedEndType = toEnd == 0 ? RebarHandleType.StartOfBar : RebarHandleType.EndOfBar;

                RebarConstrainedHandle sourceMovedEndHandle = sourceHandles.FirstOrDefault(handle => handle.GetHandleType() == movedEndType);
                RebarConstrainedHandle targetMovedEndHandle = targetHandles.FirstOrDefault(handle => handle.GetHandleType() == connectedEndType);

                var movedBarEndConstraint = sourceManager.GetPreferredConstraintOnHandle(sourceMovedEndHandle);
                RebarConstraint newMovedBarConstraint = null;

                if (movedBarEndConstraint != null)
                {
                    if (movedBarEndConstraint.IsToHostFaceOrCover())
                    {
                        // Create collection reference surfaces
                        IList<Reference> references = new List<Reference>();
                        for (int index = 0; index < movedBarEndConstraint.NumberOfTargets; index++)
                        {
                            references.Add(movedBarEndConstraint.GetTargetHostFaceReference(index));
                        }

                        // A host-face or cover constraint with no targets is not recreated.
                        if (references.Count != 0)
                        {
                            bool isCover = movedBarEndConstraint.IsToCover();
                            // Cover and host-face constraints store their offsets in different
                            // places, so the one matching isCover is read.
                            double distanceToTarget = isCover ? movedBarEndConstraint.GetDistanceToTargetCover() : movedBarEndConstraint.GetDistanceToTargetHostFace();
                            newMovedBarConstraint = RebarConstraint.Create(targetMovedEndHandle, references, isCover, distanceToTarget);
                        }
                    }
                    else if (movedBarEndConstraint.IsToSurface())
                    {
                        Surface surface = movedBarEndConstraint.GetSurfaceForConstraintToSurface();
                        newMovedBarConstraint = RebarConstraint.CreateConstraintToSurface(targetMovedEndHandle, surface);
                    }
                }

                if (newMovedBarConstraint != null)
                {
                    targetManager.SetPreferredConstraint(newMovedBarConstraint);
                }
            }
        }
    }
}
