// Stand-in for the CAD host's data-model API: RebarHandlePositionData, asks a rebar server where a set's custom handles are.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public class RebarHandlePositionData : APIObject
    {
        private readonly Rebar m_rebar;
        private readonly View m_view;
        private readonly IList<IList<Curve>> m_bars;
        private readonly IList<Curve> m_path;

        /// <summary>The set, the view it is shown in, its bars and distribution path (the host hands them over).</summary>
        public RebarHandlePositionData(Rebar rebar, View view, IList<IList<Curve>> bars, IList<Curve> distributionPath)
        {
            m_rebar = rebar;
            m_view = view;
            m_bars = bars;
            m_path = distributionPath;
        }

        internal Dictionary<int, XYZ> Positions { get; } = new Dictionary<int, XYZ>();

        public Rebar GetRebarElement() => m_rebar;

        public View GetView() => m_view;

        public int GetNumberOfBars() => m_bars.Count;

        public IList<Curve> GetBarGeometry(int barIndex) => m_bars[barIndex].ToList();

        public IList<Curve> GetDistributionPath() => m_path?.ToList();

        public void SetPosition(int handleTag, XYZ position) => Positions[handleTag] = position;
    }
}
