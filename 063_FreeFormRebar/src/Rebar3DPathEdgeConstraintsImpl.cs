using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ReinforcementUtilities;

namespace FreeFormRebar
{
    /// <summary>
    /// Create a customs handle behavior.
    /// This class lets Revit know if a handle is draggable or not and which constraints it accepts.
    /// </summary>
    internal class Rebar3DPathEdgeConstraintsImpl : CustomHandleBehaviorWrapper
    {
        int m_customHandleTag;
        public Rebar3DPathEdgeConstraintsImpl(int customHandleTag)
        {
            m_customHandleTag = customHandleTag;
        }

        /// <summary>
        /// Update the rebar path dragging the corresponding handle
        /// </summary>
        /// <param name="rebar"></param>
        /// <param name="dragTrf"></param>
        public override void DragHandle(Rebar rebar, Transform dragTrf)
        {
            RebarConstraintsManager manager = rebar.GetRebarConstraintsManager();
            RebarConstrainedHandle handle = manager.GetAllConstrainedHandles().FirstOrDefault(h => h.IsCustomHandle() && h.GetCustomHandleTag() == m_customHandleTag);

            // A handle with this tag may be absent from the manager, so dragging is then a no-op.
            if (handle == null)
            {
                return;
            }

            RebarConstraint constraint = manager.GetCurrentConstraintOnHandle(handle);

            // With no current constraint there is no distance to adjust.
            if (constraint == null)
            {
                return;
            }

            // handle of rebar custom distribution path
            if (m_customHandleTag == 3 || m_customHandleTag == 4)
            {
                // Tag 3 is the start of the custom distribution path and tag 4 its end; index 0
                // picks the first curve's start point, index 1 the last curve's end point.
                int index = m_customHandleTag == 3 ? 0 : 1;
                IList<Curve> currentCurves = rebar.GetFreeFormAccessor().GetCustomDistributionPath();
                XYZ studiedEnd = currentCurves[index == 0 ? 0 : currentCurves.Count - 1].GetEndPoint(index);
                XYZ targetPoint = dragTrf.OfPoint(studiedEnd); // new position of the studied end
                // we project the new end position on the path, with infinite extensions curve/path
                XYZ projectedPoint = FreeFormCurveUtils.ProjectPoint(currentCurves, targetPoint);
                // dot product to identify if the projection is on the positive or negative side of the extensions
                XYZ shiftDir = (projectedPoint - studiedEnd).Normalize();
                // The end tangent points along the path, so at the start it is flipped to point
                // outward. A positive sign then means the drag lengthens the path past that end.
                XYZ tangent = CurveUtils.getCurveTangent(currentCurves[index==0?0:currentCurves.Count - 1], index); 
                if (index == 0) 
                    tangent= -tangent;
                int sign = MathComparisonUtils.IsLessThan(shiftDir.DotProduct(tangent), 0.0) ? -1 : 1;

                // Signed shift along the path extension. For example, a drag that projects 0.2
                // beyond the end gives +0.2, and one that projects 0.2 back inside gives -0.2.
                double difDist = sign * projectedPoint.DistanceTo(studiedEnd);

                // The shift is added to the current offset, so repeated drags accumulate rather
                // than replace it.
                if (constraint.IsToCover())
                    constraint.SetDistanceToTargetCover(constraint.GetDistanceToTargetCover() + difDist);
                else
                    constraint.SetDistanceToTargetHostFace(constraint.GetDistanceToTargetHostFace() + difDist);

                // The edited constraint is only a copy until it is set back as preferred on the
                // manager.
                manager.SetPreferredConstraint(constraint);
            }
        }

        /// <summary>
        /// not used
        /// </summary>
        /// <param name="targetRebar"></param>
        /// <param name="barIndex"></param>
        /// <param name="edgeIndex"></param>
        /// <returns></returns>
        /// <exception cref="NotImplementedException"></exception>
        public override XYZ GetPositiveDirectionForTargetRebarEdge(Rebar targetRebar, int barIndex, int edgeIndex)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// we don't accept constraint to an other rebar
        /// </summary>
        /// <returns></returns>
        public override bool HandleAllowsConstraintToOtherRebarEdge()
        {
            return false;
        }

        /// <summary>
        /// accept constraints to host edges for the rebar headers, joint areas and handle 2
        /// </summary>
        /// <returns></returns>
        public override bool HandleAllowsConstraintToHostEdge()
        {
            // Tags 0, 1 and every tag from 6 upward follow the same rules in this method and the
            // two below. Tag 2 is accepted only here, for a plain edge without cover or distance.
            if (m_customHandleTag == 0 || m_customHandleTag == 1)
            {
                return true;
            }
            if (m_customHandleTag >= 6)
            {
                return true;
            }
            if (m_customHandleTag == 2)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// accept constraints to host edges cover for the rebar headers and joint areas
        /// </summary>
        /// <returns></returns>
        public override bool HandleAllowsConstraintToHostEdgeCover()
        {
            if (m_customHandleTag == 0 || m_customHandleTag == 1)
            {
                return true;
            }
            if (m_customHandleTag >= 6)
            {
                return true;
            }
            return false;
        }

        public override bool HandleAllowsDistanceToHostEdgeOrCover()
        {
            if (m_customHandleTag == 0 || m_customHandleTag == 1)
            {
                return true;
            }
            if (m_customHandleTag >= 6)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// rebar distribution path can be dragged by its first and last endpoint
        /// </summary>
        /// <param name="rebar"></param>
        /// <returns></returns>
        public override bool IsDraggable(Rebar rebar)
        {
            // Only the two distribution path ends are draggable, which matches the only branch
            // that DragHandle acts on.
            return m_customHandleTag == 3 || m_customHandleTag == 4;
        }

        /// <summary>
        /// not implemented
        /// </summary>
        /// <returns></returns>
        public override bool HandleAllowsConstraintToCustomTarget()
        {
            return false;
        }

        /// <summary>
        ///  not implemented
        /// </summary>
        /// <returns></returns>
        public override bool HandleAllowsConstraintToSurface()
        {
            return false;
        }

        /// <summary>
        /// the distribution path ends accept constraints to host face or cover
        /// </summary>
        /// <returns></returns>
        public override bool HandleAllowsConstraintToHostFaceOrToCover()
        {
            // This is the same pair of tags that DragHandle handles through a distance to cover or
            // host face.
            if (m_customHandleTag == 3 || m_customHandleTag == 4)
            {
                return true;
            }
            return false;
        }
    }
}
