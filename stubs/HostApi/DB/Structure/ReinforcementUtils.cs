// Stand-in for the CAD host's data-model API: ReinforcementUtils, the host's rebar functions and its registered rebar interface.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public static class ReinforcementUtils
    {
        private static IRebarInterface s_rebarInterface;

        public static void InitializeRebarInterface(IRebarInterface rebarInterface) => s_rebarInterface = rebarInterface;

        /// <summary>The host's split tool: it hands the split to the rebar interface an add-in registered.</summary>
        public static IList<ElementId> SplitRebar(Document document, ElementId rebarToSplit, int barIndex, bool constrainSets) =>
            (s_rebarInterface ?? throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "No rebar interface is registered."))
                .SplitRebar(document, rebarToSplit, barIndex, constrainSets);

        internal static Exception NotModeled(string what) =>
            new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), $"{what}: the host's rebar engine does this; the stand-in does not model it.");

        /// <summary>
        /// Only Rebar is accepted in this stub, and any other element throws; the host's
        /// reinforcement functions also take other reinforcement elements, such as rebar in area or
        /// path systems.
        /// </summary>
        private static Rebar AsRebar(Element element) => element as Rebar ??
            throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The element is not a rebar.", "element");

        public static bool IsBarIncluded(Element reinforcementElement, int barPositionIndex) => AsRebar(reinforcementElement).DoesBarExistAtPosition(barPositionIndex);

        public static int GetNumberOfBarPositions(Element reinforcementElement) => AsRebar(reinforcementElement).NumberOfBarPositions;

        /// <summary>
        /// The bar position index is ignored here, so every bar gets the set's hook at that end,
        /// whereas the host reads the hook of the given bar.
        /// </summary>
        public static ElementId GetHookAtIndexAtEnd(Element reinforcementElement, int barPositionIndex, int end) => AsRebar(reinforcementElement).GetHookTypeId(end);

        /// <summary>
        /// As with hooks, the index is ignored and the crank comes from the set's end.
        /// </summary>
        public static ElementId GetCrankAtIndexAtEnd(Element reinforcementElement, int barPositionIndex, int end) => AsRebar(reinforcementElement).GetCrankTypeId(end);

        public static ElementId GetRebarShapeIdAtIndex(Element reinforcementElement, int barPositionIndex)
        {
            IList<ElementId> ids = AsRebar(reinforcementElement).GetAllRebarShapeIds();
            return ids.Count == 0 ? ElementId.InvalidElementId : ids[Math.Min(barPositionIndex, ids.Count - 1)];
        }

        /// <summary>The elements that refer to the element: annotations that measure it and rebars constrained to it.</summary>
        public static IList<ElementId> GetAllDependentElements(Element element) => element.Document.Elements
            .Where(e => e is MultiReferenceAnnotation a && a.GetMultiReferenceAnnotationOptions().GetElementsToDimension().Contains(element.Id) ||
                        e is Rebar r && r.m_state.Constraints.Values.Any(c => c.GetTargetElement() == element))
            .Select(e => e.Id).ToList();

        public static Plane GetViewCutPlane(View view) => Plane.CreateByNormalAndOrigin(view.ViewDirection, view.Origin);

        /// <summary>The bar whose start lies nearest to the view's cut plane.</summary>
        public static int GetClosestBarIndexInView(Rebar rebar, View view) => Enumerable.Range(0, rebar.NumberOfBarPositions)
            .OrderBy(i => Math.Abs(BarCurves(rebar, i, true)[0].GetEndPoint(0).Subtract(view.Origin).DotProduct(view.ViewDirection))).First();

        public static bool GetBarBendingPlaneNormalAtIndex(Element reinforcementElement, int barPositionIndex, out XYZ normal)
        {
            CurveLoop loop = CurveLoop.Create(BarCurves(AsRebar(reinforcementElement), barPositionIndex, true));
            normal = loop.HasPlane() ? loop.GetPlane().Normal : null;
            return normal != null;
        }

        /// <summary>The points where a plane meets a line.</summary>
        public static IList<XYZ> IntersectSurfaceWithCurve(Surface surface, Curve curve)
        {
            // Only a plane against a line is handled here, and anything else throws, whereas the
            // host intersects other surfaces and curves too.
            if (surface is not Plane plane || curve is not Line line) throw NotModeled("Intersecting other surfaces or curves than planes and lines");
            double across = line.Direction.DotProduct(plane.Normal);
            var points = new List<XYZ>();
            if (Math.Abs(across) < 1.0e-9) return points;
            double t = plane.Origin.Subtract(line.Origin).DotProduct(plane.Normal) / across;
            if (!line.IsBound || (t >= line.GetEndParameter(0) - 1.0e-9 && t <= line.GetEndParameter(1) + 1.0e-9)) points.Add(line.Origin.Add(line.Direction.Multiply(t)));
            return points;
        }

        /// <summary>
        /// The adjustForSelfIntersection, suppressHooks and multiplanarOption arguments are ignored
        /// in this stub; only the filleting option changes the result, whereas the host applies all
        /// of them.
        /// </summary>
        public static IList<Curve> GetTransformedCenterlineCurvesAtIndex(Element reinforcementElement, bool adjustForSelfIntersection, bool suppressHooks,
            ReinforcementFilletingOptions filletingOptions, MultiplanarOption multiplanarOption, int barPositionIndex) =>
            Fillet(AsRebar(reinforcementElement), BarCurves(AsRebar(reinforcementElement), barPositionIndex, true), filletingOptions);

        /// <summary>
        /// The suppressHooks and multiplanarOption arguments are ignored here, unlike in the host.
        /// </summary>
        public static IList<Curve> GetReinforcementCurvesAsInFamily(Element reinforcementElement, bool suppressHooks, ReinforcementFilletingOptions filletingOptions,
            MultiplanarOption multiplanarOption, int barPositionIndex) =>
            Fillet(AsRebar(reinforcementElement), BarCurves(AsRebar(reinforcementElement), barPositionIndex, false), filletingOptions);

        /// <summary>The bar's curves as drawn; placed where the bar is, or in the first bar's place.</summary>
        private static IList<Curve> BarCurves(Rebar rebar, int barPositionIndex, bool placed)
        {
            IList<Curve> curves = rebar.GetCenterlineCurves(false, false, false, MultiplanarOption.IncludeAllMultiplanarCurves, barPositionIndex);
            if (!placed || rebar.IsRebarFreeForm()) return curves;
            Transform position = rebar.GetBarPositionTransform(barPositionIndex);
            return curves.Select(c => c.CreateTransformed(position)).ToList();
        }

        /// <summary>With computed arcs every corner between two straight segments is rounded at the bar type's bend radius; otherwise the segments stay as drawn.</summary>
        private static IList<Curve> Fillet(Rebar rebar, IList<Curve> curves, ReinforcementFilletingOptions options)
        {
            double radius = (rebar.Document?.GetElement(rebar.GetTypeId()) as RebarBarType)?.StandardBendDiameter / 2 ?? 0;
            if (options != ReinforcementFilletingOptions.IncludeComputedArcs || radius <= 0) return curves;
            var result = new List<Curve>();
            Curve current = curves[0];
            for (int i = 1; i < curves.Count; i++)
            {
                if (current is Line && curves[i] is Line next && ComputeFilletBetweenCurves(current, next, radius) is Arc arc)
                {
                    result.Add(Line.CreateBound(current.GetEndPoint(0), arc.GetEndPoint(0)));
                    result.Add(arc);
                    current = Line.CreateBound(arc.GetEndPoint(1), next.GetEndPoint(1));
                }
                else
                {
                    result.Add(current);
                    current = curves[i];
                }
            }

            result.Add(current);
            return result;
        }

        /// <summary>The arc of the radius tangent to two lines that meet end to start; null when they run on in one direction.</summary>
        public static Curve ComputeFilletBetweenCurves(Curve firstCurve, Curve secondCurve, double filletRadius)
        {
            // Only two lines are filleted here, and other curves throw.
            if (firstCurve is not Line first || secondCurve is not Line second) throw NotModeled("Fillets between curves other than lines");
            XYZ corner = first.GetEndPoint(1);
            double turn = first.Direction.AngleTo(second.Direction);
            if (turn < 1.0e-9 || turn > Math.PI - 1.0e-9) return null;
            XYZ tangentPoint = corner.Subtract(first.Direction.Multiply(filletRadius * Math.Tan(turn / 2)));
            XYZ toCenter = second.Direction.Subtract(first.Direction.Multiply(first.Direction.DotProduct(second.Direction))).Normalize();
            XYZ center = tangentPoint.Add(toCenter.Multiply(filletRadius));
            return Arc.Create(center, filletRadius, 0, turn, tangentPoint.Subtract(center), first.Direction);
        }

        /// <summary>
        /// From here down, each call throws in this stub, where the host computes and returns the
        /// hooks, bend data, cranks and other values.
        /// </summary>
        public static IList<Curve> AddHooksToCurves(Document document, IList<Curve> curveChain, RebarBendData rebarBendData, RebarShapeMultiplanarDefinition multiplanarDefinition) =>
            throw NotModeled("Hooks");

        public static RebarBendData GetBendDataAtIndex(Element reinforcementElement, int barPositionIndex) => throw NotModeled("Bend data");

        public static ElementId GetEndTreatmentAtIndexAtEnd(Element reinforcementElement, int barPositionIndex, int end) => throw NotModeled("End treatments");

        public static GeometryObject GetFullGeometryForCenterlinesForView(IList<Curve> curves, View view, Element reinforcementElement, int barPositionIndex,
            ElementId projectionGraphicsStyle, ElementId cutGraphicsStyle, bool testInViewVisibility, bool drawRibbon) => throw NotModeled("View geometry");

        public static double GetHookLengthAtIndex(Element reinforcementElement, int barPositionIndex, int end) => throw NotModeled("Hook lengths");

        public static double GetTerminationRotationAngleAtIndexAtEnd(Element reinforcementElement, int barPositionIndex, int end) => throw NotModeled("Termination angles");

        public static ParameterValue GetParameterValueAtIndex(Element reinforcementElement, int barPositionIndex, ElementId parameterId) => throw NotModeled("Bar parameter values");

        public static bool RebarShapeMatchesCurvesOfOneBar(RebarShape rebarShape, Element reinforcementElement, int barPositionIndex) => throw NotModeled("Shape matching");

        public static Curve GetReferenceLineForMeasuringSegment(int segmentIdx, bool atStart, IList<Curve> centerlines, XYZ barPlaneNormal, double barDiameter,
            double outOfPlaneBendDiameter, ElementId hookAtStart, ElementId hookAtEnd) => throw NotModeled("Segment reference lines");

        public static IList<RebarShapeListeningDimension> GetListeningDimensions(RebarShapeDefinitionBySegments definition) => throw NotModeled("Listening dimensions");

        public static IList<Curve> AddCrankToCurves(IList<Curve> curveChain, RebarBendData rebarBendData) => throw NotModeled("Cranks");

        public static RebarBendData ScaleCrankDimensions(RebarBendData rebarBendData, double scalingFactor, double filletRadius) => throw NotModeled("Cranks");

        public static double GetCrankLengthAtEnd(Element reinforcementElement, int end) => throw NotModeled("Cranks");

        public static double GetCrankStraightLengthAtEnd(Element reinforcementElement, int end) => throw NotModeled("Cranks");

        public static bool IsDefaultFFRForPlacingAlong3dPath(Document document, ElementId rebarId) => throw NotModeled("3D path defaults");

        public static XYZ ComputeInteriorDirectionForLappedCircleOrSpiral(Rebar rebarTarget, int barIndex) => throw NotModeled("Interior directions");
    }
}
