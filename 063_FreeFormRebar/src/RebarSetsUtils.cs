/*
 * Builds the bar geometry of a free-form rebar set in Revit by interpolating between a start chain
 * and an end chain of intersection curves. GenerateInterpolatingLines walks across the reinforced
 * faces from sampled start points to matching end points and stores the resulting isolines in
 * helperCurves. CreateBarGeometrySet then picks the bar count for the layout rule, resamples every
 * isoline to that many points and joins the i-th point of each isoline into bar i. The walk steps
 * a fixed distance in each face's tangent plane, projects back onto the face and changes face at
 * shared edges. GenerateInterpolatingLines must run before CreateBarGeometrySet, and failures are
 * reported through the update data's ErrorMessage plus a false return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ReinforcementUtilities;
using System.Windows.Forms;

namespace FreeFormRebar
{
    public class RebarSetsUtils
    {
        /// <summary>
        /// Isolines produced by GenerateInterpolatingLines; null until that method runs. After
        /// resampling, control point i of every isoline, taken in list order, becomes point i of
        /// bar i, so all of them must have at least barNumber points.
        /// </summary>
        private List<FreeFormCurve> helperCurves;
        /// <summary>
        /// Start and end chains of intersection segments. When both lists have the same count,
        /// segment i of one is paired with segment i of the other; otherwise both are treated as
        /// single chains measured by arc length.
        /// </summary>
        List<IntersectionInfo> startRebarCurves;
        List<IntersectionInfo> endRebarCurves;
        /// <summary>
        /// Receives the bar geometry and the distribution path, and carries the update data used
        /// for spacing, document access and error messages.
        /// </summary>
        private Autodesk.Revit.DB.Structure.RebarCurvesData data;
        /// <summary>
        /// Starts as the count given to the constructor, but the MaximumSpacing,
        /// MinimumClearSpacing and CustomSpacing branches overwrite it with a computed count before
        /// bars are built.
        /// </summary>
        private int barNumber;
        private Autodesk.Revit.DB.Structure.RebarLayoutRule layoutRule;
        /// <summary>
        /// Read once in the constructor and passed to GetSmartCurves for every bar built in
        /// ComputeBarAtIndex.
        /// </summary>
        private double bendingRadius;

        public double ReinforcementOffset { get; private set; }
        public List<FreeFormFace> ReinforcedFaces { get; private set; }
        public List<IntersectionInfo> StartRebarCurves
        {
            get
            {
                return startRebarCurves;
            }
        }
        public List<IntersectionInfo> EndRebarCurves
        {
            get
            {
                return endRebarCurves;
            }
        }

        /// <summary>
        /// Stores the given list references as they are and reads the bending radius from data at
        /// once, so data must not be null. helperCurves stays unset here and is filled later by
        /// GenerateInterpolatingLines.
        /// </summary>
        public RebarSetsUtils(int _barNumber, Autodesk.Revit.DB.Structure.RebarCurvesData _data,
            List<IntersectionInfo> _startRebarCurves, List<IntersectionInfo> _endRebarCurves,
            Autodesk.Revit.DB.Structure.RebarLayoutRule _layoutRule, List<FreeFormFace> _rFaces, double _dfReinfOffset)
        {
            barNumber = _barNumber;
            data = _data;
            startRebarCurves = _startRebarCurves;
            endRebarCurves = _endRebarCurves;
            layoutRule = _layoutRule;
            this.ReinforcedFaces = _rFaces;
            this.ReinforcementOffset = _dfReinfOffset;
            bendingRadius = data.GetRebarUpdateCurvesData().GetBendingRadius();
        }

        public bool CreateBarGeometrySet()
        {
            //if debug show curves else show rebars
            if (!DebugModes.showRebars())
            {
                // Debug path: the start chain, each isoline unchanged and the end chain are each
                // added as one bar, giving helperCurves.Count + 2 curves. The validation results
                // are not checked and the method returns true.
                MessageBox.Show((helperCurves.Count + 2).ToString() + " isolines.");
                data.AddBarGeometry(IntersectionInfoUtils.GetCurves(startRebarCurves));
                
                foreach (FreeFormCurve curve in helperCurves)
                {
                    // The validation result is stored but not used, so a rejected isoline does not
                    // stop the debug output.
                    RebarFreeFormValidationResult added = data.AddBarGeometry(curve.GetCurves());
                }

                data.AddBarGeometry(IntersectionInfoUtils.GetCurves(endRebarCurves));
                return true;
            }
            
            // Double.MinValue marks "no step". Only the NumberWithSpacing branch replaces it, and
            // any other value later selects the NWS resampling for every isoline.
            double rebarStep = Double.MinValue;
            switch (layoutRule)
            {
                     case RebarLayoutRule.FixedNumber:
                    // Builds the distribution path from a copy of the first isoline resampled to
                    // barNumber points. helperCurves[0] must exist, because an empty list throws
                    // an index error here.
                    FreeFormCurve singleBar = FreeFormCurve.Create(helperCurves[0].ControlPoints);
                    singleBar.TransformControlPointsToSamplePoints(barNumber);
                    data.SetDistributionPath(new List<Curve>() { singleBar.GetCurve() });
                    break;

                    case RebarLayoutRule.MaximumSpacing:
                    CalculateNumberOfRebarsRequiredForMaxOrFixedSpacing();
                    break;

                    case RebarLayoutRule.CustomSpacing:

                    // On failure, CalculateNumberOfRebarsRequiredForCustomSpacing has already set
                    // ErrorMessage, except when the rebar element cannot be found.
                    if(!CalculateNumberOfRebarsRequiredForCustomSpacing())
                        return false;
                    break;
                    

                    case RebarLayoutRule.NumberWithSpacing:

                    // Sets rebarStep to spacing divided by the longest isoline length, or leaves
                    // it at Double.MinValue and returns false with an error message.
                    if (!CalculateParamStepForNumberWithSpacing(out rebarStep))
                        return false;
                    break;

                case RebarLayoutRule.MinimumClearSpacing:
                    CalculateNumberOfRebarsRequiredForMinSpacing();
                    // With a single bar there is nothing to interpolate, so only the start chain
                    // is added and its validation decides the result.
                    if (barNumber == 1)
                    {
                        if (data.AddBarGeometry(IntersectionInfoUtils.GetCurves(startRebarCurves)) != RebarFreeFormValidationResult.Success)
                            return false;
                        return true;
                        
                    }
                    break;
            }

            // Checked after the layout branches because three of them may have replaced barNumber
            // with a computed value.
            if (barNumber > 1002)    //AddPassThroughRebar will use the next to commands so keep in mind to always trow an exception (or return false) if barNumber exceeds 1002
            {
                data.GetRebarUpdateCurvesData().ErrorMessage = Properties.Resources.string_too_many_bars;
                return false;
            }

            double longestDistance = 0 ;
            // The longest isoline length is the reference for custom spacings. Each isoline's
            // spacings are scaled by its own length over this length.
            FreeFormCurveUtils.GetLongestCurve(helperCurves, out longestDistance);
            IList<double> spacings = null;
            if (layoutRule == Autodesk.Revit.DB.Structure.RebarLayoutRule.CustomSpacing)
            {
                // Custom spacings are recomputed here from the rebar's layout formula over the
                // longest length. This repeats the call made in
                // CalculateNumberOfRebarsRequiredForCustomSpacing, so both use the same list.
                Rebar aRebar = data.GetRebarUpdateCurvesData().GetDocument().GetElement(data.GetRebarUpdateCurvesData().GetRebarId()) as Rebar;
                if (aRebar == null)
                    return false;
                spacings = Rebar.ComputeSpacingsBetweenBars(aRebar.Document, aRebar.GetLayoutFormula(false), longestDistance);
            }
            foreach (FreeFormCurve helperCurve in helperCurves)
            {
                if (rebarStep == Double.MinValue)
                {
                    if (layoutRule == RebarLayoutRule.CustomSpacing)
                    {
                        if (spacings.Count() == 0)
                            return false;
                        // Ratio of this isoline's length to the longest one. For example, with an
                        // isoline of 6, a longest length of 10 and spacings [2, 3], the ratio is
                        // 0.6 and the scaled spacings are [1.2, 1.8]. Every isoline then gets
                        // spacings.Count + 1 points in the same proportions.
                        double sacledStep = helperCurve.ApproximateLength / longestDistance;
                        IList<double> scaledSpacings = spacings.Select(s => s * sacledStep).ToList();
                        helperCurve.TransformControlPointsToSamplePointsForCustomSpacing(spacings.Count + 1, scaledSpacings);
                    }
                    else
                    {
                        // FixedNumber, MaximumSpacing and MinimumClearSpacing all end here and
                        // split each isoline into barNumber sample points.
                        helperCurve.TransformControlPointsToSamplePoints(barNumber);
                    }
                }
                else
                {
                    // NumberWithSpacing places barNumber points that are rebarStep apart in the
                    // normalized parameter of every isoline.
                    helperCurve.TransformControlPointsToSamplePointsForNWS(barNumber, rebarStep);
                }
            }
            
            // Resampling must finish before this call, because addRebars reads control point
            // indices 0 to barNumber - 1 from every isoline.
            bool res = addRebars();
            return res;
        }

        /// <summary>
        /// Adds bars 0 to barNumber - 1 in order and returns false at the first validation failure.
        /// Bars already added before that failure stay in data.
        /// </summary>
        private bool addRebars()
        {
            for (int index = 0; index < barNumber; index++)
            {
                RebarFreeFormValidationResult res = data.AddBarGeometry(ComputeBarAtIndex(index));
                
                if (res != RebarFreeFormValidationResult.Success)
                    return false;
            }


            return true;
        }

        /// <summary>
        /// Gathers the control point at this index from each isoline, in helperCurves order, into a
        /// new curve. For example, with three isolines and index 2, the third point of each forms a
        /// three-point bar. GetSmartCurves then turns it into curves using the stored bending
        /// radius.
        /// </summary>
        private List<Curve> ComputeBarAtIndex(int index)
        {
            FreeFormCurve barCurve = new FreeFormCurve();
            foreach (FreeFormCurve helperCurve in helperCurves)
                barCurve.ControlPoints.Add(helperCurve.ControlPoints[index]);
            return FreeFormCurveUtils.GetSmartCurves(barCurve, bendingRadius);
        }

        /// <summary>
        /// endRebarCurves is passed by ref, so AlignBars may replace the list this instance holds.
        /// </summary>
        public void AllignStartEndRebars()
        {
            BarGeomUtil.AlignBars(startRebarCurves, ref endRebarCurves);
        }


        public bool GenerateInterpolatingLines()
        {
            // helperCurves is reset to an empty list first. An early false return therefore leaves
            // it empty rather than null.
            helperCurves = new List<FreeFormCurve>();
            List<FreeFormCurve> isolines = new List<FreeFormCurve>();
            // Number of points each start segment is split into, or the base division count when
            // the chains differ in length.
            int isolineNumber = DebugModes.GetIsolineNumber();
            //Change the curve tesselation here
            if (StartRebarCurves.Count == EndRebarCurves.Count)
            {
                // Records whether the last isoline of the previous segment was built. Only then is
                // the first isoline of the next segment compared with it.
                bool prevSuccess = true;
                for (int i = 0; i < StartRebarCurves.Count; i++)
                {
                    // Both tessellations are indexed with the same j, so the end segment must give
                    // at least as many points as the start segment.
                    List<PointOnBar> startPoints = PointOnBar.TesselateIntersection(startRebarCurves[i], isolineNumber);
                    List<PointOnBar> endPoints = PointOnBar.TesselateIntersection(endRebarCurves[i], isolineNumber);
                    // Face edge that matches the start segment. GetDirectionTowardsTheFace uses it
                    // to orient the first step of each isoline into the face rather than away from
                    // it.
                    Curve edge = GetCorespondingEdgeForIntersectionCurve(startRebarCurves[i].FirstFace, startRebarCurves[i].OriginalIntersectionTrf);
                    for (int j = 0; j < startPoints.Count; j++)
                    {
                        FreeFormCurve iso = null;
                        try
                        {
                            // Direction exceptions thrown inside GetDirection or
                            // CheckVectorAlignment arrive here. They stop the whole generation
                            // with a matching error message instead of skipping one isoline.
                            XYZ dir = GetDirectionTowardsTheFace(edge, startPoints[j].XYZ, startPoints[j].FreeFormFace);
                            iso = CreateIsoline(startPoints[j], endPoints[j], ReinforcedFaces, ReinforcementOffset, dir, startRebarCurves[i].CurveTrf);
                        }
                        catch (DirectionExceptionForSwitchinFaces)
                        {
                            data.GetRebarUpdateCurvesData().ErrorMessage = Properties.Resources.string_no_valid_direction_for_switch_face;
                            return false;
                        }
                        catch (DirectionExceptionForFirstStep)
                        {
                            data.GetRebarUpdateCurvesData().ErrorMessage = Properties.Resources.string_no_valid_direction_for_isoline;
                            return false;
                        }
                        // An isoline that failed or has fewer than two points is skipped. If it
                        // was the last point of the segment, prevSuccess turns false so the next
                        // segment's first isoline is kept without comparison.
                        if (iso == null || iso.ControlPoints.Count < 2)
                        {
                            if (j == startPoints.Count - 1)
                                prevSuccess = false;
                            continue;
                        }
                        if (j == startPoints.Count - 1)
                            prevSuccess = true;
                        // Adjacent segments share an end point, so the first isoline of segment i
                        // and the last one of segment i - 1 start from the same place. This block
                        // keeps only one of the two.
                        if (j == 0 && i > 0 && isolines.Count > 0)
                        {
                            FreeFormCurve prevIso = isolines.ElementAt(isolines.Count - 1);
                            if (prevSuccess)
                            {
                                // With tolerance c, a ratio strictly between 1 - c and 1 + c
                                // counts as the same isoline. For example, with c = 0.05, lengths
                                // 10 and 10.3 give 1.03, and the shorter previous one is kept. A
                                // ratio outside the band is reported as a failed face switch.
                                double lengthRatio = iso.ApproximateLength / prevIso.ApproximateLength;
                                double coefDiff = DebugModes.GetSameStartEndPointIsolineTolerance();
                                if (DoubleUtils.IsLessThan(1 - coefDiff, lengthRatio) && DoubleUtils.IsLessThan(lengthRatio, 1 + coefDiff))
                                {
                                    if (DoubleUtils.IsLessThan(prevIso.ApproximateLength, iso.ApproximateLength))
                                        continue;
                                    else
                                        isolines.RemoveAt(isolines.Count - 1);
                                }
                                else
                                {
                                    data.GetRebarUpdateCurvesData().ErrorMessage = Properties.Resources.string_no_valid_direction_for_switch_face;
                                    return false;
                                }
                            }

                        }
                        // Reached for every successful isoline except a duplicate whose previous
                        // twin was shorter.
                        isolines.Add(iso);
                    }
                }
            }
            else
            {
                List<PointOnBar> startRebarGeometryControlPoints;
                List<PointOnBar> endRebarGeometryControlPoints;
                // Uses the larger segment count times isolineNumber as the number of uniform
                // divisions. For example, 3 and 2 segments with isolineNumber 4 give 12.
                int max = StartRebarCurves.Count > EndRebarCurves.Count ? StartRebarCurves.Count : EndRebarCurves.Count;
                max *= isolineNumber;
                GenerateIsolineEnds(StartRebarCurves, EndRebarCurves, out startRebarGeometryControlPoints, out endRebarGeometryControlPoints, max);
                // Skips the first and last pairs, which are the chain ends at fractions 0 and 1
                // after sorting. Only inner isolines are built in this mode.
                for (int i = 1; i < startRebarGeometryControlPoints.Count - 1; i++)
                {
                    try
                    {
                        // No face direction or originating segment is passed, so GetDirection does
                        // no orientation flip and GetTangent returns null for the first step.
                        FreeFormCurve iso = CreateIsoline(startRebarGeometryControlPoints[i], endRebarGeometryControlPoints[i], ReinforcedFaces, ReinforcementOffset, null);
                        if (iso == null || iso.ControlPoints.Count < 2)
                            continue;
                        isolines.Add(iso);
                    }
                    catch (DirectionExceptionForSwitchinFaces)
                    {
                        data.GetRebarUpdateCurvesData().ErrorMessage = Properties.Resources.string_no_valid_direction_for_switch_face;
                        return false;
                    }
                    catch (DirectionExceptionForFirstStep)
                    {
                        data.GetRebarUpdateCurvesData().ErrorMessage = Properties.Resources.string_no_valid_direction_for_isoline;
                        return false;
                    }
                }
            }
                // Isolines are copied into helperCurves only after the loops finish. Every failure
                // path returns before reaching this point.
                helperCurves.AddRange(isolines); 
                return true;
            

        }
        /// <summary>
        /// Produces matching start and end points at shared length fractions. These are every
        /// internal segment joint of both chains, plus isolineNb + 1 uniform fractions from 0 to 1.
        /// For example, start segments 3 and 1 give 0.75, end segments 2, 2, 2 give 0.333 and
        /// 0.667, and isolineNb 4 adds 0, 0.25, 0.5, 0.75, 1. The sorted list keeps 0.75 twice,
        /// since duplicates are not removed.
        /// </summary>
        public void GenerateIsolineEnds(List<IntersectionInfo> startCurves, List<IntersectionInfo> endCurves, out List<PointOnBar> startRebarGeometryControlPoints, out List<PointOnBar> endRebarGeometryControlPoints, int isolineNb)
        {
            startRebarGeometryControlPoints = new List<PointOnBar>();
            endRebarGeometryControlPoints = new List<PointOnBar>();
            
            // Totals used to normalize the running sums. Each fraction is later evaluated on both
            // chains against these totals.
            double startCurvesLength = IntersectionInfoUtils.GetTotalLenght(startCurves);
            double endCurvesLength = IntersectionInfoUtils.GetTotalLenght(endCurves);
            
            double currentLength = 0;
            List<double> fractions = new List<double>();
            for (int i = 0; i < startCurves.Count - 1; i++) // No need to include the last fraction since it's the same with isolineFraction_max
                                                            //startNumber - 1 number of middle points on the start curve
                                                            //each point has a corespondent on the end curve
            {                                               
                currentLength += startCurves[i].CurveTrf.ApproximateLength;
                fractions.Add(currentLength / startCurvesLength);
            }

            currentLength = 0;
            // Joints of the end chain go into the same list, so the start chain also receives a
            // point at each end-chain joint.
            for (int i = 0; i < endCurves.Count - 1; i++)
            {
                currentLength += endCurves[i].CurveTrf.ApproximateLength;
                fractions.Add(currentLength / endCurvesLength);
            }

            for (double i = 0; i <= isolineNb; i++)
            {
                fractions.Add(i / isolineNb);
            }
            // Sorting keeps the start and end lists in increasing fraction order, which the
            // caller's skip of the first and last index depends on.
            fractions.Sort();

            foreach (double aFraction in fractions)
            {
                // The same fraction is evaluated on both chains, so entry k of each output list
                // forms one isoline's end pair.
                startRebarGeometryControlPoints.Add(IntersectionInfoUtils.Evaluate(startCurves, aFraction, startCurvesLength));
                endRebarGeometryControlPoints.Add(IntersectionInfoUtils.Evaluate(endCurves, aFraction, endCurvesLength));
            }
        }

        /// <summary>
        /// Uses the shortest isoline, so the bar count is limited by the tightest isoline. Each gap
        /// is clear spacing plus bar diameter. For example, length 10, spacing 1.8 and diameter 0.2
        /// give (int)(10 / 2) + 1 = 6 bars.
        /// </summary>
        private void CalculateNumberOfRebarsRequiredForMinSpacing()
        {

            double spacing = data.GetRebarUpdateCurvesData().Spacing;
            double bModelDiameter = data.GetRebarUpdateCurvesData().GetBarModelDiameter();
            double length = 0;
            FreeFormCurve shortestCurve = FreeFormCurveUtils.GetShortestCurve(helperCurves, out length);
            barNumber = (int)(((length - Double.Epsilon)) / (spacing + bModelDiameter)) + 1;
            // The distribution path is set only when a shortest isoline with at least two points
            // exists. The bar count above is set in every case.
            if (shortestCurve != null && shortestCurve.ControlPoints.Count > 1)
            {
                FreeFormCurve pathReinf = FreeFormCurve.Create(shortestCurve.ControlPoints);
                pathReinf.TransformControlPointsToSamplePoints(barNumber);
                data.SetDistributionPath(new List<Curve>() { pathReinf.GetCurve() });
            }
        }
        /// <summary>
        /// Counts bars along the longest isoline, so no isoline spacing exceeds the given spacing.
        /// For example, length 10 and spacing 3 give (int)3.33 + 2 = 5 bars.
        /// </summary>
        private void CalculateNumberOfRebarsRequiredForMaxOrFixedSpacing()
        {
            double spacing = data.GetRebarUpdateCurvesData().Spacing;
            double length = 0;
            FreeFormCurve longestCurve = FreeFormCurveUtils.GetLongestCurve(helperCurves, out length);
            /*Originaly there was no +2, only +1.
            * The new createBarGeometry does not create rebars for the boundries. Those ends are suposed to already have rebars
            */
            barNumber = (int)(((length - Double.Epsilon)) / spacing) + 2;   
            // A copy of the longest isoline, resampled to the new bar count, becomes the
            // distribution path.
            if (longestCurve != null && longestCurve.ControlPoints.Count > 1)
            {
                FreeFormCurve pathReinf = FreeFormCurve.Create(longestCurve.ControlPoints);
                pathReinf.TransformControlPointsToSamplePoints(barNumber);
                data.SetDistributionPath(new List<Curve>() { pathReinf.GetCurve() });
            }
        }
        /// <summary>
        /// Returns false without setting ErrorMessage when the rebar element cannot be resolved.
        /// Returns false with a message when the formula gives no spacing or more total spacing
        /// than the longest length.
        /// </summary>
        private bool CalculateNumberOfRebarsRequiredForCustomSpacing()
        {
            Rebar aRebar = data.GetRebarUpdateCurvesData().GetDocument().GetElement(data.GetRebarUpdateCurvesData().GetRebarId()) as Rebar;
            if (aRebar == null)
                return false;
            
            double length = 0;
            FreeFormCurve longestCurve = FreeFormCurveUtils.GetLongestCurve(helperCurves, out length);
            // Spacings are computed for the longest isoline's length. CreateBarGeometrySet scales
            // them down for shorter isolines.
            IList<double> spacings = Rebar.ComputeSpacingsBetweenBars(aRebar.Document, aRebar.GetLayoutFormula(false), length);
            double sumOfSpacings = spacings.Sum();
            // Rejects a zero total and a total longer than the isoline. For example, spacings [4,
            // 4, 4] on length 10 sum to 12 and fail.
            if(MathUtils.AlmostEqual(sumOfSpacings, 0) || MathUtils.isStrictlyLessThan(length, sumOfSpacings))
            {
                data.GetRebarUpdateCurvesData().ErrorMessage = Properties.Resources.string_incorrect_number_with_spacing;
                return false ;
            }
            // n spacings separate n + 1 bars. For example, [2, 3, 2] gives 4 bars.
            barNumber = spacings.Count + 1;
            if (longestCurve != null && longestCurve.ControlPoints.Count > 1)
            {
                longestCurve = FreeFormCurve.Create(longestCurve.ControlPoints);
                longestCurve.TransformControlPointsToSamplePointsForCustomSpacing(barNumber, spacings);
                data.SetDistributionPath(new List<Curve>() { longestCurve.GetCurve() });
                
            }
            return true;
        }
        /// <summary>
        /// Checks that barNumber bars at the given spacing fit on the longest isoline. A length of
        /// 10 with spacing 2 allows (int)5 + 2 = 7, so barNumber 6 passes and 7 fails. The step is
        /// returned as a normalized fraction of that length.
        /// </summary>
        private bool CalculateParamStepForNumberWithSpacing(out double paramStep)
        {
            double spacing = data.GetRebarUpdateCurvesData().Spacing;
            paramStep = Double.MinValue;
            double length = 0;
            FreeFormCurve longestCurve = FreeFormCurveUtils.GetLongestCurve(helperCurves, out length);
            /*Originaly there was no +2, only +1.
            *There two barNumber values that are involved in bars creation: one is the one given by the user : barNumberUser
            *another one is used to draw curves when generating a set of curves (using barNumberTemp) : barNumberTemp. barNumberTemp is always equal or greater than barNumberUser
            *The new createBarGeometry does not create rebars for the boundries. Those ends are suposed to already have rebars
            */
            int barNumberTemp = (int)(((length - Double.Epsilon)) / spacing) + 2;
  
            if (barNumberTemp <= barNumber)
            {
                data.GetRebarUpdateCurvesData().ErrorMessage = Properties.Resources.string_incorrect_number_with_spacing;
                return false;
            }
            // Spacing as a fraction of the longest length. For example, 2 over 10 gives 0.2, and
            // every isoline uses the same fraction of its own length.
            paramStep = spacing / length;
            if (longestCurve != null && longestCurve.ControlPoints.Count > 1)
            {
                longestCurve = FreeFormCurve.Create(longestCurve.ControlPoints);
                longestCurve.TransformControlPointsToSamplePointsForNWS(barNumber, paramStep);
                data.SetDistributionPath(new List<Curve>() { longestCurve.GetCurve() });
            }
            return true;
        }
        /// <summary>
        /// Makes two candidates one step away, along the projected direction and against it, then
        /// picks one by the first test that applies. Farthest from the previous point wins, with
        /// ties going to the positive candidate. Otherwise the first candidate that projects onto
        /// the current face wins, then the one nearer the edge point, and finally the positive one.
        /// </summary>
        static private XYZ GetNextStep(Plane plane, XYZ endPointVectorTrf, double step, XYZ comparisonPoint, FreeFormFace currentFace = null, XYZ edgeIntersection = null)
        {
            XYZ positiveVectorDir = GetNextStepOnPlane(plane, endPointVectorTrf, step);
            XYZ negativeVectorDir = GetNextStepOnPlane(plane, endPointVectorTrf.Negate(), step);
            // Moving away from the previous point keeps the walk from stepping back along the path
            // it just made.
            if (comparisonPoint != null)
            {
                if (comparisonPoint.DistanceTo(positiveVectorDir) >= comparisonPoint.DistanceTo(negativeVectorDir))
                    return positiveVectorDir;
                else
                    return negativeVectorDir;
            }

            // If neither candidate projects onto the face, the choice falls through to the edge
            // test or the default.
            if (currentFace != null)
            {
                if (currentFace.ProjectPointOnFace(positiveVectorDir) != null)
                    return positiveVectorDir;
                else if (currentFace.ProjectPointOnFace(negativeVectorDir) != null)
                    return negativeVectorDir;
            }

            if (edgeIntersection != null)
            {
                if (positiveVectorDir.DistanceTo(edgeIntersection) < negativeVectorDir.DistanceTo(edgeIntersection))
                    return positiveVectorDir;
                else
                    return negativeVectorDir;
            }

            return positiveVectorDir;

        }

        /// <summary>
        /// Projects the direction onto the plane through its XVec and YVec components and drops the
        /// normal component. The in-plane vector then goes to OffsetPoint with the step as
        /// distance, starting from the plane origin.
        /// </summary>
        static private XYZ GetNextStepOnPlane(Plane plane, XYZ endPointVectorTrf, double step)
        {
            // Dot products of the direction with the plane's two axes give its in-plane
            // coordinates.
            UV dirProj = new UV(
                    endPointVectorTrf.X * plane.XVec.X + endPointVectorTrf.Y * plane.XVec.Y + endPointVectorTrf.Z * plane.XVec.Z,
                    endPointVectorTrf.X * plane.YVec.X + endPointVectorTrf.Y * plane.YVec.Y + endPointVectorTrf.Z * plane.YVec.Z
                );
            XYZ projectedVector = new XYZ(
                dirProj.U * plane.XVec.X + dirProj.V * plane.YVec.X,
                dirProj.U * plane.XVec.Y + dirProj.V * plane.YVec.Y,
                dirProj.U * plane.XVec.Z + dirProj.V * plane.YVec.Z
                );
            // The origin is added here and subtracted in the next call, so only the in-plane
            // vector reaches OffsetPoint.
            projectedVector += plane.Origin;
            return FreeFormCurveUtils.OffsetPoint(plane.Origin, projectedVector - plane.Origin, step);
        }
        /// <summary>
        /// Cuts the face's edges with a plane that contains the walk direction and the face normal.
        /// It keeps the nearest cut point that lies within one step, is closer than the end point
        /// and is ahead of the previous point. On a hit it moves pointTrf onto the edge and
        /// replaces normalTrf with the face normal there. On a miss it returns null and leaves both
        /// ref arguments unchanged.
        /// </summary>
        static private Curve GetNearbyEdge(ref XYZ pointTrf, FreeFormFace aFaceOrig, XYZ endPointTrf, double step, ref XYZ normalTrf, XYZ previousPointTrf)
        {
            Curve currentClosestEdge = null;
            double tempDistance = double.MaxValue;
            XYZ closestIntersectionPointTrf = null;

            XYZ testDirectionOrig = (endPointTrf - pointTrf).Normalize();
            // The plane normal is perpendicular to both the direction and the face normal, so the
            // plane holds the path the walk would follow on the face.
            XYZ testNormalOrig = testDirectionOrig.CrossProduct(normalTrf).Normalize();
            if (testNormalOrig.IsAlmostEqualTo(XYZ.Zero))
                return null;
            List<CurveLoop> aFaceEdgesOrig = aFaceOrig.GetEdgesAsCurveLoops();
            if (aFaceEdgesOrig == null || aFaceEdgesOrig.Count <= 0)
                return null;

            Plane testPlaneOrig = Plane.CreateByNormalAndOrigin(testNormalOrig, pointTrf);
            foreach (var curveLoop in aFaceEdgesOrig)
            {
                CurveLoopIterator curveLoopIterator = curveLoop.GetCurveLoopIterator();
                while (curveLoopIterator.MoveNext())
                {
                    Curve curve = curveLoopIterator.Current;
                    // Edges come in the face's local frame and are transformed before cutting, so
                    // the intersection points match the transformed walk points.
                    List<XYZ> intersectionPoints = FreeFormCurveUtils.IntersectWithCurve(testPlaneOrig, curve.CreateTransformed(aFaceOrig.Transform), 
                                                                                            DoubleUtils.GetIntersectionEpsilon(), false);
                    if (intersectionPoints != null)
                    {
                        foreach (XYZ aPoint in intersectionPoints)
                        {
                            double distance = pointTrf.DistanceTo(aPoint);
                            //The nearest edge of the face
                            if ((distance < tempDistance) && (distance < step) && distance < pointTrf.DistanceTo(endPointTrf))
                            {
                                // A point is ahead when it lies farther from the previous point
                                // than the current point does. This stops the walk from going back
                                // to the edge it has just crossed.
                                if ((previousPointTrf == null) || (previousPointTrf.DistanceTo(aPoint) > previousPointTrf.DistanceTo(pointTrf)))
                                {
                                    closestIntersectionPointTrf = aPoint;
                                    tempDistance = distance;
                                    currentClosestEdge = curve.CreateTransformed(aFaceOrig.Transform);
                                }
                            }
                        }
                    }
                }
            }
            if (currentClosestEdge == null || closestIntersectionPointTrf == null)
                return null;
            // The normal is taken at the edge point itself. The caller offsets that point and
            // passes this normal on to FindCommonEdgeFace.
            XYZ newNormalOrig = aFaceOrig.GetNormalForPoint(closestIntersectionPointTrf);
            if (newNormalOrig == null)
                return null;
            normalTrf = newNormalOrig;
            pointTrf = closestIntersectionPointTrf;
            return currentClosestEdge;
        }

        /// <summary>
        /// Projects the point onto every face and keeps the result with the smallest projection
        /// distance. On equal distances the earlier face is kept. The face and its normal at the
        /// projected UV are returned through the out parameters, and everything is null when no
        /// face accepts the projection.
        /// </summary>
        static private XYZ FindClosestProjection(XYZ originalPntTrf, List<FreeFormFace> facesOrig, out FreeFormFace foundFaceOrig, out XYZ computedNormalTrf)
        {
            foundFaceOrig = null;
            computedNormalTrf = null;
            if (facesOrig == null || facesOrig.Count == 0 || originalPntTrf == null)
                return null;
            IntersectionResult closestResult = null;
            XYZ result = null;
            for (int i = 0; i < facesOrig.Count; i++)
            {
                IntersectionResult tempRes;
                XYZ tempPoint = facesOrig[i].ProjectPointOnFace(originalPntTrf, out tempRes);
                if (tempRes != null)
                {
                    if (closestResult == null || closestResult.Distance > tempRes.Distance)
                    {
                        closestResult = tempRes;
                        result = tempPoint;
                        foundFaceOrig = facesOrig[i];
                    }
                }
            }

            if (closestResult == null)
                return null;
            // The normal comes from the chosen face at the UV of its own projection, so it matches
            // the returned point.
            computedNormalTrf = foundFaceOrig.ComputeNormal(closestResult.UVPoint);
            return result;
        }

        /// <summary>
        /// Looks for a face other than the originating one that has an edge matching the crossed
        /// edge. It moves the normal to that face and computes a new direction that crosses into
        /// it.
        /// </summary>
        private FreeFormFace FindCommonEdgeFace(List<FreeFormFace> facesOrig, FreeFormFace originatingFaceOrig, XYZ pointOnEdgeTrf,
                                                    ref XYZ nextNormalTrf, ref XYZ currentDirectionTrf, XYZ endPointProjectionTrf, double isolineStep, Curve edge)
        {
            // Normal of the face being left. It is passed to GetDirection as the previous normal,
            // which turns on the inner-corner check and turns off the face-direction flip.
            XYZ orig = nextNormalTrf;
            FreeFormFace nextFace = null;
            Curve nextFaceEdge = null;
            bool foundEdge = false;
            foreach (FreeFormFace aFace in facesOrig)
            {
                if (aFace.Equals(originatingFaceOrig))
                    continue;
                List<CurveLoop> aFaceEdgesOrig = aFace.GetEdgesAsCurveLoops();
                if (aFaceEdgesOrig.Count <= 0)
                    continue;
                foreach (var curveLoop in aFaceEdgesOrig)
                {
                    CurveLoopIterator curveLoopIterator = curveLoop.GetCurveLoopIterator();
                    while (curveLoopIterator.MoveNext())
                    {
                        nextFaceEdge = curveLoopIterator.Current.CreateTransformed(aFace.Transform);
                        // Matching is by end points in either order plus the midpoint, so an edge
                        // stored in the opposite direction on the neighbour still matches.
                        if (AreCurvesIdentical(edge, nextFaceEdge))
                        {
                            nextNormalTrf = aFace.GetNormalForPoint(pointOnEdgeTrf);
                            nextFace = aFace;
                            foundEdge = true;
                            break;
                        }
                    }
                    if (foundEdge)
                        break;
                }
                if (foundEdge)
                    break;
            }
            if (nextFace == null || nextFaceEdge == null || nextNormalTrf == null)
                return null;

            XYZ tangent = GetTangent(nextFaceEdge, pointOnEdgeTrf);
            // Normal cross edge tangent lies in the new face's tangent plane and across the edge.
            // It serves as the reference direction for the step onto that face.
            XYZ faceDirection = nextNormalTrf.CrossProduct(tangent);
            currentDirectionTrf = GetDirection(nextFace, isolineStep, endPointProjectionTrf, nextNormalTrf, pointOnEdgeTrf, tangent, faceDirection, orig);
            if (currentDirectionTrf == null)
            {
                // Sets the same message that the switch-face exception produces, and the walk then
                // falls back to GetNextFace.
                data.GetRebarUpdateCurvesData().ErrorMessage = Properties.Resources.string_no_valid_direction_for_switch_face;
                return null;
            }
            return nextFace;
            

        }
        /// <summary>
        /// Both end points of curve1 must match an end point of curve2 in either orientation, and
        /// the points at normalized parameter 0.5 must also coincide. Reversed copies of one curve
        /// pass, since both have the same point at mid-parameter.
        /// </summary>
        private static bool AreCurvesIdentical(Curve curve1, Curve curve2 )
        {

            if (!(curve1.GetEndPoint(0).IsAlmostEqualTo(curve2.GetEndPoint(0)) || curve1.GetEndPoint(0).IsAlmostEqualTo(curve2.GetEndPoint(1))))
                return false;
            if (!(curve1.GetEndPoint(1).IsAlmostEqualTo(curve2.GetEndPoint(0)) || curve1.GetEndPoint(1).IsAlmostEqualTo(curve2.GetEndPoint(1))))
                return false;
            if (!curve1.Evaluate(0.5, true).IsAlmostEqualTo(curve2.Evaluate(0.5, true)))
                return false;

            return true;

        }
        
        /// <summary>
        /// Cuts every face edge with the plane that contains the current point, the direction to
        /// the end and the normal. Only points almost straight ahead count, that is, points whose
        /// unit direction has a dot product above 1 minus the angle epsilon. The nearest such point
        /// beyond ten intersection epsilons and short of the end point wins. Returns that edge's
        /// face and sets nextXYZTrf, or returns null.
        /// </summary>
        private static FreeFormFace GetNextFace(List<FreeFormFace> facesOrig, XYZ endPointTrf, XYZ currentPointTrf, XYZ normalTrf, out XYZ nextXYZTrf)
        {
            XYZ direction = endPointTrf - currentPointTrf;
            nextXYZTrf = null;
            Plane plane = Plane.CreateByNormalAndOrigin((direction.Normalize().CrossProduct(normalTrf.Normalize())), currentPointTrf);
            FreeFormFace nextFace = null;
            foreach (FreeFormFace aFace in facesOrig)
            {
                List<CurveLoop> aFaceEdges = aFace.GetEdgesAsCurveLoops();
                if (aFaceEdges.Count <= 0)
                    continue;
                foreach (var curveLoop in aFaceEdges)
                {
                    CurveLoopIterator curveLoopIterator = curveLoop.GetCurveLoopIterator();
                    while (curveLoopIterator.MoveNext())
                    {
                        Curve curve = curveLoopIterator.Current;
                        List<XYZ> intersectionPoints = FreeFormCurveUtils.IntersectWithCurve(plane ,curve.CreateTransformed(aFace.Transform), DoubleUtils.GetIntersectionEpsilon(), false);
                        if (intersectionPoints != null)
                        {
                            foreach (XYZ aPoint in intersectionPoints)
                            {
                                
                                // Points that coincide with the current point are skipped, since
                                // normalizing a zero offset gives no usable direction.
                                if ((aPoint != null) && (!currentPointTrf.IsAlmostEqualTo(aPoint)))
                                {
                                    double theAngle = direction.Normalize().DotProduct((aPoint - currentPointTrf).Normalize());
                                    if (theAngle > (1 - DoubleUtils.GetAngleEpsilon()))
                                    {
                                        if ( (nextXYZTrf == null) || nextXYZTrf.DistanceTo(currentPointTrf) > aPoint.DistanceTo(currentPointTrf) )
                                        {
                                            // The lower bound drops the edge the walk currently
                                            // stands on. The upper bound drops edges beyond the
                                            // end point.
                                            if ((aPoint.DistanceTo(currentPointTrf) > DoubleUtils.GetIntersectionEpsilon() *10) && (aPoint.DistanceTo(currentPointTrf) < endPointTrf.DistanceTo(currentPointTrf)))
                                            {
                                                nextFace = aFace;
                                                nextXYZTrf = aPoint;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (nextXYZTrf == null)
                return null;
            return nextFace;

        }
        
        /// <summary>
        /// Builds one isoline between two bar points by walking the faces in steps of isolineStep.
        /// Each face crossing closes a piece, and AllignIsolineCurves joins the pieces into one
        /// curve at the end. Returns null when there are no faces, no end projection, no start
        /// direction, or when a walk fails or grows past its limits. Direction exceptions from
        /// GetDirection are not caught here.
        /// </summary>
        public FreeFormCurve CreateIsoline(PointOnBar startPointOnBar, PointOnBar endPointOnBar,
                                            List<FreeFormFace> facesOrig, double offset, XYZ faceDirection, Curve originatingBarSegmentTrf = null)
        {
            List<FreeFormCurve> isolines = new List<FreeFormCurve>();
            FreeFormCurve currentReinf = new FreeFormCurve();
            // Gives either the point offset from the face along its normal, when that lies within
            // the collinearity tolerance of the input, or the input itself. So the bar points are
            // expected to already sit at the offset distance.
            XYZ pointOnBarTrf = ProjectAndOffsetPoint(startPointOnBar.XYZ, startPointOnBar.FreeFormFace, offset);
            XYZ pointOnEdgeTrf = ProjectAndOffsetPoint(endPointOnBar.XYZ, endPointOnBar.FreeFormFace, offset);
            #region Emergency points if one projection fails
            if (pointOnBarTrf == null)
                pointOnBarTrf = startPointOnBar.XYZ;
            if (pointOnEdgeTrf == null)
                pointOnEdgeTrf = endPointOnBar.XYZ;
            #endregion
            //The points are already offseted 
            currentReinf.ControlPoints.Add(pointOnBarTrf);

            // Walk step in Revit internal length units. It is also the distance at which the walk
            // counts as having reached the end point.
            double isolineStep = 0.5;
            if (facesOrig == null || facesOrig.Count == 0)
                return null;
            // A single planar face needs no walk, so the isoline is the straight segment between
            // the two offset points.
            if ((facesOrig.Count == 1) && facesOrig[0].Face.GetType() == typeof(PlanarFace))
                return FreeFormCurve.Create(new List<XYZ>() { pointOnBarTrf, pointOnEdgeTrf });

            // The walk aims at the end point projected onto the trimmed face, or onto the face's
            // untrimmed surface if that fails.
            XYZ endPointProjectionTrf = endPointOnBar.FreeFormFace.ProjectPointOnFace(endPointOnBar.XYZ);
            if (endPointProjectionTrf == null)
            {
                endPointProjectionTrf = endPointOnBar.FreeFormFace.ProjectPointOnSurface(endPointOnBar.XYZ);
                if (endPointProjectionTrf == null)
                    return null;
            }
            #region First Step
            XYZ currentDirectionTrf;
            XYZ prevDirectionTrf = null;
            XYZ projectedNormalTrf = null;
            FreeFormFace currentFace;

            XYZ firstProjection = FindClosestProjection(startPointOnBar.XYZ, new List<FreeFormFace>() { startPointOnBar.FreeFormFace },
                                                                        out currentFace, out projectedNormalTrf);
            XYZ prevPointTrf = null;
            // If the start projects onto its own face, only a direction is needed. Otherwise the
            // start lies outside the trimmed face, and WalkOnSurface first brings it back inside
            // over the surface.
            if (firstProjection != null)
            {
                XYZ tangent = GetTangent(originatingBarSegmentTrf, startPointOnBar.XYZ);
                currentDirectionTrf = GetDirection(startPointOnBar.FreeFormFace, isolineStep, endPointProjectionTrf, projectedNormalTrf, firstProjection, tangent, faceDirection);
                
                if (currentDirectionTrf == null)
                    return null;
            }
            else
            {
                 // Projection onto the untrimmed surface also provides the normal used for the
                 // first step's plane.
                 firstProjection = startPointOnBar.ProjectOnSurface(out projectedNormalTrf);
                
                XYZ tangent = GetTangent(originatingBarSegmentTrf, startPointOnBar.XYZ);
                
                currentDirectionTrf = GetDirection(startPointOnBar.FreeFormFace, isolineStep, endPointProjectionTrf, projectedNormalTrf, firstProjection, tangent, faceDirection);


                if (currentDirectionTrf == null)
                    return null;
                                     
                List<List<XYZ>> controlPoints = null;
                currentFace = startPointOnBar.FreeFormFace;
                // The first inner list continues the current piece. Each further list starts a new
                // piece after the previous one is saved as a curve.
                controlPoints = WalkOnSurface(ref currentFace, endPointOnBar.FreeFormFace, ref firstProjection, ref projectedNormalTrf, endPointProjectionTrf, isolineStep, offset, ref currentDirectionTrf, ref prevPointTrf);
                if (controlPoints == null)
                    return null;
                currentReinf.ControlPoints.AddRange(controlPoints[0]);
                for (int i = 1; i < controlPoints.Count; i++)
                {
                    FreeFormCurve newCurve = FreeFormCurve.Create(currentReinf.ControlPoints);
                    isolines.Add(newCurve);
                    currentReinf.ControlPoints.Clear();
                    currentReinf.ControlPoints.AddRange(controlPoints[i]);
                }
                
            }

            #endregion
            while (true)
            {
                // Caps one piece at 1000 points and the whole isoline at 50 pieces, so a walk that
                // never reaches the end stops with null.
                if (currentReinf.ControlPoints.Count > 1000 || isolines.Count > 50)
                    return null;
                if (firstProjection.DistanceTo(endPointProjectionTrf) < isolineStep)
                {
                    break;
                }
                #region Second Step Get next point, isoline=current projection
                // Each step is taken in the tangent plane at the current projected point, then
                // projected back onto the face below.
                Plane nextPlane = Plane.CreateByNormalAndOrigin(projectedNormalTrf.Normalize(), firstProjection);
                XYZ secondPointTrf = GetNextStep(nextPlane, currentDirectionTrf, isolineStep, prevPointTrf, currentFace);
                // If the step cannot move from the current point, it is retried with the last
                // direction that worked. With no such direction yet, the isoline fails.
                if ((secondPointTrf == null || secondPointTrf.IsAlmostEqualTo(firstProjection)) && prevDirectionTrf == null)
                    return null;
                else if (secondPointTrf == null || secondPointTrf.IsAlmostEqualTo(firstProjection))
                    secondPointTrf = GetNextStep(nextPlane, prevDirectionTrf, isolineStep, prevPointTrf);
                else
                    prevDirectionTrf = currentDirectionTrf;
                #endregion
                #region Third Step Check for common edge
                // May move secondPointTrf onto a crossed edge and change projectedNormalTrf to the
                // normal there. Before any step on the current face, the start point stands in for
                // the previous point.
                Curve edgeIntersection = GetNearbyEdge(ref secondPointTrf, currentFace, endPointProjectionTrf, isolineStep, ref projectedNormalTrf, prevPointTrf ?? firstProjection);
                #region Out of the face
                // Within one step of the end, the point is snapped back onto the current face and
                // offset, then the loop ends. The final end point is added after the loop.
                if (secondPointTrf.DistanceTo(endPointProjectionTrf) < isolineStep)
                {
                    try
                    {
                        secondPointTrf = FindClosestProjection(secondPointTrf, new List<FreeFormFace>() { currentFace }, out currentFace, out projectedNormalTrf);
                        currentReinf.ControlPoints.Add(FreeFormCurveUtils.OffsetPoint(secondPointTrf, projectedNormalTrf, offset));
                    }
                    catch { }
                    break;
                }
                #endregion
                #region Common edge was found
                // The next direction aims straight at the end projection from the new point.
                // FindCommonEdgeFace may replace it.
                currentDirectionTrf = (endPointProjectionTrf - secondPointTrf).Normalize();
                if (edgeIntersection != null)
                {
                    // The edge point closes the current piece, and the same point, offset with the
                    // new face's normal, opens the next piece.
                    currentReinf.ControlPoints.Add(FreeFormCurveUtils.OffsetPoint(secondPointTrf, projectedNormalTrf, offset));

                    FreeFormFace nextFace = FindCommonEdgeFace(facesOrig, currentFace, secondPointTrf, ref projectedNormalTrf, ref currentDirectionTrf, endPointProjectionTrf, isolineStep, edgeIntersection);
                    if (nextFace != null)
                    {

                        // After a face change there is no previous point on the new face, so
                        // GetNextStep uses its face and default tests for the next step.
                        prevPointTrf = null;
                        firstProjection = secondPointTrf;
                        currentFace = nextFace;
                        FreeFormCurve newCurve = FreeFormCurve.Create(currentReinf.ControlPoints);
                        isolines.Add(newCurve);
                        currentReinf.ControlPoints.Clear();
                        currentReinf.ControlPoints.Add(FreeFormCurveUtils.OffsetPoint(secondPointTrf, projectedNormalTrf, offset));
                        
                    }
                    else
                    {
                        
                        XYZ nextPointTrf;
                        // No neighbour shares the crossed edge. The walk then looks straight ahead
                        // for the next face's edge and goes over the surface toward it.
                        nextFace = GetNextFace(facesOrig, endPointProjectionTrf, secondPointTrf, projectedNormalTrf, out nextPointTrf);
                        
                        List<List<XYZ>> controlPoints = WalkOnSurface(ref currentFace, nextFace, ref secondPointTrf, ref projectedNormalTrf, endPointProjectionTrf, isolineStep, offset, ref currentDirectionTrf, ref prevPointTrf, nextPointTrf);
                        if (controlPoints == null)
                            return null;
                        currentReinf.ControlPoints.AddRange(controlPoints[0]);
                        for (int i = 1; i < controlPoints.Count; i++)
                        {
                            FreeFormCurve newCurve = FreeFormCurve.Create(currentReinf.ControlPoints);
                            isolines.Add(newCurve);
                            currentReinf.ControlPoints.Clear();
                            currentReinf.ControlPoints.AddRange(controlPoints[i]);
                        }
                        // WalkOnSurface has moved secondPointTrf by ref, so the next iteration
                        // continues from where that walk stopped.
                        firstProjection = secondPointTrf;

                    }
                }
                #region Step through the current face
                else
                {
                    // A plain step inside the face projects back onto the same face. Failing that
                    // projection means the step left the face without an edge being found, and the
                    // isoline fails.
                    secondPointTrf = FindClosestProjection(secondPointTrf, new List<FreeFormFace>() { currentFace },
                                    out currentFace, out projectedNormalTrf);
                    if (secondPointTrf == null)
                        return null;

                    prevPointTrf = firstProjection;
                    firstProjection = secondPointTrf;
                    currentReinf.ControlPoints.Add(FreeFormCurveUtils.OffsetPoint(secondPointTrf, projectedNormalTrf, offset));
                    // This also ends the walk when the offset point, not only the projected point,
                    // comes within one step of the offset end point.
                    if (currentReinf.ControlPoints[currentReinf.ControlPoints.Count - 1].DistanceTo(pointOnEdgeTrf) < isolineStep)
                        break;
                }
                #endregion
                #endregion
                #endregion
            }
            // The offset end point always closes the last piece, whichever way the loop ended.
            currentReinf.ControlPoints.Add(pointOnEdgeTrf);

            if (currentReinf != null && currentReinf.ControlPoints.Count > 1)
                isolines.Add(currentReinf);
            return AllignIsolineCurves(isolines);
        }

        /// <summary>
        /// Returns null only when the point does not project onto the trimmed face. Otherwise it
        /// returns the computed offset point or the original point, as explained where
        /// CreateIsoline calls it.
        /// </summary>
        private static XYZ ProjectAndOffsetPoint(XYZ pointOnBar, FreeFormFace face, double offset)
        {
            IntersectionResult res = null;
            XYZ pointProjected = face.ProjectPointOnFace(pointOnBar, out res);
            if (res == null)
                return null;
            XYZ normal = face.ComputeNormal(res.UVPoint).Normalize();
            if (normal == null)
                return null;
            XYZ offsetedPoint = pointProjected + normal * offset;
            double diff = pointOnBar.DistanceTo(offsetedPoint);
            if (DoubleUtils.IsZero(diff, DoubleUtils.ColiniarityTol()))
                return offsetedPoint;
            return pointOnBar;
        }

        /// <summary>
        /// Chooses the step direction on a face. If the end point lies within about 3 degrees of
        /// the normal line, so a straight aim would leave the face, the direction comes from the
        /// face's cut by the plane across the tangent. Otherwise it aims straight at the end point,
        /// after CheckVectorAlignment, which may throw. Only on a first step with a face direction
        /// is the result flipped to agree with that direction.
        /// </summary>
        private static XYZ GetDirection(FreeFormFace currentFace, double step, XYZ endPointProjectionTrf, XYZ currentNormalTrf, XYZ currentPointTrf, XYZ tangentTrf, XYZ faceDirection, XYZ prevNormalTrf = null)
        {

            XYZ direction;
            // Absolute cosine between the normal and the line to the end point. A value of
            // Cos3Degree or more means the two are nearly parallel.
            double endPointDotProduct = Math.Abs((endPointProjectionTrf - currentPointTrf).Normalize().DotProduct(currentNormalTrf));
            if (endPointDotProduct >= DoubleUtils.Cos3Degree())//if the initial point is 'on the back' of the face to the endpoint can be computed the direction
                direction = GetDirectionVectorFromPlaneIntersection(tangentTrf, step, currentFace, currentNormalTrf, endPointProjectionTrf, currentPointTrf);
            else
            {
                direction = (endPointProjectionTrf - currentPointTrf).Normalize();
                // Without a tangent there is nothing to check against, which is the case for
                // isolines built from unequal chains.
                if (tangentTrf != null)
                    CheckVectorAlignment(direction, tangentTrf, currentNormalTrf, prevNormalTrf);

            }

            // A non-null previous normal marks a face switch. There the direction must cross the
            // edge as computed, so no flip is applied.
            if ((faceDirection == null) || (prevNormalTrf != null) || (direction == null))
                return direction;
            
            // A negative dot product means the direction points away from the face side given by
            // faceDirection, so it is reversed.
            if (faceDirection.DotProduct(direction) < 0)
                return direction.Negate();

            return direction;
        }

        /// <summary>
        /// Chains the isoline pieces in order. A piece that starts where the last one ends is
        /// appended. Otherwise both are trimmed or extended to their crossing point, and a piece
        /// with no crossing point is dropped. The control points of the chain, with near-equal
        /// points removed, form the single result curve.
        /// </summary>
        static private FreeFormCurve AllignIsolineCurves(List<FreeFormCurve> curves)
        {
            List<XYZ> controlPoints = new List<XYZ>();
            List<Curve> curveList = new List<Curve>();
            foreach (FreeFormCurve aCurve in curves)
            {
                Curve curve = aCurve.GetCurve();
                // A null first curve is skipped, and the first non-null curve starts the chain.
                if (curveList.Count == 0)
                {
                    if (curve != null)
                        curveList.Add(curve);
                }
                else
                {
                    if(curveList[curveList.Count - 1].GetEndPoint(1).IsAlmostEqualTo(curve.GetEndPoint(0)))
                        curveList.Add(curve);
                    else
                    {
                        // The crossing of the last kept curve and the new piece becomes the shared
                        // joint. The previous curve is adjusted at its end and the new one at its
                        // start.
                        XYZ point = CurveOffset.getCrossPoint(curveList[curveList.Count - 1], curve, 
                            curveList[curveList.Count - 1].GetEndPoint(0), curveList[curveList.Count - 1].GetEndPoint(1),
                            curve.GetEndPoint(0), curve.GetEndPoint(1), false);
                        if (point != null)
                        {
                            Curve newPrevCurve = CurveOffset.adjustCurve(curveList[curveList.Count - 1], point, true);
                            curveList.RemoveAt(curveList.Count - 1);
                            curveList.Add(newPrevCurve);
                            curve = CurveOffset.adjustCurve(curve, point, false);
                            curveList.Add(curve);
                        }
                    }
                }
            }
            foreach (Curve crv in curveList)
            {
                // Splines give all their control points, while other curves give only their two
                // end points, so arcs are reduced to chords here.
                if (crv.GetType() == typeof(HermiteSpline))
                    controlPoints.AddRange(((HermiteSpline)crv).ControlPoints);
                else
                {
                    controlPoints.Add(crv.GetEndPoint(0));
                    controlPoints.Add(crv.GetEndPoint(1));
                }
            }
            // XyzEqualityComparer removes duplicates such as the shared joint points between
            // pieces before the curve is built.
            return FreeFormCurve.Create(controlPoints.Distinct(new XyzEqualityComparer()).ToList());
        }


        /// <summary>
        /// Projects the point onto the curve and returns the unit first derivative at that
        /// parameter. Returns null for a null curve or point, or when the projection fails.
        /// </summary>
        static private XYZ GetTangent(Curve curve, XYZ point)
        {
            if (curve == null || point == null)
                return null;
            IntersectionResult res = curve.Project(point);
            if (res != null)
            {
                Transform tangentLine = curve.ComputeDerivatives(res.Parameter, false);
                return tangentLine.BasisX.Normalize();
            }
            return null;
        }
        /// <summary>
        /// Cuts the face with the plane through the current point whose normal is the given
        /// tangent. It returns the unit vector to the midpoint of the cut curve, and only when the
        /// cut gives exactly one curve; otherwise it returns null.
        /// </summary>
        static private XYZ GetDirectionVectorFromPlaneIntersection(XYZ tangent, double step,
                                                                    FreeFormFace currentFaceOrig, XYZ currentNormalTrf, XYZ endPointTrf,
                                                                    XYZ currentPointTrf)
        {
            Plane plane = Plane.CreateByNormalAndOrigin(tangent, currentPointTrf);
            FreeFormFace result = currentFaceOrig.getCuttingFace(plane);
            if (result != null)
            {
                IList<Curve> resultantCrvs = null;
                FaceIntersectionFaceResult res = currentFaceOrig.intersectWithUsingRevitAPI(result, out resultantCrvs, false, false);
                if (res == FaceIntersectionFaceResult.Intersecting)
                    if (resultantCrvs != null && resultantCrvs.Count == 1 && resultantCrvs[0] != null)
                    {
                        // The midpoint at normalized parameter 0.5 gives a point on the face
                        // across the tangent, and the direction toward it runs into the face.
                        XYZ midPoint = resultantCrvs[0].Evaluate(0.5, true);
                        return (midPoint - currentPointTrf).Normalize();

                    }
                            
            }
            return null;
        }
        /// <summary>
        /// Steps over the untrimmed surface of the current face until the point projects onto the
        /// trimmed face again, comes within one step of the end, or reaches the target face. Each
        /// inner list is one piece, and a move onto the target face starts a new one. The ref
        /// parameters return the final face, point, normal, direction and previous point to the
        /// caller. Returns null when a step cannot move or a projection fails.
        /// </summary>
        static private List<List<XYZ>> WalkOnSurface(ref FreeFormFace currentFaceTrf, FreeFormFace targetFaceTrf, ref XYZ currentPointTrf,
                                            ref XYZ currentNormalTrf, XYZ endPointTrf, double step, double offset,
                                            ref XYZ currentDirectionTrf, ref XYZ previousPointTrf,
                                            XYZ nextFaceEdgeIntersectionPoint = null)
        {

            // No target, or a target equal to the current face, turns off the target tests, so
            // only surface stepping and the re-entry test stay.
            bool checkTargetFace = true;
            if (targetFaceTrf == null || targetFaceTrf.Equals(currentFaceTrf))
                checkTargetFace = false;
            XYZ prevDirectionTrf = null;
            // Largest gap, in internal length units, between a step point and its projection onto
            // the target's surface for the walk to move onto the target face.
            double toleranceAlignment = 0.5;
            List<List<XYZ>> result = new List<List<XYZ>>();
            List<XYZ> currentControlPoints = new List<XYZ>();
            
            while ( currentPointTrf.DistanceTo(endPointTrf) > step)//while we are far the the ending point
            {

                // Same limits as in CreateIsoline, so an endless surface walk ends with null.
                if (currentControlPoints.Count > 1000 || result.Count > 50)
                    return null;
                IntersectionResult tempRes;
                Plane nextPlane = Plane.CreateByNormalAndOrigin(currentNormalTrf.Normalize(), currentPointTrf);
                // The edge point from GetNextFace is used to choose the candidate only when there
                // is no previous point, which is the case for the first step.
                XYZ nextStep = GetNextStep(nextPlane, currentDirectionTrf, step, previousPointTrf, null, nextFaceEdgeIntersectionPoint);
                if ((nextStep == null || nextStep.IsAlmostEqualTo(currentPointTrf)) && prevDirectionTrf == null)
                    return null;
                else if (nextStep == null || nextStep.IsAlmostEqualTo(currentPointTrf))
                    nextStep = GetNextStep(nextPlane, prevDirectionTrf, step, previousPointTrf);
                else 
                    prevDirectionTrf = currentDirectionTrf;

                // Landing on the trimmed target face, or back on the trimmed current face, ends
                // the walk with that point as the last control point.
                if (checkTargetFace)
                {
                    XYZ testingPoint = targetFaceTrf.ProjectPointOnFace(nextStep, out tempRes);
                    if (tempRes != null && testingPoint != null)
                    {
                        XYZ normalTrf = targetFaceTrf.ComputeNormal(tempRes.UVPoint);
                        currentControlPoints.Add(FreeFormCurveUtils.OffsetPoint(testingPoint, normalTrf, offset));

                        result.Add(currentControlPoints);
                        return result;

                    }
                    testingPoint = currentFaceTrf.ProjectPointOnFace(nextStep, out tempRes);
                    if (tempRes != null && testingPoint != null)
                    {
                        XYZ normalTrf = currentFaceTrf.ComputeNormal(tempRes.UVPoint);
                        currentControlPoints.Add(FreeFormCurveUtils.OffsetPoint(testingPoint, normalTrf, offset));

                        result.Add(currentControlPoints);
                        return result;
                    }

                    // ProjectPointOnSurface overwrites currentNormalTrf through its out argument,
                    // so the current face's normal is saved to offset the closing point of this
                    // piece.
                    XYZ tempCurrentNormalTrf = currentNormalTrf;
                    testingPoint = targetFaceTrf.ProjectPointOnSurface(nextStep, out currentNormalTrf);//target normal;

                    // Close enough to the target surface: the current piece is closed at the step
                    // point, a new piece starts on the target surface, and target checks stop.
                    if (testingPoint != null && nextStep.DistanceTo(testingPoint) < toleranceAlignment)
                    {
                        currentDirectionTrf = (endPointTrf - testingPoint).Normalize();
                        currentControlPoints.Add(FreeFormCurveUtils.OffsetPoint(nextStep, tempCurrentNormalTrf, offset));

                        result.Add(currentControlPoints);
                        currentControlPoints = new List<XYZ>();
                        currentControlPoints.Add(FreeFormCurveUtils.OffsetPoint(testingPoint, currentNormalTrf, offset));
                        currentFaceTrf = targetFaceTrf;
                        checkTargetFace = false;
                        previousPointTrf = null;
                        currentPointTrf = testingPoint;
                        continue;
                    }
                }
                // Ordinary step: the point is projected onto the current face's untrimmed surface,
                // and the direction is aimed again at the end.
                previousPointTrf = currentPointTrf;
                currentPointTrf = currentFaceTrf.ProjectPointOnSurface(nextStep, out currentNormalTrf);
                if (currentPointTrf == null)
                    return null;
                currentDirectionTrf = (endPointTrf - currentPointTrf).Normalize();
                currentControlPoints.Add(FreeFormCurveUtils.OffsetPoint(currentPointTrf, currentNormalTrf, offset));
                
                // Once the surface point also projects onto the trimmed face, the walk is back on
                // the face and hands control back to the caller.
                currentFaceTrf.ProjectPointOnFace(currentPointTrf, out tempRes);
                if (tempRes != null)
                    break;


            }
            result.Add(currentControlPoints);
            return result;

        }
        /// <summary>
        /// Depth-first search for a chain of faces from the last face in orderedFacesTrf to
        /// endFaceTrf, where each pair of neighbours shares an edge. Each branch works on copied
        /// lists and returns the first chain found. Returns null when the available faces run out.
        /// </summary>
        static private List<FreeFormFace> GetOrderedFaces(List<FreeFormFace> orderedFacesTrf, FreeFormFace endFaceTrf, List<FreeFormFace> availableFacesTrf)
        {
            // Compares with ==, so the end is reached only when this operator matches the end
            // face.
            if (orderedFacesTrf[orderedFacesTrf.Count - 1] == endFaceTrf)
                return orderedFacesTrf;
            if (DoFacesHaveCommonEdge(orderedFacesTrf[orderedFacesTrf.Count - 1], endFaceTrf))
            {
                // The end face is added to the list that was passed in, so this branch changes the
                // caller's list.
                orderedFacesTrf.Add(endFaceTrf);
                return orderedFacesTrf;
            }
            if (availableFacesTrf == null || availableFacesTrf.Count == 0)
                return null;
            foreach (FreeFormFace aFace in availableFacesTrf)
            {
                if (DoFacesHaveCommonEdge(orderedFacesTrf[orderedFacesTrf.Count - 1], aFace))
                {
                    List<FreeFormFace> newOrderedFaces = new List<FreeFormFace>();
                    newOrderedFaces.AddRange(orderedFacesTrf);
                    newOrderedFaces.Add(aFace);
                    List<FreeFormFace> newAvailableFaces = new List<FreeFormFace>();
                    newAvailableFaces.AddRange(availableFacesTrf);
                    newAvailableFaces.Remove(aFace);
                    // The chosen face is removed from the copy handed down, so one chain never
                    // uses a face twice.
                    List<FreeFormFace> result = GetOrderedFaces(newOrderedFaces, endFaceTrf, newAvailableFaces);
                    if (result != null)
                        return result;
                }
            }
            return null;

        }

        /// <summary>
        /// Compares every edge of one face with every edge of the other, after both are transformed
        /// by their face transforms. Returns true at the first pair that
        /// FreeFormCurveUtils.isSameCurve accepts.
        /// </summary>
        static private bool DoFacesHaveCommonEdge(FreeFormFace face1, FreeFormFace face2)
        {
            List <CurveLoop> curveLoops1 = face1.GetEdgesAsCurveLoops();
            if (curveLoops1 == null || curveLoops1.Count <= 0)
                return false;
            List<CurveLoop> curveLoops2 = face2.GetEdgesAsCurveLoops();
            if (curveLoops2 == null || curveLoops2.Count <= 0)
                return false;

            foreach (CurveLoop curveLoop1 in curveLoops1)
            {
                CurveLoopIterator curveLoopO1 = curveLoop1.GetCurveLoopIterator();
                while (curveLoopO1.MoveNext())
                {
                    foreach (CurveLoop curveLoop2 in curveLoops2)
                    {
                        CurveLoopIterator curveLoopO2 = curveLoop2.GetCurveLoopIterator();
                        while (curveLoopO2.MoveNext())
                        {
                            Curve currentCurveO1 = curveLoopO1.Current.CreateTransformed(face1.Transform);
                            Curve currentCurveO2 = curveLoopO2.Current.CreateTransformed(face2.Transform);
                            if (FreeFormCurveUtils.isSameCurve(currentCurveO1, currentCurveO2))
                                return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Throws when the step direction does not point well away from the edge direction. The
        /// check value is the absolute triple product of normal, direction and tangent. It is 0
        /// when the direction lies in the plane of tangent and normal, for example straight along
        /// the tangent. It is 1 when all three unit vectors are mutually perpendicular.
        /// </summary>
        private static void CheckVectorAlignment(XYZ direction, XYZ tangent, XYZ normal, XYZ prevNormalTrf)
        {
            double convexFacesToler = DebugModes.GetConvexFacesTolerance();
            double coplanarityToler = DebugModes.GetCoplanarityTolerance();
            double checkValue = Math.Abs(normal.DotProduct(direction.CrossProduct(tangent)));
            // At a face switch, a near-zero value together with nearly perpendicular normals marks
            // an inner corner, which throws DirectionExceptionForSwitchinFaces. A transition
            // between coplanar faces has parallel normals and passes.
            if (prevNormalTrf != null) // verifies for inner corners
            {
                if (checkValue < coplanarityToler && Math.Abs(normal.DotProduct(prevNormalTrf)) < convexFacesToler)//check to be sure that the point is the inner corner and not a transition between two coplanar faces
                    throw new DirectionExceptionForSwitchinFaces();
            }
            else//verifies the first step
            {
                // On a first step, a value below Cos83Degree (about 0.122) throws
                // DirectionExceptionForFirstStep, which GenerateInterpolatingLines turns into an
                // error message.
                if (checkValue < DoubleUtils.Cos83Degree())
                    throw new DirectionExceptionForFirstStep();
            }
        }



        /// <summary>
        /// Finds the transformed face edge that contains the start of the given curve and runs the
        /// same way. It accepts either an edge whose start matches with the same start tangent, or
        /// an edge whose end matches with the opposite tangent. Returns null when no edge fits.
        /// </summary>
        public Curve GetCorespondingEdgeForIntersectionCurve(FreeFormFace face, Curve curve)
        {
            if (face == null || curve == null)
                return null;
            List<CurveLoop> curveLoops = face.GetEdgesAsCurveLoops();
            if (curveLoops == null || curveLoops.Count <= 0)
                return null;
            foreach (CurveLoop curveLoop in curveLoops)
            {
                CurveLoopIterator curveLoopO = curveLoop.GetCurveLoopIterator();
                while (curveLoopO.MoveNext())
                {
                    Curve currentCurveO = curveLoopO.Current.CreateTransformed(face.Transform);
                    if (currentCurveO.GetEndPoint(0).IsAlmostEqualTo(curve.GetEndPoint(0)) &&
                        currentCurveO.ComputeDerivatives(0, true).BasisX.Normalize().IsAlmostEqualTo(curve.ComputeDerivatives(0, true).BasisX.Normalize()))
                        return currentCurveO;
                    // For an edge stored in reverse, its tangent at the end must be opposite to
                    // the curve's tangent at the start.
                    if (currentCurveO.GetEndPoint(1).IsAlmostEqualTo(curve.GetEndPoint(0)) &&
                        currentCurveO.ComputeDerivatives(1, true).BasisX.Normalize().IsAlmostEqualTo(curve.ComputeDerivatives(0, true).BasisX.Normalize().Negate()))
                        return currentCurveO;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds where pointTrf is nearest on the edge, at either end point or at its projection.
        /// It returns the face normal there crossed with the edge tangent, a vector in the face's
        /// tangent plane that points across the edge. Returns null on null input, a failed
        /// projection or any exception.
        /// </summary>
        public XYZ GetDirectionTowardsTheFace(Curve edgeTrf, XYZ pointTrf, FreeFormFace face)
        {
            if (edgeTrf == null || pointTrf == null)
                return null;
            try
            {
                XYZ tangent = null;
                XYZ normal = null;
                double distance = edgeTrf.Distance(pointTrf);
                // The end points are tested first with unnormalized parameters 0 and 1, and the
                // general projection is used only when neither end point is the nearest.
                if (DoubleUtils.AreEqual(edgeTrf.GetEndPoint(0).DistanceTo(pointTrf), distance))
                {
                    tangent = edgeTrf.ComputeDerivatives(0, true).BasisX.Normalize();

                    IntersectionResult res = null;
                    face.ProjectPointOnFace(edgeTrf.GetEndPoint(0), out res);
                    if (res == null)
                        return null;

                    // The face's own normal is computed in local space and moved into the
                    // transformed frame so it matches the transformed edge.
                    normal = face.Transform.OfVector(face.Face.ComputeNormal( res.UVPoint)).Normalize();


                    return normal.CrossProduct(tangent);

                }
                else if (DoubleUtils.AreEqual(edgeTrf.GetEndPoint(1).DistanceTo(pointTrf), distance))
                {
                    tangent = edgeTrf.ComputeDerivatives(1, true).BasisX.Normalize();

                    IntersectionResult res = null;
                    face.ProjectPointOnFace(edgeTrf.GetEndPoint(1), out res);
                    if (res == null)
                        return null;

                    normal = face.Transform.OfVector(face.Face.ComputeNormal(res.UVPoint)).Normalize();


                    return normal.CrossProduct(tangent);

                }

                IntersectionResult result = edgeTrf.Project(pointTrf);
                if (result == null)
                    return null;

                // The projection is used only when its distance equals the curve distance, so a
                // projection onto another part of the edge gives null.
                if (DoubleUtils.AreEqual(result.Distance, distance))
                {
                    tangent = edgeTrf.ComputeDerivatives(result.Parameter, false).BasisX.Normalize();

                    IntersectionResult res = null;
                    face.ProjectPointOnFace(result.XYZPoint, out res);
                    if (res == null)
                        return null;

                    normal = face.Transform.OfVector(face.Face.ComputeNormal( res.UVPoint)).Normalize();


                    return normal.CrossProduct(tangent);

                }
            }
            catch (Exception)
            {
                // Any failure in the derivative, projection or normal calls gives null, and the
                // caller then passes no face direction to CreateIsoline.
                return null;
            }
            return null;
        }

    }
}
