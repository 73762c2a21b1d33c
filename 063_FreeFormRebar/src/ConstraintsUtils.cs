/*
 * Extension helpers for rebar curve updates. One intersects two composed faces and offsets the
 * single open curve chain between them. One works out a constraint's offset at a given target, and
 * one tells whether only the workshop instructions changed. Failures return null or false, and the
 * intersection helper also stores an error message on the update data for most of its failure
 * cases.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using FreeFormRebar.Properties;
using ReinforcementUtilities;

namespace FreeFormRebar
{
    public static class ConstraintsUtils
    {
        /// <summary>
        /// Every face of the first group is intersected with every face of the second. A missing
        /// reference on either side, or the same reference in both groups, returns null at once
        /// without setting an error message.
        /// </summary>
        public static List<IntersectionInfo> GetOffsettedIntersectionBetweenFaces(this RebarCurvesData data, ComposedFace FirstFace, ComposedFace SecondFace)
        {
            Document document =
                data.GetRebarUpdateCurvesData().GetDocument();
            List<IntersectionInfo> allIntersections = new List<IntersectionInfo>();
            foreach (var face in FirstFace.Faces)
            {
                if (face.Reference == null)
                {
                    return null;
                }
                foreach (var face1 in SecondFace.Faces)
                {
                    if (face1.Reference == null)
                    {
                        return null;
                    }
                    if (face.Reference.EqualTo(face1.Reference))
                    {
                        return null;
                    }
                    List<IntersectionInfo> intersections = face.IntersectWith(face1, document);
                    if (intersections != null && intersections.Count > 0)
                    {
                        allIntersections.AddRange(intersections);
                    }
                }
            }
            if (allIntersections.Count <= 0)
            {
                data.GetRebarUpdateCurvesData().ErrorMessage = Resources.string_doesnt_intersect;
                return null;
            }

            // The collected intersection pieces must join into exactly one continuous chain; no
            // chain or several chains is reported with the multiple-loops message.
            var loops = CurveCalculations.SplitIntoContinousCurveLoops(allIntersections);
            if (loops == null || loops.Count != 1)
            {
                data.GetRebarUpdateCurvesData().ErrorMessage = Resources.string_more_loops_for_rebar;
                return null;
            }
            // A chain of two or more curves whose first start point matches its last end point is
            // closed and is rejected with the stirrups message. A single curve skips this check.
            if (loops[0].GetCurves().Count >= 2)
            {
                Curve firstCurve = loops[0].GetCurves().First();
                Curve lastCurve = loops[0].GetCurves().Last();
                XYZ firstPt = firstCurve.GetEndPoint(0);
                XYZ lastPt = lastCurve.GetEndPoint(1);
                bool loopClosed = firstPt.IsAlmostEqualTo(lastPt);
                if (loopClosed)
                {
                    data.GetRebarUpdateCurvesData().ErrorMessage = Resources.string_disable_stirrups;
                    return null;
                }
            }
            // The chain is offset by the first group's offset on one side and the second group's
            // on the other. If the generator fails, its message is stored only when non-empty.
            CurveOffset offsetGenerator = new CurveOffset(loops[0], FirstFace.Offset, SecondFace.Offset);
            string errorMessage = "";
            List<IntersectionInfo> intersectionInfos = offsetGenerator.Generate(out errorMessage);
            if (intersectionInfos == null || intersectionInfos.Count <= 0)
            {
                if (errorMessage != "")
                {
                    data.GetRebarUpdateCurvesData().ErrorMessage = errorMessage;
                }
                return null;
            }
            return intersectionInfos;
        }

        public static bool getOffsetFromConstraintAtTarget(
          this RebarUpdateCurvesData updateData,
          RebarConstraint constraint,
          int targetIdx,
          out double offset)
        {
            offset = 0.0;
            if (updateData == null || constraint == null)
            {
                return false;
            }

            double diameter = updateData.GetBarModelDiameter();

            RebarStyle style = updateData.GetRebarStyle();
            StirrupTieAttachmentType attachmentType = updateData.GetAttachmentType();

            // This reduces to: standard bars, or any bar attached at the interior face; other
            // stirrup attachment types give false.
            bool outside = style == RebarStyle.Standard ||
            style != RebarStyle.Standard &&
            attachmentType == StirrupTieAttachmentType.InteriorFace;

            if (constraint.IsToCover())
            {
                // An out-of-range target index returns false and leaves the offset at 0.
                if (targetIdx < 0 || targetIdx >= constraint.NumberOfTargets)
                {
                    return false;
                }

                RebarCoverType targetCover = constraint.GetTargetCoverType(targetIdx);

                // A missing cover type counts as zero cover. For example, a distance of 0.1, cover
                // of 0.05 and diameter of 0.02 give 0.1 - 0.05 - 0.01 = 0.04 when outside, and
                // 0.06 otherwise.
                double offsetToCenter = (targetCover == null) ? 0.0 : targetCover.CoverDistance;
                double radius = diameter / 2;
                if (outside)
                {
                    radius *= -1;
                }

                offset = constraint.GetDistanceToTargetCover() - offsetToCenter + radius;
                return true;
            }
            else
            {
                // Constraints to the host face ignore targetIdx and the bar diameter and return
                // the host-face distance unchanged.
                offset = constraint.GetDistanceToTargetHostFace();
                return true;
            }
        }

        /// <summary>
        /// Returns true only when the workshop instructions changed and nothing else did: no listed
        /// change flag, mirroring, reversal, orientation option or custom handle change.
        /// </summary>
        public static bool areOnlyWorkshopInstructionsChanged(this RebarUpdateCurvesData updateData)
        {
            if (!updateData.AreWorkshopInstructionsChanged)
            {
                return false;
            }
            if (!updateData.HostMirrored
                  && !updateData.IsAttachmentTypeChanged
                  && !updateData.IsBarsNumberChanged
                  && !updateData.IsBendingRadiusChanged
                  && !updateData.IsEndConstraintChanged
                  && !updateData.IsLayoutChanged
                  && !updateData.IsReversed
                  && !updateData.IsSpacingChanged
                  && !updateData.IsStartConstraintChanged
                  && !updateData.IsStyleChanged
                  && !ReinforcementUtilities.ReinfUtilitiesWrapper.AreOrientationOptionsChanged(updateData)
                  && updateData.GetChangedCustomHandles().Count == 0)
            {
                return true;
            }
            return false;
        }
    }


}
