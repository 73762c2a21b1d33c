/*
 * Keeps spliced rebar in line after the user edits it. For each modified bar, it walks that bar's
 * chain of splices and takes each neighbouring pair where both bars were modified and share a
 * layout rule. For each pair, it checks which side of the base bar's plane the connected bar lies
 * on and compares that with the base bar's distribution path. When the splice's control flag does
 * not match that side, the splice data on both bars is rewritten, and every pair that passes the
 * checks is then rearranged by SpliceUtils.arrangeRebar.
 */
namespace RebarSplice.Updaters
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Structure;
    using ReinforcementUtilities;
    using global::RebarSplice.Utils;

	internal class RebarLayoutChangedUpdater : IUpdater
    {
        // The add-in registers this updater
        private static UpdaterId m_updaterId;

        public RebarLayoutChangedUpdater(AddInId id)
        {
            // Combines the add-in id with a fixed GUID; the field is static, so each new instance
            // replaces the id that every instance returns.
            m_updaterId = new UpdaterId(id, new Guid("9E78E0AC-C90F-47AD-B848-FDB9840282F6"));
        }

        public void Execute(UpdaterData data)
        {
            var doc = data.GetDocument();
            if (doc is null) { return; } 
            // Ids are taken out of this working list as they are handled, so a bar is processed
            // once even if it shows up in several chains; the outer loop ends when the list is
            // empty.
            var modifiedRebarsIds = data.GetModifiedElementIds().ToList();
            while (modifiedRebarsIds.Count > 0)
            {
                // A non-rebar element at the head of the list ends the whole run, and any ids
                // still in the list are not handled.
                if (doc.GetElement(modifiedRebarsIds[0]) is not Rebar sourceRebar) { return; }
                var chain = SpliceUtils.generateChainOfSplices(sourceRebar);
                // A chain of one means the bar has no spliced neighbours, so it is only dropped
                // from the list.
                if (chain.Count == 1) 
                {
                    modifiedRebarsIds.Remove(chain[0]);
                    continue; 
                }
                for (int i = 0; i < chain.Count; i++)
                {
                    if (!modifiedRebarsIds.Contains(chain[i])) { continue; }
                    // The id is removed before the checks, so this bar is used up even when no
                    // pair forms; chain[i+1] stays listed, so it can serve as the connected bar
                    // here and as the base bar on the next pass.
                    modifiedRebarsIds.Remove(chain[i]);
                    if (doc.GetElement(chain[i]) is not Rebar baseRebar) { continue; }
                    //all other checks have to be in the same foreach iteration to use the unmodified base rebar
                    if (i + 1 >= chain.Count) { continue; }
                    if (!modifiedRebarsIds.Contains(chain[i + 1])) { continue; }
                    if (doc.GetElement(chain[i + 1]) is not Rebar connectedRebar) { continue; }
                    if (baseRebar.LayoutRule != connectedRebar.LayoutRule) { continue; }
                    if (!SpliceUtils.hasOOPE(baseRebar)) { continue; }
                    var sourceIndex = 0;
                    // The base bar has two splice slots, 0 and 1; slot 0 is used if it points at
                    // the connected bar, otherwise slot 1 is read, and sourceIndex records which
                    // slot that is.
                    var spliceInfo = baseRebar.GetRebarSplice(0);
                    if (spliceInfo is null || spliceInfo.ConnectedRebarId != connectedRebar.Id) 
                    {
                        sourceIndex = 1;
                        spliceInfo = baseRebar.GetRebarSplice(1);
                    }
                    if (spliceInfo is null) { continue; }
                    var isBarPlaneControl = ReinfUtilitiesWrapper.IsSpliceDirectionParallelToDistributionPath(spliceInfo);
                    var distributionPath = baseRebar.GetShapeDrivenAccessor().GetDistributionPath();
                    var baseRebarStart = baseRebar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeAllMultiplanarCurves, 0)[0].GetEndPoint(0);
                    var connectedRebarStart = connectedRebar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeAllMultiplanarCurves, 0)[0].GetEndPoint(0);
                    var baseRebarPlane = Plane.CreateByNormalAndOrigin(baseRebar.GetShapeDrivenAccessor().Normal, baseRebarStart);
                    // Projects the connected bar's first centerline start point onto the plane
                    // through the base bar's start, using the base bar's normal.
                    baseRebarPlane.Project(connectedRebarStart, out var projection, out var distance);
                    // Zero distance means the connected bar lies in the base bar's plane, so there
                    // is no side to compare.
                    if (MathComparisonUtils.IsAlmostZero(distance)) { continue; }
                    // Unit vector from the projected point to the connected bar's start, showing
                    // which side of the base plane the connected bar is on.
                    var distributionDirectionMovement = (connectedRebarStart - (baseRebarPlane.Origin + baseRebarPlane.XVec * projection.U + baseRebarPlane.YVec * projection.V)).Normalize();
                    // +1 if that side follows the distribution path, -1 if it is opposite, 0 if
                    // perpendicular; a 0 never enters the switch below.
                    var dotProductRes = Math.Sign(distributionPath.Direction.DotProduct(distributionDirectionMovement));
                    //if the distribution path of the baseRebar is opposite to the direction of the connectedRebar
                    //we have to switch the barPlanes and OOPEs control across the Rebar and the connectedRebar
                    if ((dotProductRes == 1 & isBarPlaneControl) || (dotProductRes == -1 && !isBarPlaneControl))
                    {
                        // In both entering cases the flag written is false: dot +1 with control
                        // true gives !true, and dot -1 with control false passes false; splice
                        // type and position are kept.
                        ReinfUtilitiesWrapper.SetSpliceInfo(baseRebar, connectedRebar.Id, sourceIndex, dotProductRes == 1 ? !isBarPlaneControl : isBarPlaneControl, spliceInfo.SpliceTypeId, spliceInfo.SplicePosition);
                        // The base bar's other slot, if used, gets the same flag, so both slots
                        // agree.
                        if (baseRebar.GetRebarSplice(1 - sourceIndex) is not null)
                        {
                            ReinfUtilitiesWrapper.SetSpliceInfo(baseRebar, baseRebar.GetRebarSplice(1 - sourceIndex).ConnectedRebarId, 1 - sourceIndex, dotProductRes == 1 ? !isBarPlaneControl : isBarPlaneControl, baseRebar.GetRebarSplice(1 - sourceIndex).SpliceTypeId, baseRebar.GetRebarSplice(1 - sourceIndex).SplicePosition);
                        }
                        // Re-read after the writes, so isBarPlaneControl reflects the stored
                        // splice.
                        spliceInfo = baseRebar.GetRebarSplice(sourceIndex);
                        isBarPlaneControl = ReinfUtilitiesWrapper.IsSpliceDirectionParallelToDistributionPath(spliceInfo);
                        for (int cur_source = 0; cur_source < 2; cur_source++)
                        {
                            var connectedInfo = connectedRebar.GetRebarSplice(cur_source);
                            if (connectedInfo is null) { continue; }
                            // The connected bar's splices get the opposite flag to the base bar's.
                            ReinfUtilitiesWrapper.SetSpliceInfo(connectedRebar, connectedInfo.ConnectedRebarId, cur_source, !isBarPlaneControl, connectedInfo.SpliceTypeId, connectedInfo.SplicePosition);
                        }

                    }
                    // Runs for every pair that passed the checks, switched or not; the flag picks
                    // whether the OOPE moves up or down.
                    SpliceUtils.arrangeRebar(baseRebar, connectedRebar, isBarPlaneControl ? BarAlternatingCondition.OOPEMovesUp : BarAlternatingCondition.OOPEMovesDown, false);
                }
            }
        }

        public string GetAdditionalInformation()
        {
            return "";
        }

        public ChangePriority GetChangePriority()
        {
            return ChangePriority.MEPSystems;
        }

        public UpdaterId GetUpdaterId()
        {
            return m_updaterId;
        }

        public string GetUpdaterName()
        {
            return "Rebar Layout Updater";
        }
    }
}
