// Stand-in for the CAD host's data-model API: RebarFreeFormAccessor, the layout and server of a free-form rebar set.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public class RebarFreeFormAccessor : APIObject
    {
        private readonly Rebar m_rebar;

        internal RebarFreeFormAccessor(Rebar rebar) => m_rebar = rebar;

        public bool HasValidMorphedServer() => m_rebar.m_state.FreeFormServer?.StartsWith("Morphed") == true;

        /// <summary>The id of the server that computes the set (empty for the stand-in's sets made with their bars).</summary>
        public System.Guid GetServerGUID() => m_rebar.m_state.ServerId;

        /// <summary>Why the server could not compute the set the last time it was asked (null when it could); the host shows it as a warning.</summary>
        public string ServerErrorMessage => m_rebar.m_state.ServerError;

        public bool HasValid3DPathServer() => m_rebar.m_state.FreeFormServer == "3DPath";

        public FreeFormSetOrientationOptions FreeFormSetOrientationOptions
        {
            get => m_rebar.m_state.Orientation;
            set => m_rebar.Change(s => s.Orientation = value);
        }

        public void SetLayoutAsSingle() => m_rebar.SetLayoutAsSingle();

        /// <summary>What a 3D-path server computes from: the set's path (its first bar's curves).</summary>
        public ComputationDataFor3DPathSet GetComputationDataFor3DPathSet()
        {
            var data = new ComputationDataFor3DPathSet();
            data.Curves.AddRange(m_rebar.GetCenterlineCurves(false, false, false, MultiplanarOption.IncludeAllMultiplanarCurves, 0));
            return data;
        }

        /// <summary>The stand-in's free-form sets have the same terminations on every bar.</summary>
        public ElementId GetHookTypeIdAtIndex(int barIndex, int end) => m_rebar.GetHookTypeId(end);

        public ElementId GetCrankTypeIdAtIndex(int barIndex, int end) => m_rebar.GetCrankTypeId(end);

        /// <summary>Whether the bar runs against its shape; the stand-in's sets take no shapes, so never.</summary>
        public bool IsBarMatchedWithShapeInReverseOrder(int barIndex) => false;

        /// <summary>A morphed set can be distributed through a set that has bars.</summary>
        public static bool IsValidRebarTargetForMorphedRebar(Rebar rebar) => rebar != null && rebar.m_state.Curves.Count > 0;

        /// <summary>The path the bars are distributed along: from the first bar's start, over the set's length.</summary>
        public IList<Curve> GetCustomDistributionPath()
        {
            if (m_rebar.m_state.Path != null) return m_rebar.m_state.Path.ToList();
            XYZ start = m_rebar.GetCenterlineCurves(false, false, false, MultiplanarOption.IncludeAllMultiplanarCurves, 0)[0].GetEndPoint(0);
            return new List<Curve> { Line.CreateBound(start, start.Add(m_rebar.m_state.Direction.Multiply(m_rebar.ArrayLength))) };
        }
    }
}
