// Stand-in for the CAD host's data-model API: RebarShapeDrivenAccessor, the layout of a shape-driven rebar set.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public class RebarShapeDrivenAccessor : APIObject
    {
        private readonly Rebar m_rebar;

        internal RebarShapeDrivenAccessor(Rebar rebar) => m_rebar = rebar;

        public double ArrayLength
        {
            get => m_rebar.ArrayLength;
            set => m_rebar.ArrayLength = value;
        }

        /// <summary>The normal of the bars' plane: the direction they are distributed in.</summary>
        public XYZ Normal => m_rebar.m_state.Direction;

        public bool UseRebarConstraintsToProduceVaryingBars
        {
            get => m_rebar.m_state.VaryingBars;
            set => m_rebar.Change(s => s.VaryingBars = value);
        }

        /// <summary>From the first bar's start along the distribution direction, over the set's length.</summary>
        public Line GetDistributionPath()
        {
            XYZ start = GetBarPositionTransform(0).OfPoint(m_rebar.m_state.Curves[0].GetEndPoint(0));
            return m_rebar.ArrayLength > 1.0e-9 ? Line.CreateBound(start, start.Add(Normal.Multiply(m_rebar.ArrayLength))) : Line.CreateUnbound(start, Normal);
        }

        /// <summary>Gives the bars new curves and end terminations; the set keeps its layout.</summary>
        public void SetRebarShapeFromCurves(RebarStyle style, StirrupTieAttachmentType attachment, IList<Curve> curves, XYZ norm, BarTerminationsData terminations, ElementId shapeId)
        {
            if (curves == null || curves.Count == 0)
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "No curves.", "curves");
            m_rebar.Change(s =>
            {
                s.Curves = curves.Select(c => c.Clone()).ToList();
                s.Hooks = new[] { terminations.HookTypeIdAtStart, terminations.HookTypeIdAtEnd };
                s.Cranks = new[] { terminations.CrankTypeIdAtStart, terminations.CrankTypeIdAtEnd };
                s.EndTreatments = new[] { terminations.EndTreatmentTypeIdAtStart, terminations.EndTreatmentTypeIdAtEnd };
                s.Orientations = new[] { terminations.TerminationOrientationAtStart, terminations.TerminationOrientationAtEnd };
                s.Rotations = new[] { terminations.TerminationRotationAngleAtStart, terminations.TerminationRotationAngleAtEnd };
            });
        }

        public Transform GetBarPositionTransform(int barPositionIndex) => m_rebar.GetBarPositionTransform(barPositionIndex);

        public void SetLayoutAsSingle() => m_rebar.SetLayoutAsSingle();
    }
}
