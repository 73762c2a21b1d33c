/*
 * Splits shape-driven rebars into lap-spliced pieces. The public LapSpliceShapeDrivenRebar works
 * through a list of splice geometries. For each one it calls the private overload on whichever
 * current bar can still accept the next splice. The private overload does the actual cut inside a
 * SubTransaction: it copies the bar twice, reshapes each copy to one side of the split, carries
 * terminations, cranks, constraints and moved bars across, connects the copies with a splice and
 * deletes the original. applyStaggerLength runs after the connection to restore stagger on the
 * joined ends. Because of the SubTransaction, callers must already have a transaction open in the
 * document.
 */
#region Namespaces
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;
using RebarSplice.Utils;
#endregion

namespace RebarSplice.Utils
{
    static class LapSpliceUtils
    {
        /// <summary>
        /// Returns the ids of the bars produced by splitting rebarId at each of splicePoints in
        /// turn. It returns an empty list when the element is not a Rebar or no split succeeded.
        /// The last entry of rebarIds is kept as the bar that the next splice point is tried on.
        /// </summary>
        public static IList<ElementId> LapSpliceShapeDrivenRebar(Document doc, ElementId rebarId, RebarSpliceOptions spliceOptions, IList<RebarSpliceGeometry> splicePoints)
        {
          IList<ElementId> rebarIds = new List<ElementId>();

          Rebar rebar = doc.GetElement(rebarId) as Rebar;
          if (null == rebar)
            return rebarIds;

          // The original id stands for the current bar; a successful split overwrites it with one
          // of the pieces.
          rebarIds.Add(rebarId);

          for (int i = 0; i < splicePoints.Count; i++)
          {
            // A split that returns anything other than two ids leaves rebar and rebarIds as they
            // were, so the next point is tried on the same bar.
            IList<ElementId> splicedRebars = LapSpliceShapeDrivenRebar(doc, rebar.Id, spliceOptions, splicePoints[i]);
            if (2 == splicedRebars.Count)
            {
              // On the last point no choice is needed: the first piece replaces the split bar and
              // the second is appended.
              if (i + 1 == splicePoints.Count)
              {
                rebarIds[rebarIds.Count - 1] = splicedRebars[0];
                rebarIds.Add(splicedRebars[1]);
                break;
              }
              else
              {
                // Trace with points P0, P1, P2 on bar A: P0 splits A into B0,B1 and B1 accepts P1,
                // giving [B0,B1]. P1 splits B1 into C0,C1; C1 refuses P2 but C0 accepts it, giving
                // [B0,C1,C0]. P2 is the last point and splits C0 into D0,D1, giving [B0,C1,D0,D1].
                RebarSpliceGeometry nextSplicePoint = splicePoints[i + 1];
                // The second piece is preferred as the next bar to split; appending it makes it
                // the current bar.
                if (RebarSpliceError.NoError == RebarSpliceUtils.CanRebarBeSpliced(doc.GetElement(splicedRebars[1]) as Rebar, spliceOptions, nextSplicePoint))
                {
                  rebarIds[rebarIds.Count - 1] = splicedRebars[0];
                  rebarIds.Add(splicedRebars[1]);
                }
                else if (RebarSpliceError.NoError == RebarSpliceUtils.CanRebarBeSpliced(doc.GetElement(splicedRebars[0]) as Rebar, spliceOptions, nextSplicePoint))
                {
                  // Otherwise the pieces are swapped so that the first one, which accepts the next
                  // point, ends up last.
                  rebarIds[rebarIds.Count - 1] = splicedRebars[1];
                  rebarIds.Add(splicedRebars[0]);
                }
                else
                {
                  // Neither piece accepts the next point. The id of the bar just split is dropped,
                  // because the private overload deleted that bar, and earlier pieces are searched
                  // for one that accepts the point.
                  rebarIds.RemoveAt(rebarIds.Count - 1);
                  
                  ElementId okRebarId = ElementId.InvalidElementId;
                  foreach (ElementId id in rebarIds)
                  {
                    Element elem = doc.GetElement(id);
                    if (RebarSpliceError.NoError == RebarSpliceUtils.CanRebarBeSpliced(elem as Rebar, spliceOptions, nextSplicePoint))
                    {
                      okRebarId = id;
                      // The found bar is re-added at the end below so it becomes the current bar;
                      // the loop stops right after the removal.
                      rebarIds.Remove(id);
                      break;
                    }
                  }
                  rebarIds.Add(splicedRebars[0]);
                  rebarIds.Add(splicedRebars[1]);
                  // When no piece can take the next point the loop ends here, and the remaining
                  // splice points are not applied.
                  if (okRebarId == ElementId.InvalidElementId)
                    break;

                  rebarIds.Add(okRebarId);
                }
                // The last entry becomes the bar split on the next iteration.
                rebar = doc.GetElement(rebarIds[rebarIds.Count - 1]) as Rebar;
              }
            }
          }

          // in case no lap spice occur - a single rebar is unchanged, return as if the api call has failed
          if (1 == rebarIds.Count)
            return new List<ElementId>();

          // Reached with two or more ids; their order follows the choices made above, not
          // necessarily the position along the original bar.
          return rebarIds;
        }

        /// <summary>
        /// Splits one bar at spliceGeometry.SpliceOrigin and returns the two new ids, with the
        /// piece built from curvesAtStart first. Every failed check returns an empty list. Failures
        /// after the SubTransaction starts roll it back, so nothing created here remains.
        /// </summary>
        private static IList<ElementId> LapSpliceShapeDrivenRebar(Document doc, ElementId rebarId, RebarSpliceOptions spliceOptions, RebarSpliceGeometry spliceGeometry)
        {
            IList<ElementId> rebarIds = new List<ElementId>();

            Rebar rebar = doc.GetElement(rebarId) as Rebar;
            if (null == rebar)
                return rebarIds;

            // The splice is checked before anything is copied, so a refused splice leaves the
            // document untouched.
            if (RebarSpliceError.NoError != RebarSpliceUtils.CanRebarBeSpliced(rebar, spliceOptions, spliceGeometry))
            {
                return rebarIds;
            }

            IList<Curve> curvesAtStart;
            IList<Curve> curvesAtEnd;
            // ComputeSplitCurves yields the centerline on each side of the splice origin; these
            // become the shapes of the two copies.
            if (!SpliceUtils.ComputeSplitCurves(rebar, spliceOptions, spliceGeometry.SpliceOrigin, out curvesAtStart, out curvesAtEnd))
            {
              return rebarIds;
            }

            // The original shape supplies the rebar style and stirrup attachment for both pieces.
            RebarShape rebarShape = doc.GetElement(rebar.GetShapeId()) as RebarShape;
            if (null == rebarShape)
            {
                return rebarIds;
            }

            using (SubTransaction st = new SubTransaction(doc))
            {
              st.Start();

              // Each piece starts as a copy at zero offset, so it begins with the original's
              // parameters; only its geometry and terminations are replaced below.
              IList<ElementId> newBars0 = ElementTransformUtils.CopyElement(doc, rebar.Id, XYZ.Zero).ToList();
              IList<ElementId> newBars1 = ElementTransformUtils.CopyElement(doc, rebar.Id, XYZ.Zero).ToList();

              Rebar newRebar0 = null;
              Rebar newRebar1 = null;
              // CopyElement returns a collection of ids; the first one that resolves to a Rebar is
              // used.
              foreach (ElementId id in newBars0)
              {
                newRebar0 = doc.GetElement(id) as Rebar;
                if (null != newRebar0)
                  break;
              }
              foreach (ElementId id in newBars1)
              {
                newRebar1 = doc.GetElement(id) as Rebar;
                if (null != newRebar1)
                  break;
              }
              if (newRebar0 == null || newRebar1 == null)
              {
                st.RollBack();
                return rebarIds;
              }

              // transfer stagger to split bars
              for (int iEnd = 0; iEnd < 2; iEnd++)
              {
                // Both pieces take the original's stagger offset at the same end index.
                double stagger = rebar.GetStaggerOffset(iEnd);
                newRebar0.SetStaggerOffset(stagger, iEnd);
                newRebar1.SetStaggerOffset(stagger, iEnd);
              }

              // Preferred constraints, moved bars and crank length overrides inherited by the
              // copies are cleared before reshaping. Constraints and moved bars are transferred
              // back later, and crank overrides are restored only if the original had them.
              SpliceUtils.removePreferredConstraints(newRebar0);
              SpliceUtils.resetMovedBars(newRebar0);
              newRebar0.EnableCrankLengthOverride(false);

              SpliceUtils.removePreferredConstraints(newRebar1);
              SpliceUtils.resetMovedBars(newRebar1);
              newRebar1.EnableCrankLengthOverride(false);
              
              // The start piece takes the original's start hook, end treatment and crank, and the
              // end piece takes the end ones. Both pieces get the orientation and rotation for
              // both ends; the outer ends are set again below, once it is known which end of each
              // piece lies at the original's ends.
              BarTerminationsData barTerminationDataAtStart = new BarTerminationsData(doc);
              barTerminationDataAtStart.HookTypeIdAtStart = rebar.GetHookTypeId(0);
              barTerminationDataAtStart.EndTreatmentTypeIdAtStart = rebar.GetEndTreatmentTypeId(0);
              barTerminationDataAtStart.CrankTypeIdAtStart = rebar.GetCrankTypeId(0);
              barTerminationDataAtStart.TerminationOrientationAtStart = rebar.GetTerminationOrientation(0);
              barTerminationDataAtStart.TerminationOrientationAtEnd = rebar.GetTerminationOrientation(1);
              barTerminationDataAtStart.TerminationRotationAngleAtStart = rebar.GetTerminationRotationAngle(0);
              barTerminationDataAtStart.TerminationRotationAngleAtEnd = rebar.GetTerminationRotationAngle(1);

              BarTerminationsData barTerminationDataAtEnd = new BarTerminationsData(doc);
              barTerminationDataAtEnd.HookTypeIdAtEnd = rebar.GetHookTypeId(1);
              barTerminationDataAtEnd.EndTreatmentTypeIdAtEnd = rebar.GetEndTreatmentTypeId(1);
              barTerminationDataAtEnd.CrankTypeIdAtEnd = rebar.GetCrankTypeId(1);
              barTerminationDataAtEnd.TerminationOrientationAtStart = rebar.GetTerminationOrientation(0);
              barTerminationDataAtEnd.TerminationOrientationAtEnd = rebar.GetTerminationOrientation(1);
              barTerminationDataAtEnd.TerminationRotationAngleAtStart = rebar.GetTerminationRotationAngle(0);
              barTerminationDataAtEnd.TerminationRotationAngleAtEnd = rebar.GetTerminationRotationAngle(1);

              // Both pieces keep the original bar's plane normal.
              newRebar0.GetShapeDrivenAccessor().SetRebarShapeFromCurves(rebarShape.RebarStyle, rebarShape.StirrupTieAttachment, curvesAtStart, rebar.GetShapeDrivenAccessor().Normal, barTerminationDataAtStart, null);
              newRebar1.GetShapeDrivenAccessor().SetRebarShapeFromCurves(rebarShape.RebarStyle, rebarShape.StirrupTieAttachment, curvesAtEnd, rebar.GetShapeDrivenAccessor().Normal, barTerminationDataAtEnd, null);

              // Regenerating makes the new geometry current before computeBarAndSpliceInfo
              // inspects it.
              doc.Regenerate();

              var barAndSpliceInfo = SpliceUtils.computeBarAndSpliceInfo(rebar, spliceOptions.SpliceTypeId, newRebar0, newRebar1);
              // computeBarAndSpliceInfo may return no value. Its result must also pass
              // ValidateValues; otherwise both copies are rolled back.
              if (!barAndSpliceInfo.HasValue || !barAndSpliceInfo.Value.ValidateValues())
              {
                st.RollBack();
                return rebarIds;
              }

              // m_barAtStart is not necessarily newRebar0, so the piece at the original's start is
              // picked by id. m_barEndAtStart and m_barEndAtEnd are the end indices (0 or 1) on
              // those pieces that receive the original's end 0 and end 1 settings.
              Rebar rebarAtStart = barAndSpliceInfo.Value.m_barAtStart == newRebar0.Id ? newRebar0 : newRebar1;
              Rebar rebarAtEnd = barAndSpliceInfo.Value.m_barAtStart == newRebar0.Id ? newRebar1 : newRebar0;

              // Copy crank settings from original
              if (rebar.IsCrankLengthOverrideEnabled())
              {
                // The override is enabled on both pieces. Values are copied only for an end whose
                // original end has a crank type: original end 0 goes to rebarAtStart and end 1
                // goes to rebarAtEnd.
                newRebar0.EnableCrankLengthOverride(true);
                if (rebar.GetCrankTypeId(0) != ElementId.InvalidElementId)
                {
                  rebarAtStart.SetCrankRatioOverride(barAndSpliceInfo.Value.m_barEndAtStart, rebar.GetCrankRatio(0));
                  rebarAtStart.SetCrankOffsetLengthOverride(barAndSpliceInfo.Value.m_barEndAtStart, rebar.GetCrankOffsetLength(0));
                  rebarAtStart.SetCrankLengthOverride(barAndSpliceInfo.Value.m_barEndAtStart, rebar.GetCrankLength(0));
                }
                newRebar1.EnableCrankLengthOverride(true);
                if (rebar.GetCrankTypeId(1) != ElementId.InvalidElementId)
                {
                  rebarAtEnd.SetCrankRatioOverride(barAndSpliceInfo.Value.m_barEndAtEnd, rebar.GetCrankRatio(1));
                  rebarAtEnd.SetCrankOffsetLengthOverride(barAndSpliceInfo.Value.m_barEndAtEnd, rebar.GetCrankOffsetLength(1));
                  rebarAtEnd.SetCrankLengthOverride(barAndSpliceInfo.Value.m_barEndAtEnd, rebar.GetCrankLength(1));
                }
              }

              rebarAtStart = barAndSpliceInfo.Value.m_barAtStart == newRebar0.Id ? newRebar0 : newRebar1;
              rebarAtEnd = barAndSpliceInfo.Value.m_barAtStart == newRebar0.Id ? newRebar1 : newRebar0;

              // Only the outer ends receive the original's orientation and rotation angle here;
              // the ends at the splice keep what BarTerminationsData set.
              rebarAtStart.SetTerminationOrientation(barAndSpliceInfo.Value.m_barEndAtStart, rebar.GetTerminationOrientation(0));
              rebarAtStart.SetTerminationRotationAngle(barAndSpliceInfo.Value.m_barEndAtStart, rebar.GetTerminationRotationAngle(0));

              rebarAtEnd.SetTerminationOrientation(barAndSpliceInfo.Value.m_barEndAtEnd, rebar.GetTerminationOrientation(1));
              rebarAtEnd.SetTerminationRotationAngle(barAndSpliceInfo.Value.m_barEndAtEnd, rebar.GetTerminationRotationAngle(1));


              // regenerate again
              doc.Regenerate();

              SpliceUtils.removeEndTreatmentBetweenSpliceBars(barAndSpliceInfo.Value);

              // transfer moved bars and constraints from the original bar to the split bars
              SpliceUtils.transferMovedBars(rebar, newRebar0);
              // Moved bars and constraints are transferred only after the pieces have their final
              // shape and terminations.
              SpliceUtils.transferMovedBars(rebar, newRebar1);
              SpliceUtils.transferConstraintsFromOriginalToSplit(barAndSpliceInfo.Value);


              // The splice plane passes through SpliceOrigin, the same point the curves were split
              // at, with SpliceNormal as its normal.
              SpliceUtils.connectSplittedRebars(barAndSpliceInfo.Value, spliceOptions,
                Plane.CreateByNormalAndOrigin(spliceGeometry.SpliceNormal, spliceGeometry.SpliceOrigin));

              SpliceUtils.snapMainBarAsSpliceChain(newRebar0);

              // correct rotation angle in case there is a hook to an end
              SpliceUtils.correctRotationAngle(rebar.Document, rebar.Id, 0, barAndSpliceInfo.Value.m_barAtStart, barAndSpliceInfo.Value.m_barEndAtStart);
              // correctRotationAngle receives the original id and end together with the piece and
              // end now standing there. The original still exists at this point because it is
              // deleted only near the end.
              SpliceUtils.correctRotationAngle(rebar.Document, rebar.Id, 1, barAndSpliceInfo.Value.m_barAtEnd, barAndSpliceInfo.Value.m_barEndAtEnd);


              //In some cases the start/end hook termination could overlap the new segments. This could occur if hook are on an end 
              //and there is a very sharp angle at the end. Need to force the correct the position of bar ends
              doc.Regenerate();

              SpliceUtils.correctBarEndOffset(newRebar0);

              // preserve stagger, since in Revit the stagger is reseted if connected to rebar
              applyStaggerLength(doc, newRebar0.Id, newRebar1.Id);

              SpliceUtils.replaceCOnstraintToSurfaceIfPossible(newRebar0, newRebar1);

              // The returned order is newRebar0 then newRebar1, that is, the curvesAtStart piece
              // first. The public overload relies on indices 0 and 1 when it picks the next bar.
              rebarIds.Add(newRebar0.Id);
              rebarIds.Add(newRebar1.Id);

              // Annotations are moved from the original to the pieces while the original still
              // exists.
              RebarSpliceUtils.TransferAnnotationsBetweenRebars(doc, new List<ElementId>(1) { rebar.Id }, rebarIds, false, true);

              // Because the original is deleted here, the public overload drops its id when
              // neither piece accepts the next point.
              doc.Delete(rebar.Id);
              doc.Regenerate();

              st.Commit();
            }

            return rebarIds;
        }

        /// <summary>
        /// Sets the same stagger as the other end in spliceType of stagger is TwoBarsInSplice
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="firstRebarId"></param>
        /// <param name="secondRebarId"></param>
        private static void applyStaggerLength(Document doc, ElementId firstRebarId, ElementId secondRebarId)
        {
            // Re-applies the splice stagger on the first bar's ends that connect to the second bar
            // and applies the same offset on the connected end.
            Rebar firstRebar = doc.GetElement(firstRebarId) as Rebar;
            Rebar secondRebar = doc.GetElement(secondRebarId) as Rebar;
            if (null == firstRebar || null == secondRebar)
            {
                return;
            }

            // An end of firstRebar is handled only if its splice connects to secondRebar. Any
            // early return below abandons the remaining end.
            for (int iEnd = 0; iEnd < 2; iEnd++)
            {
                var splice = firstRebar.GetRebarSplice(iEnd);
                if (null == splice ||
                    splice.ConnectedRebarId != secondRebar.Id)
                {
                    continue;
                }

                // The stagger is read before any handle is moved, so the value applied below is
                // the splice's own stagger length.
                double stagger = firstRebar.GetSpliceStaggerLength(iEnd);

                RebarConstraintsManager cstManager = firstRebar.GetRebarConstraintsManager();
                // If the first bar's plane handle is constrained to the second bar, the stagger is
                // applied from the second bar's side instead, by calling again with the roles
                // swapped.
                RebarConstrainedHandle cstHandle = cstManager.GetAllConstrainedHandles().FirstOrDefault(h => h.GetHandleType() == RebarHandleType.RebarPlane);

                if (cstHandle != null)
                {
                    RebarConstraint cst = cstManager.GetPreferredConstraintOnHandle(cstHandle);
                    if (cst != null && cst.IsToOtherRebar() && cst.GetTargetElement().Id == secondRebar.Id)
                    {
                        applyStaggerLength(doc, secondRebarId, firstRebarId);
                        return;
                    }
                }

                // The centerline is taken with straight hook extensions suppressed. Its first
                // segment belongs to end 0 and its last to end 1, and that segment must be a Line
                // to give a direction.
                IList<Curve> centerlineCurves = firstRebar.GetCenterlineCurves(false, /*actual*/ true, /*supress straight hook extesnions*/true, MultiplanarOption.IncludeAllMultiplanarCurves, 0);
                if (centerlineCurves.Count == 0)
                {
                    return;
                }
                Line splitSectionLine = centerlineCurves[iEnd == 0 ? 0 : centerlineCurves.Count - 1] as Line;
                if (splitSectionLine == null)
                {
                    return;
                }

                // This is the handle of the end being processed: StartOfBar for end 0, EndOfBar
                // for end 1.
                RebarConstrainedHandle handle = cstManager.GetAllConstrainedHandles().FirstOrDefault(h => h.GetHandleType() == (iEnd == 0 ? RebarHandleType.StartOfBar : RebarHandleType.EndOfBar));

                // Example with stagger 0.4 and segment direction (1,0,0): DisplacedStagger moves
                // the handle by (0.4,0,0) and TwoBarsInSplice by (0.2,0,0). At end 0 the sign
                // flips to (-0.4,0,0) or (-0.2,0,0). Other splice positions move nothing.
                if (splice.SplicePosition == RebarSplicePosition.TwoBarsInSplice ||
                    splice.SplicePosition == RebarSplicePosition.DisplacedStagger)
                {
                    XYZ disp = splitSectionLine.Direction.Normalize() * stagger;

                    if (splice.SplicePosition == RebarSplicePosition.TwoBarsInSplice)
                    {
                        disp = disp / 2;
                    }
                    if (iEnd == 0)
                    {
                        disp = disp * -1;
                    }
                    handle.Move(disp);
                }

                // Whatever the splice position, the offset is set on both bars.
                firstRebar.SetStaggerOffset(stagger, iEnd);
                // The connected bar gets the same stagger so both ends of the lap agree.
                secondRebar.SetStaggerOffset(stagger, splice.ConnectedRebarEnd);

                // update the cache
                doc.Regenerate();

            }
        }
    }
}
