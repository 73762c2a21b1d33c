using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BendingDetails
{
    //---------------------------------------------
    #region Class OffsetAlgorithm

    public static class OffsetAlgorithm
    {
        #region Algorithm methods

        /// <summary>
        /// Moves segments apart so non-adjacent parts of the bar, widened by barDiameter, no longer
        /// cross. A hook line and its fillet are folded into the neighbouring RibbonCurve, so
        /// ribbonCurves has fewer entries than centerlines.
        /// </summary>
        internal static void OffsetCenterlines(ref IList<Curve> centerlines, XYZ centerlinesNormal,
            bool hasHookAtStart, bool hasHookAtEnd, double barDiameter)
        {
            var ribbonCurves = new List<RibbonCurve>();

            //Convert Curves to RibbonCurves
            for (int i = 0; i < centerlines.Count; i++)
            {
                if (hasHookAtStart && (i == 0 || i == 1)) continue; // Handled by adding 3 lines after the straight line parts
                if (hasHookAtEnd && (i == (centerlines.Count - 2) || i == (centerlines.Count - 1))) continue; //Handled by adding 3 lines after the straight line parts

                Curve previousCurveToIntersect = null;
                Curve nextCurveToIntersect = null;

                // Hook lines and hook fillet arc are handled by isolating the Hookline + Hook Fillet as one unique RibbonCurve
                if (hasHookAtStart && i == 2)
                {
                    previousCurveToIntersect = centerlines[1];
                    nextCurveToIntersect = centerlines[0];
                }
                // The end hook is attached to the last straight segment and the loop stops,
                // because the two curves after it belong to the hook.
                if (hasHookAtEnd && i == (centerlines.Count - 3))
                {
                    previousCurveToIntersect = centerlines[centerlines.Count - 2];
                    nextCurveToIntersect = centerlines[centerlines.Count - 1];
                    ribbonCurves.Add(new RibbonCurve(centerlines[i], previousCurveToIntersect, nextCurveToIntersect, centerlinesNormal, barDiameter));
                    break;
                }

                ribbonCurves.Add(new RibbonCurve(centerlines[i], previousCurveToIntersect, nextCurveToIntersect, centerlinesNormal, barDiameter));
            }

            bool modifiedRibbonCurve = false;
            for (int i = 0; i < ribbonCurves.Count; i++)
            {
                // j < i - 1 leaves out the immediate neighbour, which always touches curve i at
                // their shared end.
                for (int j = 0; j < i - 1; j++) // Do not consider RibbonCurves right befor i, to add more offset distance between bends
                {
                    if (!ribbonCurves[i].IntersectWith(ribbonCurves[j], considerIntersectionOnlyIfNearToEnd: true)) continue;

                    // intersection found - to avoid intersections, enlarge curve right next from it with the new distance
                    int idx = i - 2; // enlarge the next curve to avoid intersections
                    // An arc sits between two lines, so the line to stretch is one further back.
                    if (!ribbonCurves[i].IsLine())
                        idx = i - 3; // enlarge one more position to avoid intersections because the lines will be modified from arc and line(s)

                    // The debug factor adds a clearance of that many bar diameters on top of the
                    // measured overlap.
                    var newOffset = computeOffsetDist(ribbonCurves[j], ribbonCurves[i], ribbonCurves[idx], centerlinesNormal);
                    newOffset += DebugUtils.GetOffsetNumberOfDiameters() * barDiameter;
                    Transform enlargeTransform = Transform.Identity;
                    ribbonCurves[idx].enlargeCurve(newOffset, (hasHookAtStart && idx == 0), out enlargeTransform);

                    // Everything after the stretched curve is moved by the same translation so the
                    // bar stays connected.
                    for (int k = idx + 1; k < ribbonCurves.Count; k++)
                        ribbonCurves[k] = ribbonCurves[k].CreateTransformed(enlargeTransform);

                    modifiedRibbonCurve = true;
                }
            }

            // Reconstruct list of centerlines to take into account all of those that were broken into multiple curves during the OffsetAlgorithm by Computeoffset
            if (modifiedRibbonCurve)
            {
                // The list is rebuilt from the ribbons, which may have been split, so its count
                // can differ from the input.
                centerlines.Clear();

                for (int i = 0; i < ribbonCurves.Count; i++)
                {
                    if (hasHookAtStart && i == 0)
                    {
                        centerlines.Add(ribbonCurves[i].HookLineCurve);
                        centerlines.Add(ribbonCurves[i].FilletCurve);
                    }
                    centerlines.Add(ribbonCurves[i].Curve);
                    if (hasHookAtEnd && i == (ribbonCurves.Count - 1))
                    {
                        centerlines.Add(ribbonCurves[i].FilletCurve);
                        centerlines.Add(ribbonCurves[i].HookLineCurve);
                    }
                }
            }
        }

        /// <summary>
        /// Returns how far curveThatWillBeEnlarged must grow so the translated curve's outline
        /// clears the other one, measured along the enlarged line; 0 when it is not a line or no
        /// crossing is found.
        /// </summary>
        private static double computeOffsetDist(RibbonCurve curveThatShouldBeAvoided,
                                                RibbonCurve curveThatWillBeTranslated,
                                                RibbonCurve curveThatWillBeEnlarged,
                                                XYZ centerlinesNormal)
        {
            Line curveThatWillBeEnlargedAsLine = curveThatWillBeEnlarged.Curve as Line;
            if (curveThatWillBeEnlargedAsLine == null)
                return 0;

            // Frame with X along the enlarged line and Z along the normal, so X distances are
            // measured along the stretch direction.
            Transform XoY2alignedCurve = Transform.Identity;
            XoY2alignedCurve.BasisX = curveThatWillBeEnlargedAsLine.Direction.Normalize();
            XoY2alignedCurve.BasisY = centerlinesNormal.CrossProduct(XoY2alignedCurve.BasisX);
            XoY2alignedCurve.BasisZ = centerlinesNormal;
            XoY2alignedCurve.Origin = curveThatWillBeEnlargedAsLine.GetEndPoint(0);

            System.Func<RibbonCurve, IList<XYZ>> getListOfOutlinePoints =
                (RibbonCurve curve) =>
            {
                Transform inputCenterlineCS = Transform.Identity; //Transformation to put curveThatWillBeEnlargedAsLine in an XoY plane and to have the translation they do an absolute translation
                Transform derivatives = curve.Curve.ComputeDerivatives(0, true);
                inputCenterlineCS.BasisX = derivatives.BasisX.Normalize(); // Normalize is done on the outline, normalize the basis as well for consistency
                inputCenterlineCS.BasisY = centerlinesNormal.CrossProduct(inputCenterlineCS.BasisX);
                inputCenterlineCS.BasisZ = centerlinesNormal;
                inputCenterlineCS.Origin = derivatives.Origin;

                RibbonCurve rcurveNormalized = curve.CreateTransformed(inputCenterlineCS.Inverse);
                Outline outline = rcurveNormalized.ComputeOutline();

                // Points of the outline in the XoY plane relative to the enlarged curve
                IList<XYZ> outlinePoints = new List<XYZ>();
                // Corners in order: min, (maxX, minY), max, (minX, maxY); indices 0, 2 and 3 are
                // used below.
                outlinePoints.Add(outline.MinimumPoint);
                outlinePoints.Add(new XYZ(outline.MaximumPoint.X, outline.MinimumPoint.Y, 0));
                outlinePoints.Add(outline.MaximumPoint);
                outlinePoints.Add(new XYZ(outline.MinimumPoint.X, outline.MaximumPoint.Y, 0));
                Line outputCenterlineX = Line.CreateUnbound(new XYZ(0, 0, 0), XYZ.BasisX);

                for (int z = 0; z < 4; z++)
                {
                    outlinePoints[z] = inputCenterlineCS.OfPoint(outlinePoints[z]); //To back to the original position with everything still in the 3D space
                    outlinePoints[z] = (XoY2alignedCurve.Inverse).OfPoint(outlinePoints[z]); // To back to the XoY plane without z coordinate
                }

                return outlinePoints;
            };

            IList<XYZ> outlineCurveThatShouldBeAvoided = getListOfOutlinePoints(curveThatShouldBeAvoided);
            IList<XYZ> outlineCurveThatWillBeTranslated = getListOfOutlinePoints(curveThatWillBeTranslated);

            Line outlineCurveThatWillBeTranslatedStartLine = Line.CreateUnbound(outlineCurveThatWillBeTranslated[2], ((outlineCurveThatWillBeTranslated[2] - outlineCurveThatWillBeTranslated[3]).Normalize()));
            Line outlineCurveThatShouldBeAvoidedPoint0 = Line.CreateUnbound(outlineCurveThatShouldBeAvoided[0], XYZ.BasisX);
            Line outlineCurveThatShouldBeAvoidedPoint3 = Line.CreateUnbound(outlineCurveThatShouldBeAvoided[3], XYZ.BasisX);
            
            var intersection1 = outlineCurveThatWillBeTranslatedStartLine.Intersect(outlineCurveThatShouldBeAvoidedPoint0, CurveIntersectResultOption.Detailed);
            if (intersection1 == null ||
                (intersection1.Result != SetComparisonResult.Overlap) ||
                intersection1.GetOverlaps().Count != 1)
                return 0;

            var intesection2 = outlineCurveThatWillBeTranslatedStartLine.Intersect(outlineCurveThatShouldBeAvoidedPoint3, CurveIntersectResultOption.Detailed);
            if (intesection2 == null ||
                (intesection2.Result != SetComparisonResult.Overlap) ||
                intesection2.GetOverlaps().Count != 1)
            {
                return 0;
            }
            // Takes the larger of the two X gaps so both lower and upper corners of the avoided
            // outline are cleared.
            double nFirstSolution = Math.Abs(outlineCurveThatShouldBeAvoided[0].X - intersection1.GetOverlaps()[0].Point.X);
            double nSecondSolution = Math.Abs(outlineCurveThatShouldBeAvoided[3].X - intesection2.GetOverlaps()[0].Point.X);

            if (nFirstSolution > nSecondSolution)
                return nFirstSolution;

            return nSecondSolution;
        }

        #endregion // Private Methods
    } //!*class OffsetAlgorithm

    #endregion // Class OffsetAlgorithm
}
