// Stand-in for the CAD host's data-model API: Rebar, a set of reinforcement bars laid out along a distribution direction.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public class Rebar : Element
    {
        /// <summary>Everything a rebar holds; copied whole to undo a change or to copy the rebar.</summary>
        internal sealed class State
        {
            internal string FreeFormServer;
            internal RebarLayoutRule Layout;
            internal List<double> Spacings;
            internal double Spacing;
            internal string Formula;
            internal XYZ Origin = XYZ.Zero;
            internal XYZ Direction;
            internal List<Curve> Curves;
            internal HashSet<int> Excluded = new HashSet<int>();
            internal Dictionary<int, Transform> Moved = new Dictionary<int, Transform>();
            internal ElementId[] Hooks = { ElementId.InvalidElementId, ElementId.InvalidElementId };
            internal ElementId[] Cranks = { ElementId.InvalidElementId, ElementId.InvalidElementId };
            internal List<ElementId> ShapeIds = new List<ElementId>();
            internal RebarSplice[] Splices = new RebarSplice[2];
            internal FreeFormSetOrientationOptions Orientation = FreeFormSetOrientationOptions.True;
            internal ElementId HostId = ElementId.InvalidElementId;
            internal Guid ServerId;
            internal List<List<Curve>> Bars;
            internal List<Curve> Path;
            internal string ServerError;
            internal ElementId[] EndTreatments = { ElementId.InvalidElementId, ElementId.InvalidElementId };
            internal RebarTerminationOrientation[] Orientations = { RebarTerminationOrientation.Left, RebarTerminationOrientation.Left };
            internal double[] Rotations = new double[2], Staggers = new double[2], CrankRatios = new double[2], CrankOffsets = new double[2], CrankLengths = new double[2];
            internal bool CrankOverride, VaryingBars;
            internal List<(RebarHandleType Type, int Tag)> Handles = new List<(RebarHandleType, int)>();
            internal Dictionary<(RebarHandleType, int), RebarConstraint> Constraints = new Dictionary<(RebarHandleType, int), RebarConstraint>();

            internal State Clone()
            {
                var copy = (State)MemberwiseClone();
                copy.Spacings = Spacings.ToList();
                copy.Curves = Curves.Select(c => c.Clone()).ToList();
                copy.Excluded = new HashSet<int>(Excluded);
                copy.Moved = new Dictionary<int, Transform>(Moved);
                copy.Hooks = (ElementId[])Hooks.Clone();
                copy.Cranks = (ElementId[])Cranks.Clone();
                copy.ShapeIds = ShapeIds.ToList();
                copy.Splices = (RebarSplice[])Splices.Clone();
                copy.Handles = Handles.ToList();
                copy.EndTreatments = (ElementId[])EndTreatments.Clone();
                copy.Bars = Bars?.Select(b => b.ToList()).ToList();
                copy.Orientations = (RebarTerminationOrientation[])Orientations.Clone();
                copy.Rotations = (double[])Rotations.Clone();
                copy.Staggers = (double[])Staggers.Clone();
                copy.CrankRatios = (double[])CrankRatios.Clone();
                copy.CrankOffsets = (double[])CrankOffsets.Clone();
                copy.CrankLengths = (double[])CrankLengths.Clone();
                copy.Constraints = Constraints.ToDictionary(p => p.Key, p => p.Value.Copy());
                return copy;
            }
        }

        internal State m_state;

        /// <summary>
        /// A rebar set (the stand-in's way to fill a model): the first bar's curves, repeated along the distribution
        /// direction at the spacings (one fewer than the bars). A set without a free-form server is shape driven and gets
        /// the plane and out-of-plane extent handles; a free-form set is driven by the named server ("Morphed", "3DPath").
        /// </summary>
        public Rebar(ElementId barTypeId, IList<Curve> barCurves, XYZ distributionDirection, RebarLayoutRule layoutRule, IList<double> spacings, string freeFormServer = null)
        {
            TypeId = barTypeId;
            m_state = new State
            {
                FreeFormServer = freeFormServer,
                Layout = layoutRule,
                Spacings = layoutRule == RebarLayoutRule.Single ? new List<double>() : spacings.ToList(),
                Spacing = spacings.FirstOrDefault(),
                Formula = layoutRule == RebarLayoutRule.Arrangement ? FormulaOf(spacings) : null,
                Direction = distributionDirection.Normalize(),
                Curves = barCurves.Select(c => c.Clone()).ToList()
            };
            if (freeFormServer == null)
            {
                m_state.Handles.Add((RebarHandleType.RebarPlane, -1));
                m_state.Handles.Add((RebarHandleType.OutOfPlaneExtent, -1));
                m_state.Handles.Add((RebarHandleType.StartOfBar, -1));
                m_state.Handles.Add((RebarHandleType.EndOfBar, -1));
            }
        }

        /// <summary>Changes the rebar's state, recording the change so that a roll-back undoes it.</summary>
        internal void Change(Action<State> change)
        {
            State saved = m_state.Clone();
            Modify(() => m_state = saved);
            change(m_state);
            m_needsServer = true;
        }

        /// <summary>A set computed by a rebar update server is computed again when it changed since.</summary>
        private bool m_needsServer = true;

        /// <summary>
        /// A free-form set computed by the rebar update service's server with the id: the set takes
        /// the server's custom handles now, and its bars when the document regenerates.
        /// </summary>
        public static Rebar CreateFreeForm(Document doc, Guid serverGUID, RebarBarType barType, Element host)
        {
            IRebarUpdateServer server = UpdateServer(serverGUID) ??
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "No rebar update server has this id.", "serverGUID");
            var rebar = new Rebar(barType.Id, new List<Curve>(), XYZ.BasisX, RebarLayoutRule.FixedNumber, new double[] { 1 }, server.GetName());
            rebar.m_state.ServerId = serverGUID;
            rebar.m_state.HostId = host?.Id ?? ElementId.InvalidElementId;
            var handles = new RebarHandlesData(rebar);
            server.GetCustomHandles(handles);
            foreach (int tag in handles.Tags.Concat(new[] { handles.StartHandle, handles.EndHandle }).Where(t => t >= 0).Distinct())
                rebar.m_state.Handles.Add((RebarHandleType.Custom, tag));
            doc.AddElement(rebar);
            return rebar;
        }

        private static IRebarUpdateServer UpdateServer(Guid serverId) =>
            ExternalService.ExternalServiceRegistry.GetService(ExternalService.ExternalServices.BuiltInExternalServices.RebarUpdateService)?.GetServer(serverId) as IRebarUpdateServer;

        /// <summary>
        /// The host's part for a server-driven set that changed: it hands the server the set (its
        /// constraints, layout and last bars), takes the bars the server computes, lets the server
        /// trim or extend them, and keeps them; when the server fails, the set keeps its bars and the
        /// server's message.
        /// </summary>
        internal void RegenerateFromServer()
        {
            if (m_state.ServerId == Guid.Empty || !m_needsServer || UpdateServer(m_state.ServerId) is not IRebarUpdateServer server) return;
            var update = new RebarUpdateCurvesData(Document, Id) { BarsNumber = NumberOfBarPositions, Spacing = MaxSpacing };
            if (m_state.Bars != null) update.Bars.AddRange(m_state.Bars);
            var curves = new RebarCurvesData(update);
            bool computed = server.GenerateCurves(curves) && curves.Bars.Count > 0;
            IList<IList<Curve>> bars = curves.Bars;
            if (computed)
            {
                var trimmed = new RebarUpdateCurvesData(Document, Id) { BarsNumber = NumberOfBarPositions, Spacing = MaxSpacing };
                trimmed.Bars.AddRange(curves.Bars);
                var trim = new RebarTrimExtendData(trimmed);
                if (server.TrimExtendCurves(trim) && trim.Bars.Count > 0) bars = trim.Bars;
            }
            Change(s =>
            {
                s.ServerError = computed ? null : update.ErrorMessage;
                if (!computed) return;
                s.Bars = bars.Select(b => b.ToList()).ToList();
                s.Curves = s.Bars[0].ToList();
                s.Path = curves.DistributionPath?.ToList();
            });
            m_needsServer = false;
        }

        internal override Element CopyElement(XYZ translation)
        {
            var copy = (Rebar)MemberwiseClone();
            copy.m_state = m_state.Clone();
            copy.m_state.Origin = m_state.Origin.Add(translation);
            copy.m_state.Splices = new RebarSplice[2];
            return copy;
        }

        public RebarLayoutRule LayoutRule => m_state.Layout;

        public int NumberOfBarPositions
        {
            get => m_state.Bars?.Count ?? m_state.Spacings.Count + 1;
            set
            {
                if (value < 2 || (LayoutRule != RebarLayoutRule.FixedNumber && LayoutRule != RebarLayoutRule.NumberWithSpacing))
                {
                    throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "Only fixed-number and number-with-spacing sets of two or more bars take a number of bars.");
                }

                Change(s => s.Spacings = Enumerable.Repeat(s.Layout == RebarLayoutRule.FixedNumber ? s.Spacings.Sum() / (value - 1) : s.Spacing, value - 1).ToList());
            }
        }

        public bool IsRebarShapeDriven() => m_state.FreeFormServer == null;

        public bool IsRebarFreeForm() => m_state.FreeFormServer != null;

        public RebarShapeDrivenAccessor GetShapeDrivenAccessor() => IsRebarShapeDriven() ? new RebarShapeDrivenAccessor(this)
            : throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "The rebar is not shape driven.");

        public RebarFreeFormAccessor GetFreeFormAccessor() => IsRebarFreeForm() ? new RebarFreeFormAccessor(this)
            : throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "The rebar is not free form.");

        public RebarConstraintsManager GetRebarConstraintsManager() => new RebarConstraintsManager(this);

        public IList<ElementId> GetAllRebarShapeIds() => m_state.ShapeIds.ToList();

        public ElementId GetHookTypeId(int end) => m_state.Hooks[end];

        public ElementId GetCrankTypeId(int end) => m_state.Cranks[end];

        public void SetHookTypeId(int end, ElementId hookTypeId) => Change(s => s.Hooks[end] = hookTypeId);

        public void SetCrankTypeId(int end, ElementId crankTypeId) => Change(s => s.Cranks[end] = crankTypeId);

        public ElementId GetEndTreatmentTypeId(int end) => m_state.EndTreatments[end];

        public void SetEndTreatmentTypeId(int end, ElementId endTreatmentTypeId) => Change(s => s.EndTreatments[end] = endTreatmentTypeId);

        public RebarTerminationOrientation GetTerminationOrientation(int end) => m_state.Orientations[end];

        public void SetTerminationOrientation(int end, RebarTerminationOrientation orientation) => Change(s => s.Orientations[end] = orientation);

        public double GetTerminationRotationAngle(int end) => m_state.Rotations[end];

        public void SetTerminationRotationAngle(int end, double angle) => Change(s => s.Rotations[end] = angle);

        public double GetStaggerOffset(int end) => m_state.Staggers[end];

        public void SetStaggerOffset(double offset, int end) => Change(s => s.Staggers[end] = offset);

        /// <summary>How far the bar end is staggered from its splice: the stagger offset at that end.</summary>
        public double GetSpliceStaggerLength(int end) => m_state.Staggers[end];

        public bool IsCrankLengthOverrideEnabled() => m_state.CrankOverride;

        public void EnableCrankLengthOverride(bool enable) => Change(s => s.CrankOverride = enable);

        public double GetCrankRatio(int end) => m_state.CrankRatios[end];

        public double GetCrankOffsetLength(int end) => m_state.CrankOffsets[end];

        public double GetCrankLength(int end) => m_state.CrankLengths[end];

        public void SetCrankRatioOverride(int end, double ratio) => Change(s => s.CrankRatios[end] = ratio);

        public void SetCrankOffsetLengthOverride(int end, double length) => Change(s => s.CrankOffsets[end] = length);

        public void SetCrankLengthOverride(int end, double length) => Change(s => s.CrankLengths[end] = length);

        public ElementId GetShapeId() => m_state.ShapeIds.FirstOrDefault() ?? ElementId.InvalidElementId;

        /// <summary>Gives the set its shape (the stand-in's way to fill a model).</summary>
        public void SetShapeId(ElementId shapeId) => Change(s => s.ShapeIds = new List<ElementId> { shapeId });

        public ElementId GetHostId() => m_state.HostId;

        public void SetHostId(Document doc, ElementId hostId) => Change(s => s.HostId = hostId);

        public void ChangeTypeId(ElementId typeId)
        {
            ElementId old = TypeId;
            Modify(() => TypeId = old);
            TypeId = typeId;
        }

        /// <summary>The bar's diameter and bend diameter, from its bar type.</summary>
        public RebarBendData GetBendData() => new RebarBendData(Document?.GetElement(TypeId) as RebarBarType);

        /// <summary>The lap length at the end: its bar type's lap length for the type of the splice there (0 without a splice).</summary>
        public double GetLapLength(int end) => m_state.Splices[end] is RebarSplice splice
            ? (Document?.GetElement(TypeId) as RebarBarType)?.GetLapLength(splice.SpliceTypeId) ?? 0 : 0;

        /// <summary>The bar's translation from the first bar's place: the set's origin plus the spacings before it.</summary>
        internal Transform GetBarPositionTransform(int barPositionIndex)
        {
            Transform position = Transform.Identity;
            position.Origin = m_state.Origin.Add(m_state.Direction.Multiply(m_state.Spacings.Take(barPositionIndex).Sum()));
            return position;
        }

        /// <summary>A shape-driven set gives its bars in the first bar's place (GetBarPositionTransform places them); a free-form set gives each bar where it is.</summary>
        public IList<Curve> GetCenterlineCurves(bool adjustForSelfIntersection, bool suppressHooks, bool suppressBendRadius, MultiplanarOption multiplanarOption, int barPositionIndex)
        {
            if (m_state.Bars != null) return m_state.Bars[barPositionIndex].Select(c => c.Clone()).ToList();
            Transform position = IsRebarShapeDriven() ? Transform.Identity : GetBarPositionTransform(barPositionIndex);
            return m_state.Curves.Select(c => c.CreateTransformed(position)).ToList();
        }

        public bool DoesBarExistAtPosition(int barPosition) => !m_state.Excluded.Contains(barPosition);

        public void SetBarIncluded(bool include, int barPositionIndex) =>
            Change(s => { if (include) s.Excluded.Remove(barPositionIndex); else s.Excluded.Add(barPositionIndex); });

        public Transform GetMovedBarTransform(int barPositionIndex) =>
            m_state.Moved.TryGetValue(barPositionIndex, out Transform moved) ? new Transform(moved) : Transform.Identity;

        public void MoveBarInSet(int barPositionIndex, Transform barTransform) => Change(s => s.Moved[barPositionIndex] = new Transform(barTransform));

        public void ResetMovedBarTransform(int barPositionIndex) => Change(s => s.Moved.Remove(barPositionIndex));

        public int GetKnownTotalNumberOfBars() => NumberOfBarPositions - m_state.Excluded.Count(i => i < NumberOfBarPositions);

        public IList<double> GetSpacingsBetweenBars() => m_state.Spacings.ToList();

        /// <summary>The set's spacing (the largest gap its layout allows).</summary>
        public double MaxSpacing => m_state.Spacing;

        /// <summary>A custom-spacing layout fixes its number of bars when its formula has no "?" count.</summary>
        public bool IsCustomSpacingWithPredefinedNumberOfBars() => !(m_state.Formula ?? "").Contains('?');

        /// <summary>The spacings the layout formula gives over the length.</summary>
        public static IList<double> ComputeSpacingsBetweenBars(Document doc, string layoutFormula, double arrayLength)
        {
            var state = new State { Formula = layoutFormula, Spacings = new List<double>() };
            ApplyFormula(state, arrayLength);
            return state.Spacings;
        }

        /// <summary>The layout formula: runs of equal spacings, as "count x spacing" separated by "; ".</summary>
        public string GetLayoutFormula(bool forDisplay) => m_state.Formula ?? FormulaOf(m_state.Spacings);

        private static string FormulaOf(IList<double> spacings)
        {
            var runs = new List<string>();
            for (int i = 0; i < spacings.Count;)
            {
                int j = i;
                while (j < spacings.Count && spacings[j] == spacings[i]) j++;
                runs.Add($"{j - i}x{spacings[i].ToString("0.####", CultureInfo.InvariantCulture)}");
                i = j;
            }

            return string.Join("; ", runs);
        }

        /// <summary>Lays the bars out by the formula; a "?" count takes as many spacings as fill the rest of the array length.</summary>
        public void SetLayoutFormula(string formula) => Change(s =>
        {
            s.Layout = RebarLayoutRule.Arrangement;
            s.Formula = formula;
            ApplyFormula(s, s.Spacings.Sum());
        });

        private static void ApplyFormula(State s, double arrayLength)
        {
            var runs = s.Formula.Split(';').Select(r => r.Trim().Split('x', 2))
                .Select(p => (Count: p[0].Trim(), Spacing: double.Parse(p[1], CultureInfo.InvariantCulture))).ToList();
            double fixedLength = runs.Where(r => r.Count != "?").Sum(r => int.Parse(r.Count) * r.Spacing);
            s.Spacings = runs.SelectMany(r => Enumerable.Repeat(r.Spacing,
                r.Count == "?" ? Math.Max(0, (int)Math.Round((arrayLength - fixedLength) / r.Spacing)) : int.Parse(r.Count))).ToList();
        }

        internal double ArrayLength
        {
            get => m_state.Spacings.Sum();
            set => Change(s =>
            {
                if (s.Formula != null) ApplyFormula(s, value);
                else if (s.Layout != RebarLayoutRule.NumberWithSpacing && s.Spacings.Count > 0)
                    s.Spacings = Enumerable.Repeat(value / s.Spacings.Count, s.Spacings.Count).ToList();
            });
        }

        internal void SetLayoutAsSingle() => Change(s =>
        {
            s.Layout = RebarLayoutRule.Single;
            s.Spacings.Clear();
            s.Formula = null;
        });

        /// <summary>Moving the set's plane moves the whole set and, where the set's length is fixed, keeps its far end; moving its out-of-plane extent lengthens or shortens it.</summary>
        internal void MoveHandle(RebarHandleType type, XYZ offset)
        {
            double along = offset.DotProduct(m_state.Direction);
            switch (type)
            {
                case RebarHandleType.RebarPlane:
                    Change(s => s.Origin = s.Origin.Add(offset));
                    if (LayoutRule != RebarLayoutRule.NumberWithSpacing) ArrayLength -= along;
                    break;
                case RebarHandleType.OutOfPlaneExtent:
                    ArrayLength += along;
                    break;
                case RebarHandleType.StartOfBar:
                case RebarHandleType.EndOfBar:
                    // A bar end moves along its straight end segment, by the part of the move along it.
                    int last = type == RebarHandleType.StartOfBar ? 0 : m_state.Curves.Count - 1;
                    if (m_state.Curves[last] is not Line end) throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "The bar does not end in a straight segment.");
                    XYZ moved = offset.DotProduct(end.Direction) is double d && Math.Abs(d) < 1.0e-12 ? null : end.Direction.Multiply(d);
                    if (moved != null)
                        Change(s => s.Curves[last] = type == RebarHandleType.StartOfBar ? Line.CreateBound(end.GetEndPoint(0).Add(moved), end.GetEndPoint(1))
                            : Line.CreateBound(end.GetEndPoint(0), end.GetEndPoint(1).Add(moved)));
                    break;
                default:
                    throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), $"The stand-in does not move {type} handles.");
            }
        }

        public RebarSplice GetRebarSplice(int end) => m_state.Splices[end]?.At(this, end);

        public void RemoveSplice(int end) => Change(s => s.Splices[end] = null);

        public void SetSpliceInformation(RebarSplice spliceInfo, int end) => Change(s => s.Splices[end] = spliceInfo);

        /// <summary>True for a free-form set whose bars all lie in one plane; the plane is then set to it.</summary>
        public bool IsRebarFreeFromWithAllBarsInSamePlane(Plane plane)
        {
            if (!IsRebarFreeForm()) return false;
            var curves = m_state.Curves.ToList();
            if (NumberOfBarPositions > 1) curves.Add(Line.CreateBound(m_state.Curves[0].GetEndPoint(0), GetCenterlineCurves(false, false, false, MultiplanarOption.IncludeAllMultiplanarCurves, 1)[0].GetEndPoint(0)));
            CurveLoop loop = CurveLoop.Create(curves);
            if (!loop.HasPlane()) return false;
            plane.Origin = loop.GetPlane().Origin;
            plane.Normal = loop.GetPlane().Normal;
            return true;
        }
    }
}
