// Stand-in for the CAD host's data-model API: RebarConstrainedHandle, a handle of a rebar that constraints hold.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Structure
{
    public class RebarConstrainedHandle : APIObject
    {
        private readonly Rebar m_rebar;

        internal RebarConstrainedHandle(Rebar rebar, (RebarHandleType Type, int Tag) key)
        {
            m_rebar = rebar;
            Key = key;
        }

        internal (RebarHandleType Type, int Tag) Key { get; }

        public RebarHandleType GetHandleType() => Key.Type;

        public bool IsCustomHandle() => Key.Type == RebarHandleType.Custom;

        public int GetCustomHandleTag() => Key.Tag;

        public bool IsEdgeHandle() => Key.Type == RebarHandleType.Edge;

        public int GetEdgeNumber() => IsEdgeHandle() ? Key.Tag : -1;

        public RebarConstraintsManager GetRebarConstraintsManager() => m_rebar.GetRebarConstraintsManager();

        /// <summary>The plane the handle lies in: the bar plane at the set's start, the out-of-plane extent at its far end, a bar end square to the bar there.</summary>
        public Surface GetHandleSurface()
        {
            IList<Curve> curves = m_rebar.GetCenterlineCurves(false, false, false, MultiplanarOption.IncludeAllMultiplanarCurves, 0);
            XYZ origin = m_rebar.GetBarPositionTransform(0).Origin;
            switch (Key.Type)
            {
                case RebarHandleType.RebarPlane:
                    return Plane.CreateByNormalAndOrigin(m_rebar.m_state.Direction, origin.Add(curves[0].GetEndPoint(0)));
                case RebarHandleType.OutOfPlaneExtent:
                    return Plane.CreateByNormalAndOrigin(m_rebar.m_state.Direction, origin.Add(curves[0].GetEndPoint(0)).Add(m_rebar.m_state.Direction.Multiply(m_rebar.ArrayLength)));
                case RebarHandleType.StartOfBar:
                    return Plane.CreateByNormalAndOrigin(curves[0].ComputeDerivatives(0, true).BasisX, origin.Add(curves[0].GetEndPoint(0)));
                case RebarHandleType.EndOfBar:
                    return Plane.CreateByNormalAndOrigin(curves[curves.Count - 1].ComputeDerivatives(1, true).BasisX, origin.Add(curves[curves.Count - 1].GetEndPoint(1)));
                default:
                    return null;
            }
        }

        public void Move(XYZ moveVector) => m_rebar.MoveHandle(Key.Type, moveVector);
    }
}
