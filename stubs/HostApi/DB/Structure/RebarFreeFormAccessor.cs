// Stand-in for the CAD host's data-model API: RebarFreeFormAccessor, the layout and server of a free-form rebar set.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Structure
{
    public class RebarFreeFormAccessor : APIObject
    {
        private readonly Rebar m_rebar;

        internal RebarFreeFormAccessor(Rebar rebar) => m_rebar = rebar;

        public bool HasValidMorphedServer() => m_rebar.m_state.FreeFormServer == "Morphed";

        public bool HasValid3DPathServer() => m_rebar.m_state.FreeFormServer == "3DPath";

        public FreeFormSetOrientationOptions FreeFormSetOrientationOptions
        {
            get => m_rebar.m_state.Orientation;
            set => m_rebar.Change(s => s.Orientation = value);
        }

        public void SetLayoutAsSingle() => m_rebar.SetLayoutAsSingle();

        /// <summary>The path the bars are distributed along: from the first bar's start, over the set's length.</summary>
        public IList<Curve> GetCustomDistributionPath()
        {
            XYZ start = m_rebar.GetCenterlineCurves(false, false, false, MultiplanarOption.IncludeAllMultiplanarCurves, 0)[0].GetEndPoint(0);
            return new List<Curve> { Line.CreateBound(start, start.Add(m_rebar.m_state.Direction.Multiply(m_rebar.ArrayLength))) };
        }
    }
}
