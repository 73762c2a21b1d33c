/*
 * Rotates the start of a bar centerline about the centre of its first bend when the first and last
 * straight segments, taken as RibbonCurves built with the bar diameter, intersect.
 * UnfoldCenterlines compares the two outer segments and tries growing rotation angles in both
 * directions, checking each with isValidUnfoldSolution. It hands the accepted rotation to
 * applyUnfoldSolution, which rotates every curve up to the start segment and rebuilds the first
 * bend so the line, fillet and next line still meet. The list is edited in place, and idxUnfolded
 * reports the last index rotated.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using ReinforcementUtilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BendingDetails
{
    //---------------------------------------------
    #region Class UnfoldAlgorithm

    public static class UnfoldAlgorithm
    {
        //---------------------------------------------

        #region Unfold Centerlines

        /******************************************************************************************
         *                Hook at Start                Hook at End                                *
         *                Wall thickness smaller than bar diameter - Continuous Bar                  *
         *                _                                                                      _   *
         *               /                                                                  |     |  *
         *              /                                                                3 PI/2   |  *
         *             /                                                                      |_   *
         *             \                                                                        _   *                        
         *              \                                                                      / \  *
         *               \_                        ..........  Continuous Bar               PI/4   |  *
         *               /                                                                      \_/  *
         *   Line        /           Line Fillet 180          ..........  Continuous Bar              *
         *  ........... /_ _ _ _ _ o _ _ _ /\ _ _ _ _ _ _ _ _ _  ___________________            o     *
         *              \                / \_                                               __________*
         *               \__PI/4        /                                                   _        *
         *              _ / \_________ /                                                   \ \       *
         *             |     PI/4     |                                                    \_/      *
         *             |              |                   o                                           * 
         *             |____Arc 90    |.................... Fillet Arc                         .      *
         *                                               .                                     .      *
         *                                               . Blue Continuous Bar                 .      *
         *                                               . Wall thickness Greater                  *
         *                                               .  than bar diameter                  .      *
         *                                               .                                     .      *
         *                                 .     . . o . .                           .     . . o . .  *
         *                                 .     .                                   .     .      .   *
         *                              .. Wall                                 .. Wall          .   *
         ******************************************************************************************/

        internal static bool UnfoldCenterlines(ref IList<Curve> centerlines, XYZ centerlinesNormal,
            bool hasHookAtStart, bool hasHookAtEnd,
            double barDiameter,
            out int idxUnfolded)
        {
            // Stays -1 when nothing is rotated, whether there is no intersection or no angle is
            // found.
            idxUnfolded = -1;

            // 2 - hookline and hook fillet arc
            int idxStartCurve = hasHookAtStart ? 2 : 0;
            // With an end hook, the last two curves are its fillet and hook line, so 7 curves give
            // end index 4; without one, index 6.
            int idxEndCurve = hasHookAtEnd ? centerlines.Count() - 3 : centerlines.Count() - 1;
            // Each hook's fillet and hook line are passed as neighbour curves, so a hook is tested
            // as part of its segment's RibbonCurve.
            var checkCurvesIntersectionObject = new List<RibbonCurve>
            {
                new RibbonCurve(centerlines[idxStartCurve], hasHookAtStart ? centerlines[1]: null, hasHookAtStart ? centerlines[0]: null, centerlinesNormal, barDiameter),
                new RibbonCurve(centerlines[idxEndCurve], hasHookAtEnd ? centerlines[idxEndCurve + 1]: null, hasHookAtEnd ? centerlines[idxEndCurve+2]: null, centerlinesNormal, barDiameter),
            };

            // do nothing if start and end curves don't intersect
            if (!checkCurvesIntersectionObject[0].IntersectWith(checkCurvesIntersectionObject[1]))
                return true;

            //look for solutions
            XYZ filletCenter = (centerlines[idxStartCurve + 1] as Arc).Center;
            // The segment after the first bend is never rotated, so its direction is the fixed
            // reference for measuring how far the bend opens.
            XYZ nextSegDir = (centerlines[idxStartCurve + 2] as Line).Direction.Normalize();
            var stopUnfold = false;
            // Tries 1, 4, 7 … 79 degrees, first positive then negative about the normal, so the
            // smallest separating rotation is found first.
            for (int i = 1; i < 80 && !stopUnfold; i += 3)
            {
                for (int j = 0; j < 2 && !stopUnfold; j++)
                {
                    double value = Math.PI * i / 180;
                    if (j % 2 == 1)
                        value = value * (-1);

                    // Pivoting on the first fillet's centre swings the start segment around the
                    // bend while the rest of the bar stays put.
                    Transform rotation = Transform.CreateRotationAtPoint(centerlinesNormal, value, filletCenter);
                    if (isValidUnfoldSolution(
                        checkCurvesIntersectionObject[0],
                        checkCurvesIntersectionObject[1],
                        rotation,
                        nextSegDir
                    ))
                    {
                        // After an angle works, up to this many extra degrees are tried from the
                        // largest down, for more clearance. With i = 7 and 3 extra, 10, 9, 8 and
                        // then 7 are tried. Since k = 0 repeats the accepted angle, the loop ends
                        // there at the latest when the count is zero or more.
                        var unfoldDegreeToAdd = DebugUtils.GetUnfoldDegreeToAdd();
                        for (int k = unfoldDegreeToAdd; k >= 0; k--)
                        {
                            value = Math.PI * (i + k) / 180;
                            if (j % 2 == 1)
                                value *= -1;

                            rotation = Transform.CreateRotationAtPoint(centerlinesNormal, value, filletCenter);
                            if (isValidUnfoldSolution(
                                checkCurvesIntersectionObject[0],
                                checkCurvesIntersectionObject[1],
                                rotation,
                                nextSegDir
                            ))
                            {
                                stopUnfold = true;
                                // The widest valid rotation is applied, not the first one found.
                                applyUnfoldSolution(idxStartCurve, rotation, ref centerlines);
                                idxUnfolded = idxStartCurve;
                                return true;
                            }
                        }
                    }
                }
            }
            // No tried angle separated the two segments, and centerlines is unchanged.
            return false;
        }

        #endregion
        //---------------------------------------------
        #region Private Methods

        private static bool isValidUnfoldSolution(
            RibbonCurve ribbonCurve1,
            RibbonCurve ribbonCurve2,
            Transform rotation,
            XYZ nextSegDir)
        {
            // Only the start segment moves, matching applyUnfoldSolution, and the end segment is
            // tested where it is.
            var transformedRibbonCurve1 = ribbonCurve1.CreateTransformed(rotation);

            // check for solutions that don't provide intersections between the elements of the new bar shape (ex: line does not intersect fillet)
            if (transformedRibbonCurve1.IntersectWith(ribbonCurve2))
                return false;

            // Both angles run from the reversed start direction to the next segment, so they
            // measure how open the first bend is, from 0 to PI. With 90 degrees before, a result
            // of 100 passes, while 80 would close the bend and fails.
            XYZ k = (ribbonCurve1.Curve as Line).Direction;
            XYZ normalizedK = k.Normalize() * -1;
            var prevAngle = normalizedK.AngleTo(nextSegDir);

            XYZ l = (transformedRibbonCurve1.Curve as Line).Direction;
            XYZ normalizedL = l.Normalize() * -1;
            // Reaching PI means the segments would lie in line or fold past it, which is rejected.
            var nextAngle = normalizedL.AngleTo(nextSegDir);

            // disallow solutions that provide negative unfold, fillet curve turns in the opposite direction
            if (MathUtils.isGreaterThanOrAlmostEqual(prevAngle, nextAngle))
                return false;

            // disallow solutions that provide negative unfold, fillet curve and line intersect
            if (MathUtils.isGreaterThanOrAlmostEqual(nextAngle, Math.PI))
                return false;

            return true;
        }

        /// <summary>
        /// Rotates curves 0 through idxLastRotated and then rebuilds the following bend. The
        /// rotated line and the unrotated line two places on are stretched to their common corner,
        /// and a fillet with the old arc's radius is fitted between them.
        /// </summary>
        private static void applyUnfoldSolution(int idxLastRotated, Transform rotation, ref IList<Curve> centerlines)
        {
            //rotate all modified curves
            for (int i = 0; i <= idxLastRotated; i++)
                centerlines[i] = centerlines[i].CreateTransformed(rotation);

            // Without lines at idxLastRotated and idxLastRotated + 2 the bend cannot be rebuilt,
            // so the rotation is undone and the list returns as it came in.
            if (idxLastRotated + 2 >= centerlines.Count() ||
                centerlines[idxLastRotated] as Line == null ||
                centerlines[idxLastRotated + 2] as Line == null)
            {
                for (int i = 0; i <= idxLastRotated; i++)
                    centerlines[i] = centerlines[i].CreateTransformed(rotation.Inverse);

                return;
            }

            //search for a new fillet solution - compute intersection between line and line
            Line l1 = Line.CreateUnbound(centerlines[idxLastRotated].GetEndPoint(0), (centerlines[idxLastRotated] as Line).Direction);
            // After rotation the two segments no longer share an end point, so unbound lines are
            // intersected to find the new corner.
            Line l2 = Line.CreateUnbound(centerlines[idxLastRotated + 2].GetEndPoint(0), (centerlines[idxLastRotated + 2] as Line).Direction);

            var intersect = l1.Intersect(l2, CurveIntersectResultOption.Detailed);
            if (
                intersect == null ||
                (intersect.Result != SetComparisonResult.Overlap) ||
                (intersect.GetOverlaps()?.Count != 1))
                return;

            XYZ intersectionPoint = intersect.GetOverlaps()[0].Point;

            // The rotated line keeps its start and ends at the corner, and the next line runs from
            // the corner to its old end. An ArgumentsInconsistentException while building them is
            // caught, leaving the curves as rotated above.
            try
            {
                //create new lines and new fillet bar shape
                Line secondSegm = Line.CreateBound(centerlines[idxLastRotated].GetEndPoint(0), intersectionPoint);
                Line thirdSegm = Line.CreateBound(intersectionPoint, centerlines[idxLastRotated + 2].GetEndPoint(1));
                Curve newFilletCurve = ReinfUtilitiesWrapper.ComputeFilletBetweenCurves(secondSegm, thirdSegm, (centerlines[idxLastRotated + 1] as Arc).Radius);

                // A null fillet means the corner cannot be rounded, so the rotation is reverted.
                if (newFilletCurve == null)
                {
                    // revert to the initial solution
                    for (int i = 0; i <= idxLastRotated; i++)
                        centerlines[i] = centerlines[i].CreateTransformed(rotation.Inverse);

                    return;
                }

                // All three curves are replaced only after every piece has been built.
                centerlines[idxLastRotated] = secondSegm;
                centerlines[idxLastRotated + 1] = newFilletCurve;
                centerlines[idxLastRotated + 2] = thirdSegm;
            }
            catch (ArgumentsInconsistentException) { }
        }

        #endregion // Private Methods
    } //!*class UnfoldAlgorithm

    #endregion // Class UnfoldAlgorithm
}
