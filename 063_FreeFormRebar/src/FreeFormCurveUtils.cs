/*
 * Geometry helpers that turn point lists and free-form curves into Revit curves, intersect curves
 * with planes, and measure, evaluate, tessellate and trim chains of curves by their approximate
 * length. GetSmartCurves first runs SplitCurveOnColinearityCheck, which groups control points into
 * straight and curved runs using ArePointsColinear and joins the pieces end to end. It then
 * re-splits each spline with CreateSpline wherever the curvature radius drops to the bending
 * radius. IntersectWithCurve uses GetPlaneSide, IntersectWithLine and the refinement in
 * GetIntersectionPoint. The three Evaluate overloads share one length-based walk, and TrimToParam
 * builds on it. The class keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;



namespace FreeFormRebar
{
	public static class FreeFormCurveUtils
	{
		/// <summary>
		/// Builds an open spline from the points after removing near-duplicates. The first and last
		/// input points are always kept. An interior point is kept only if it lies more than
		/// ShortCurveLenghtTollerance from the last kept point. Example: [A, A', C], where A' is
		/// within tolerance of A, gives the spline A–C. Returns null when fewer than two distinct
		/// points remain.
		/// </summary>
		public static HermiteSpline? CreateSpline(List<XYZ>? points)
		{
			if (points == null || points.Count < 2) {
				return null;
			}
			if (points.Count == 2 && points[0].DistanceTo(points[1]) < DoubleUtils.ShortCurveLenghtTollerance) {
				return null;
			}
			List<XYZ> list = new List<XYZ>();
			list.Add(points[0]);
			for (int i = 1; i < points.Count - 1; i++) {
				if (list[list.Count - 1].DistanceTo(points[i]) > DoubleUtils.ShortCurveLenghtTollerance) {
					list.Add(points[i]);
				}
			}
			// If the last kept interior point is too close to the final point, it is removed so
			// that the final input point stays as the true end.
			if (list[list.Count - 1].DistanceTo(points[points.Count - 1]) < DoubleUtils.ShortCurveLenghtTollerance) {
				list.RemoveAt(list.Count - 1);
			}
			list.Add(points[points.Count - 1]);
			// Reached when every point is within tolerance of the first. For example, [A, A', A'']
			// reduces to [A], then to [], then to [A''], which is a single point.
			if (list.Count < 2) {
				return null;
			}
			return HermiteSpline.Create(list, false);
		}
		

		/// <summary>
		/// Splits the control points into segments and converts each segment to a curve.
		/// isStraightSegment stays index-aligned with segments. Requires at least two points.
		/// </summary>
		private static List<Curve> SplitCurveOnColinearityCheck(IList<XYZ> controlPoints)
		{
			List<FreeFormCurve> segments = new List<FreeFormCurve>();
			List<bool> isStraightSegment = new List<bool>();
			FreeFormCurve freeFormCurve = FreeFormCurve.Create(new List<XYZ>
			{
				controlPoints[0],
				controlPoints[1]
			});
			// skipPoint is set when a new segment has already taken controlPoints[i + 1], so the
			// next pass must not add that point again. extendedStraight records that the previous
			// point extended the current segment in a straight line.
			bool skipPoint = false;
			bool extendedStraight = false;
			isStraightSegment.Add(false);
			// Stops two points short of the end so that controlPoints[i + 2] is always valid. The
			// last points are handled by the tail loop below.
			for (int i = 2; i < controlPoints.Count - 2; i++) {
				if (skipPoint) {
					skipPoint = false;
				} else if (FreeFormCurveUtils.ArePointsColinear(freeFormCurve.ControlPoints[freeFormCurve.ControlPoints.Count - 2], freeFormCurve.ControlPoints[freeFormCurve.ControlPoints.Count - 1], controlPoints[i])) {
					// A third point in line with the segment's last two marks the current segment
					// as straight.
					isStraightSegment[isStraightSegment.Count - 1] = true;
					freeFormCurve.ControlPoints.Add(controlPoints[i]);
					extendedStraight = true;
				} else {
					bool startsStraight = FreeFormCurveUtils.ArePointsColinear(controlPoints[i], controlPoints[i + 1], controlPoints[i + 2]);
					// A bend closes the current segment when it was just running straight or when
					// the next three points start a straight run. Otherwise the point simply joins
					// the curved segment.
					if (extendedStraight | startsStraight) {
						segments.Add(freeFormCurve);
						freeFormCurve = FreeFormCurve.Create(new List<XYZ>
						{
							controlPoints[i],
							controlPoints[i + 1]
						});
						extendedStraight = false;
						skipPoint = true;
						isStraightSegment.Add(startsStraight);
					} else {
						freeFormCurve.ControlPoints.Add(controlPoints[i]);
						extendedStraight = false;
					}
				}
			}
			// Each tail point that bends away from a straight segment closes it and starts a new
			// straight segment from its end.
			for (int k = skipPoint ? controlPoints.Count - 1 : controlPoints.Count - 2; k < controlPoints.Count; k++) {
				var tailPoints = freeFormCurve.ControlPoints;
				if (isStraightSegment[isStraightSegment.Count - 1] && !FreeFormCurveUtils.ArePointsColinear(tailPoints[tailPoints.Count - 2], tailPoints[tailPoints.Count - 1], controlPoints[k])) {
					segments.Add(freeFormCurve);
					freeFormCurve = FreeFormCurve.Create(new List<XYZ>
					{
						tailPoints[tailPoints.Count - 1],
						controlPoints[k]
					});
					isStraightSegment.Add(true);
				} else {
					freeFormCurve.ControlPoints.Add(controlPoints[k]);
				}
			}
			segments.Add(freeFormCurve);
			List<Curve> curves = new List<Curve>();
			// A straight segment becomes a single Line from its first to its last control point,
			// so its inner points are dropped. Other segments become curves through GetCurve.
			for (int j = 0; j < segments.Count; j++) {
				Curve curve = null;
				if (isStraightSegment[j]) {
					curve = Line.CreateBound(segments[j].ControlPoints[0], segments[j].ControlPoints[segments[j].ControlPoints.Count - 1]);
				} else {
					curve = segments[j].GetCurve();
				}
				if (curves.Count == 0) {
					curves.Add(curve);
				} else if (curves[curves.Count - 1].GetEndPoint(1).IsAlmostEqualTo(curve.GetEndPoint(0))) {
					curves.Add(curve);
				} else {
					XYZ crossPoint = CurveOffset.getCrossPoint(curves[curves.Count - 1], curve, curves[curves.Count - 1].GetEndPoint(0), curves[curves.Count - 1].GetEndPoint(1), curve.GetEndPoint(0), curve.GetEndPoint(1), true);
					bool joined = false;
					if (crossPoint != null) {
						Curve trimmedPrevious = CurveOffset.adjustCurve(curves[curves.Count - 1], crossPoint, true);
						Curve trimmedCurve = CurveOffset.adjustCurve(curve, crossPoint, false);
						if (trimmedPrevious != null && trimmedCurve != null) {
							joined = true;
							curves.RemoveAt(curves.Count - 1);
							curves.Add(trimmedPrevious);
							curves.Add(trimmedCurve);
						}
					}
					if (!joined) {
						// If the bridging line cannot be built, for example because the gap is too
						// short for Line.CreateBound, the catch leaves curves unchanged and this
						// segment is not added.
						try {
							Line line = Line.CreateBound(curves[curves.Count - 1].GetEndPoint(1), curve.GetEndPoint(0));
							curves.Add(line);
							curves.Add(curve);
						} catch {
						}
					}
				}
			}
			return curves;
		}
		

		/// <summary>
		/// Compares the unit directions p1→p2 and p2→p3 by their dot product. Only the same
		/// direction counts as collinear. (0,0,0),(1,0,0),(2,0,0) gives a dot of 1 and returns
		/// true. (0,0,0),(1,0,0),(0.5,0,0) gives −1 and returns false.
		/// </summary>
		public static bool ArePointsColinear(XYZ? pnt1, XYZ? pnt2, XYZ? pnt3)
		{
			XYZ normalize = (pnt2 - pnt1).Normalize();
			XYZ normalize2 = (pnt3 - pnt2).Normalize();
			if (DoubleUtils.AreEqual(normalize.DotProduct(normalize2), 1.0, DoubleUtils.ColiniarityTol())) {
				return true;
			}
			return false;
		}
		

		/// <summary>
		/// Uses the raw dot product without normalizing, so the result depends on the vectors'
		/// lengths unless the caller passes unit vectors. Opposite directions never qualify.
		/// </summary>
		public static bool AreVecsAlmostColinear(XYZ? dir1, XYZ? dir2)
		{
			if (dir1.DotProduct(dir2) > DoubleUtils.GetCollinearityTreshold()) {
				return true;
			}
			return false;
		}
		

		/// <summary>
		/// Moves the point by offset along the unit direction. A negative offset moves it backward.
		/// </summary>
		public static XYZ OffsetPoint(this XYZ? point, XYZ? direction, double offset)
		{
			XYZ normalize = direction.Normalize();
			return point.Add(normalize.Multiply(offset));
		}
		

		/// <summary>
		/// Intersects the plane with the ray's line and rejects hits that lie behind the ray
		/// origin. Example: plane z=0, origin (0,0,5), direction (0,0,−1) gives t=5 and a hit at
		/// (0,0,0), which is kept. With direction (0,0,1) the hit points back along the ray, the
		/// dot product is −1, and the method returns null.
		/// </summary>
		public static XYZ? IntersectWithRay(this Plane? planetrf, Line? ray, double epsilon)
		{
			double denominator = planetrf.Normal.DotProduct(ray.Direction);
			// A near-zero denominator means the ray runs parallel to the plane.
			if (Math.Abs(denominator) < epsilon) {
				return null;
			}
			XYZ xyz = ray.Origin - planetrf.Origin;
			double rayParameter = -1.0 * planetrf.Normal.DotProduct(xyz) / denominator;
			XYZ hitPoint = xyz + rayParameter * ray.Direction + planetrf.Origin;
			if (DoubleUtils.AreEqual((hitPoint - ray.Origin).Normalize().DotProduct(ray.Direction.Normalize()), -1.0, 1E-09)) {
				return null;
			}
			return hitPoint;
		}
		

		/// <summary>
		/// Returns null rather than an empty list when nothing is found.
		/// </summary>
		public static List<XYZ>? IntersectWithCurve(this Plane? planeTrf, Curve? curveTrf, double epsilon, bool alwaysConsiderCurveEndsAsIntersectionPnts = false)
		{
			List<XYZ> intersections = new List<XYZ>();
			if (curveTrf == null) {
				return null;
			}
			// Lines go through IntersectWithLine, so a bound line counts only between its
			// endpoints.
			if (curveTrf is Line) {
				XYZ xyz = planeTrf.IntersectWithLine((Line)curveTrf);
				if (xyz == null) {
					return null;
				}
				intersections.Add(xyz);
				return intersections;
			}
			var curveSegmentPoint = new
			{
				PointTrf = curveTrf.GetEndPoint(0),
				Side = false
			};
			curveSegmentPoint = new
			{
				PointTrf = curveSegmentPoint.PointTrf,
				Side = curveSegmentPoint.PointTrf.GetPlaneSide(planeTrf)
			};
			// Samples the curve at 11 normalized parameters (0, 0.1, …, 1). Each side change
			// between neighbouring samples is refined into one intersection, so two crossings
			// between the same pair of samples are not detected.
			double sampleIndex = 0.0;
			while (sampleIndex <= 10.0) {
				var samplePoint = new
				{
					PointTrf = curveTrf.Evaluate(sampleIndex / 10.0, true),
					Side = false
				};
				samplePoint = new
				{
					PointTrf = samplePoint.PointTrf,
					Side = samplePoint.PointTrf.GetPlaneSide(planeTrf)
				};
				if (curveSegmentPoint.Side != samplePoint.Side) {
					intersections.Add(FreeFormCurveUtils.GetIntersectionPoint(planeTrf, curveTrf, curveSegmentPoint.PointTrf, curveSegmentPoint.Side, samplePoint.PointTrf, epsilon));
				}
				curveSegmentPoint = samplePoint;
				sampleIndex += 1.0;
			}
			// Endpoints lying on the plane are added as a fallback when sampling found nothing, or
			// always when the flag is set.
			if (intersections.Count == 0 | alwaysConsiderCurveEndsAsIntersectionPnts) {
				UV uv;
				double startDistance;
				planeTrf.Project(curveTrf.GetEndPoint(0), out uv, out startDistance);
				if (DoubleUtils.IsZero(startDistance, 1E-09)) {
					intersections.Add(curveTrf.GetEndPoint(0));
				}
				double endDistance;
				planeTrf.Project(curveTrf.GetEndPoint(1), out uv, out endDistance);
				if (DoubleUtils.IsZero(endDistance, 1E-09)) {
					intersections.Add(curveTrf.GetEndPoint(1));
				}
				if (intersections.Count > 0) {
					return intersections;
				}
				return null;
			}
			return intersections;
		}
		

		/// <summary>
		/// Refines a crossing bracketed by a and b. It intersects the chord a–b with the plane and
		/// projects that hit onto the curve. The projected point replaces whichever of a or b lies
		/// on the same side, so the bracket keeps straddling the plane. The loop stops when the
		/// chord hit lies within epsilon of the curve, when a and b coincide, when the chord cannot
		/// be built, or when the chord misses the plane. In the last three cases it returns a.
		/// </summary>
		private static XYZ GetIntersectionPoint(Plane? planeTrf, Curve? curveTrf, XYZ? aPointTrf, bool aSide, XYZ? bPointTrf, double epsilon)
		{
			for (;;) {
				Line line;
				try {
					if (aPointTrf.IsAlmostEqualTo(bPointTrf)) {
						return aPointTrf;
					}
					line = Line.CreateBound(aPointTrf, bPointTrf);
				} catch {
					return aPointTrf;
				}
				XYZ xyz = planeTrf.IntersectWithLine(line);
				if (xyz == null) {
					return aPointTrf;
				}
				IntersectionResult intersectionResult = curveTrf.Project(xyz);
				if (intersectionResult.Distance < epsilon) {
					return intersectionResult.XYZPoint;
				}
				XYZ xyzpoint = intersectionResult.XYZPoint;
				if (aSide == xyzpoint.GetPlaneSide(planeTrf)) {
					aPointTrf = xyzpoint;
				} else {
					bPointTrf = xyzpoint;
				}
			}
		}
		

		/// <summary>
		/// True only when the point lies more than 1e-9 along the normal. Points on the plane count
		/// as the negative side.
		/// </summary>
		public static bool GetPlaneSide(this XYZ? pointTrf, Plane? planeTrf)
		{
			XYZ xyz = pointTrf - planeTrf.Origin;
			return !DoubleUtils.IsLessOrAlmostEqual(xyz.DotProduct(planeTrf.Normal), 0.0, 1E-09);
		}
		

		public static XYZ? IntersectWithLine(this Plane? planeTrf, Line? lineTrf)
		{
			// For a bound line, t = n·(O − P0) / n·(P1 − P0) is accepted in [0, 1] with a 1e-9
			// allowance. Example: plane z=0 and line (0,0,−1)–(0,0,3) give denominator 4 and
			// t=0.25, which is the point (0,0,0).
			if (lineTrf.IsBound) {
				double denominator = planeTrf.Normal.DotProduct(lineTrf.GetEndPoint(1) - lineTrf.GetEndPoint(0));
				if (DoubleUtils.IsZero(denominator, 1E-09)) {
					return null;
				}
				double lineParameter = planeTrf.Normal.DotProduct(planeTrf.Origin - lineTrf.GetEndPoint(0)) / denominator;
				if (((lineParameter < 1.0 || DoubleUtils.AreEqual(lineParameter, 1.0, 1E-09)) && lineParameter > 0.0) || DoubleUtils.AreEqual(lineParameter, 0.0, 1E-09)) {
					return lineTrf.GetEndPoint(0) + lineParameter * (lineTrf.GetEndPoint(1) - lineTrf.GetEndPoint(0));
				}
				return null;
			} else {
				// An unbound line has no range check. The distance along Direction is passed to
				// Evaluate as a raw parameter.
				XYZ origin = planeTrf.Origin;
				XYZ normal = planeTrf.Normal;
				XYZ xyz = origin - lineTrf.Origin;
				double directionDotNormal = normal.DotProduct(lineTrf.Direction);
				double offsetDotNormal = normal.DotProduct(xyz);
				if (MathComparisonUtils.IsAlmostZero(directionDotNormal)) {
					return null;
				}
				double lineParameter = offsetDotNormal / directionDotNormal;
				return lineTrf.Evaluate(lineParameter, false);
			}
		}
		

		/// <summary>
		/// Returns numberOfPoints points evenly spaced by approximate length, counting both ends.
		/// Example: lengths 4 and 6 with 6 points give a step of 2. The first curve gets a sample
		/// at parameter 0.5. The second curve gets samples at 0, 1/3 and 2/3. The start and end
		/// points are added separately. Needs a non-empty list and at least two points.
		/// </summary>
		public static IList<XYZ> CustomTessellate(this IList<Curve>? curveList, int numberOfPoints)
		{
			double totalLenght = curveList.GetTotalLenght();
			double sampleStep = totalLenght / (numberOfPoints - 1);
			IList<XYZ> samplePoints = new List<XYZ>();
			samplePoints.Add(curveList[0].GetEndPoint(0));
			double earlierCurvesLength = 0.0;
			double sampleDistance = 0.0;
			foreach (Curve curve in curveList) {
				// Stops a tolerance short of each curve's end, so a sample there is left to the
				// next curve or to the final endpoint.
				while (sampleDistance + sampleStep < curve.ApproximateLength + earlierCurvesLength - DoubleUtils.GetTolerance()) {
					double curveParameter = 1.0 - (earlierCurvesLength + curve.ApproximateLength - sampleDistance - sampleStep) / curve.ApproximateLength;
					samplePoints.Add(curve.Evaluate(curveParameter, true));
					sampleDistance += sampleStep;
				}
				earlierCurvesLength += curve.ApproximateLength;
			}
			samplePoints.Add(curveList[curveList.Count - 1].GetEndPoint(1));
			return samplePoints;
		}
		

		/// <summary>
		/// Finds the nearest projection among unbound clones of every curve and the tangent
		/// extensions before the chain's start and after its end. The clones keep the inputs bound.
		/// −1 means no candidate yet. The result may lie beyond the bounded chain.
		/// </summary>
		public static XYZ? ProjectPoint(this IList<Curve?> curveList, XYZ? pnt)
		{
			double minDistance = -1.0;
			XYZ closestPoint = null;
			foreach (Curve curve in curveList) {
				Curve curve2 = curve.Clone();
				curve2.MakeUnbound();
				IntersectionResult intersectionResult = curve2.Project(pnt);
				if (intersectionResult != null && (MathComparisonUtils.IsAlmostEqual(minDistance, -1.0) || MathComparisonUtils.IsLessThan(intersectionResult.Distance, minDistance))) {
					minDistance = intersectionResult.Distance;
					closestPoint = intersectionResult.XYZPoint;
				}
			}
			Line line = Line.CreateUnbound(curveList[0].GetEndPoint(0), -CurveUtils.getCurveTangent(curveList[0], 0.0));
			IntersectionResult intersectionResult2 = line.Project(pnt);
			if (intersectionResult2 != null && (MathComparisonUtils.IsAlmostEqual(minDistance, -1.0) || MathComparisonUtils.IsLessThan(intersectionResult2.Distance, minDistance))) {
				minDistance = intersectionResult2.Distance;
				closestPoint = intersectionResult2.XYZPoint;
			}
			Line line2 = Line.CreateUnbound(curveList[curveList.Count - 1].GetEndPoint(1), CurveUtils.getCurveTangent(curveList[curveList.Count - 1], 1.0));
			intersectionResult2 = line2.Project(pnt);
			if (intersectionResult2 != null && (MathComparisonUtils.IsAlmostEqual(minDistance, -1.0) || MathComparisonUtils.IsLessThan(intersectionResult2.Distance, minDistance))) {
				minDistance = intersectionResult2.Distance;
				closestPoint = intersectionResult2.XYZPoint;
			}
			return closestPoint;
		}
		

		/// <summary>
		/// The parameter is a fraction of the chain's total approximate length. The tangent and
		/// location outputs are discarded.
		/// </summary>
		public static XYZ? Evaluate(this IList<Curve?> curveList, double parameter)
		{
			int curveIdx = -1;
			double dfParamOnCurve = 0.0;
			XYZ xyz = new XYZ();
			return curveList.Evaluate(parameter, ref xyz, out curveIdx, out dfParamOnCurve);
		}
		

		public static XYZ? Evaluate(this IList<Curve?> curveList, double parameter, ref XYZ tangent)
		{
			int curveIdx = -1;
			double dfParamOnCurve = 0.0;
			return curveList.Evaluate(parameter, ref tangent, out curveIdx, out dfParamOnCurve);
		}
		

		/// <summary>
		/// Walks the curves until the target length falls inside one of them. Example: lengths 3
		/// and 5 with parameter 0.5 give a target of 4, which maps to curve 1 at normalized
		/// parameter 0.2. Parameters above 1 return null. The tangent is the normalized first
		/// derivative.
		/// </summary>
		public static XYZ? Evaluate(this IList<Curve?> curveList, double parameter, ref XYZ tangent, out int curveIdx, out double dfParamOnCurve)
		{
			curveIdx = -1;
			dfParamOnCurve = 0.0;
			double totalLength;
			totalLength = curveList.Sum((Curve xx) => xx.ApproximateLength);
			double targetLength = totalLength * parameter;
			double lengthBefore = 0.0;
			int i = 0;
			while (i < curveList.Count) {
				Curve curve = curveList[i];
				if (curve != null) {
					if (lengthBefore + curve.ApproximateLength > targetLength) {
						double lengthOnCurve = targetLength - lengthBefore;
						double curveParameter = lengthOnCurve / curve.ApproximateLength;
						Transform transform = curve.ComputeDerivatives(curveParameter, true);
						tangent = transform.BasisX.Normalize();
						curveIdx = i;
						dfParamOnCurve = curveParameter;
						return transform.Origin;
					}
					// Catches a target that falls exactly on a curve's end, mainly parameter 1 on
					// the last curve, where the strict comparison above fails.
					if (DoubleUtils.AreEqual(lengthBefore + curve.ApproximateLength, targetLength, 1E-09)) {
						curveIdx = i;
						dfParamOnCurve = 1.0;
						Transform transform2 = curve.ComputeDerivatives(1.0, true);
						tangent = transform2.BasisX.Normalize();
						return transform2.Origin;
					}
					lengthBefore += curve.ApproximateLength;
				}
				i++;
			}
			return null;
		}
		

		/// <summary>
		/// Cuts the chain at a length fraction using Evaluate's curve index and local parameter.
		/// trimFromStart keeps the part after the cut, and false keeps the part before it. Example:
		/// lengths 3 and 5 at 0.5 keep curve 1 from its parameter 0.2 to its end, or curve 0 plus
		/// curve 1 up to 0.2. The curves are cloned, and any exception yields null.
		/// </summary>
		public static List<Curve> TrimToParam(this IList<Curve?> curveList, double parameter, bool trimFromStart)
		{
			try {
				XYZ xyz = new XYZ();
				int curveIdx = -1;
				double dfParamOnCurve = 0.0;
				if (curveList.Evaluate(parameter, ref xyz, out curveIdx, out dfParamOnCurve) == null) {
					return null;
				}
				if (curveIdx == -1) {
					return null;
				}
				List<Curve> trimmedCurves = new List<Curve>();
				if (trimFromStart) {
					Curve curve = curveList[curveIdx].Clone();
					// ComputeRawParameter converts Evaluate's normalized parameter into the raw
					// range that MakeBound expects.
					curve.MakeBound(curve.ComputeRawParameter(dfParamOnCurve), curve.GetEndParameter(1));
					trimmedCurves.Add(curve);
					for (int i = curveIdx + 1; i < curveList.Count; i++) {
						trimmedCurves.Add(curveList[i].Clone());
					}
				} else {
					for (int j = 0; j < curveIdx; j++) {
						trimmedCurves.Add(curveList[j].Clone());
					}
					Curve curve2 = curveList[curveIdx].Clone();
					curve2.MakeBound(curve2.GetEndParameter(0), curve2.ComputeRawParameter(dfParamOnCurve));
					trimmedCurves.Add(curve2);
				}
				return trimmedCurves;
			} catch {
			}
			return null;
		}
		

		/// <summary>
		/// A null list counts as zero length.
		/// </summary>
		public static double GetTotalLenght(this IList<Curve>? curves)
		{
			if (curves == null) {
				return 0.0;
			}
			return curves.Sum((Curve x) => x.ApproximateLength);
		}


		/// <summary>
		/// Matches by runtime type and endpoints in either orientation. The interior shape is not
		/// compared, so two arcs with the same ends but different bulges count as the same.
		/// </summary>
		public static bool isSameCurve(this Curve? curve1, Curve? curve2)
		{
			if (curve1.GetType() != curve2.GetType()) {
				return false;
			}
			if (curve1.GetEndPoint(0).IsAlmostEqualTo(curve2.GetEndPoint(0)) && curve1.GetEndPoint(1).IsAlmostEqualTo(curve2.GetEndPoint(1))) {
				return true;
			}
			return curve1.GetEndPoint(0).IsAlmostEqualTo(curve2.GetEndPoint(1)) && curve1.GetEndPoint(1).IsAlmostEqualTo(curve2.GetEndPoint(0));
		}
		

		/// <summary>
		/// Leaves plane null for lines, for types other than arc, ellipse and Hermite spline, and
		/// for splines that are fully collinear or not planar.
		/// </summary>
		public static void getPlaneOfCurve(this Curve? curve, out Plane? plane)
		{
			plane = null;
			Line? line;
			if ((line = curve as Line) != null) {
				return;
			}
			Arc arc;
			if ((arc = curve as Arc) != null) {
				plane = Plane.CreateByNormalAndOrigin(arc.Normal, arc.Center);
				return;
			}
			Ellipse ellipse;
			if ((ellipse = curve as Ellipse) != null) {
				plane = Plane.CreateByNormalAndOrigin(ellipse.Normal, ellipse.Center);
				return;
			}
			HermiteSpline? hermiteSpline;
			if ((hermiteSpline = (curve as HermiteSpline)) == null) {
				return;
			}
			XYZ? xyz = null;
			// The normal is the cross product from the first control point that is not in line
			// with the first two. Every control point must then be at zero offset along that
			// normal, within 1e-9 of the unnormalized product.
			for (int i = 2; i < hermiteSpline.ControlPoints.Count; i++) {
				if (!FreeFormCurveUtils.ArePointsColinear(hermiteSpline.ControlPoints[0], hermiteSpline.ControlPoints[1], hermiteSpline.ControlPoints[i])) {
					xyz = (hermiteSpline.ControlPoints[i] - hermiteSpline.ControlPoints[0]).CrossProduct(hermiteSpline.ControlPoints[i] - hermiteSpline.ControlPoints[1]);
					break;
				}
			}
			if (xyz == null) {
				return;
			}
			for (int j = 2; j < hermiteSpline.ControlPoints.Count; j++) {
				if (!DoubleUtils.AreEqual((hermiteSpline.ControlPoints[j] - hermiteSpline.ControlPoints[0]).DotProduct(xyz), 0.0, 1E-09)) {
					return;
				}
			}
			plane = Plane.CreateByNormalAndOrigin(xyz, hermiteSpline.ControlPoints[0]);
		}
		

		/// <summary>
		/// Lines from the split pass are kept as they are. Each spline is re-split at interior
		/// control points whose curvature radius is not greater than bendingRadius. The split point
		/// ends one piece and starts the next.
		/// </summary>
		public static List<Curve>? GetSmartCurves(this FreeFormCurve thisCurve, double bendingRadius)
		{
			List<Curve> splitCurves = FreeFormCurveUtils.SplitCurveOnColinearityCheck(thisCurve.ControlPoints);
			List<Curve> smartCurves = new List<Curve>();
			foreach (Curve curve in splitCurves) {
				HermiteSpline? hermiteSpline;
				if ((hermiteSpline = (curve as HermiteSpline)) == null) {
					smartCurves.Add(curve);
				} else {
					List<XYZ> splinePoints = new List<XYZ>();
					splinePoints.Add(hermiteSpline.ControlPoints[0]);
					for (int i = 1; i < hermiteSpline.ControlPoints.Count - 1; i++) {
						XYZ xyz = hermiteSpline.ControlPoints[i];
						splinePoints.Add(xyz);
						// The control point is projected onto the spline to get its parameter for
						// the first and second derivatives. A zero second derivative, as on a
						// straight stretch, never causes a split.
						IntersectionResult intersectionResult = hermiteSpline.Project(xyz);
						Transform? transform = hermiteSpline.ComputeDerivatives(intersectionResult.Parameter, false);
						if (transform.BasisY != null && !transform.BasisY.IsZeroLength()) {
							double curvatureRadius = CurveOffset.getCurvatureRadius(transform.BasisX, transform.BasisY);
							if (!(curvatureRadius > bendingRadius)) {
								HermiteSpline? hermiteSpline2 = FreeFormCurveUtils.CreateSpline(splinePoints);
								if (hermiteSpline2 != null) {
									smartCurves.Add(hermiteSpline2);
								}
								splinePoints.Clear();
								splinePoints.Add(xyz);
							}
						}
					}
					splinePoints.Add(hermiteSpline.ControlPoints[hermiteSpline.ControlPoints.Count - 1]);
					HermiteSpline? hermiteSpline3 = FreeFormCurveUtils.CreateSpline(splinePoints);
					if (hermiteSpline3 != null) {
						smartCurves.Add(hermiteSpline3);
					} else {
						HermiteSpline? hermiteSpline4 = smartCurves[smartCurves.Count - 1] as HermiteSpline;
						hermiteSpline4 = FreeFormCurveUtils.CreateSpline(splinePoints);
						if (hermiteSpline4 != null) {
							smartCurves[smartCurves.Count - 1] = hermiteSpline4;
						}
					}
				}
			}
			return smartCurves;
		}
		

		/// <summary>
		/// Null entries are skipped, and ties keep the first curve found. An empty or all-null list
		/// returns null with minLenght left at double.MaxValue.
		/// </summary>
		public static FreeFormCurve? GetShortestCurve(this List<FreeFormCurve?> curveList, out double minLenght)
		{
			minLenght = double.MaxValue;
			FreeFormCurve? freeFormCurve = null;
			foreach (FreeFormCurve freeFormCurve2 in curveList) {
				if (freeFormCurve2 != null) {
					double approximateLength = freeFormCurve2.ApproximateLength;
					if (approximateLength < minLenght) {
						minLenght = approximateLength;
						freeFormCurve = freeFormCurve2;
					}
				}
			}
			return freeFormCurve;
		}
		

		/// <summary>
		/// Mirrors GetShortestCurve. An empty or all-null list returns null with maxLenght left at
		/// double.MinValue.
		/// </summary>
		public static FreeFormCurve? GetLongestCurve(this List<FreeFormCurve?> curveList, out double maxLenght)
		{
			maxLenght = double.MinValue;
			FreeFormCurve? freeFormCurve = null;
			foreach (FreeFormCurve freeFormCurve2 in curveList) {
				if (freeFormCurve2 != null) {
					double approximateLength = freeFormCurve2.ApproximateLength;
					if (approximateLength > maxLenght) {
						maxLenght = approximateLength;
						freeFormCurve = freeFormCurve2;
					}
				}
			}
			return freeFormCurve;
		}
		

		/// <summary>
		/// Produces one curve per entry, in the same order, through each entry's GetCurve.
		/// </summary>
		public static List<Curve> GetCurveList(this List<FreeFormCurve?> freeFormLines)
		{
			List<Curve> list = new List<Curve>();
			foreach (FreeFormCurve freeFormCurve in freeFormLines) {
				list.Add(freeFormCurve.GetCurve());
			}
			return list;
		}
	}
}
