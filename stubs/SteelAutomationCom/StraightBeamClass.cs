// Stand-in for the steel automation COM library: a straight beam of the in-memory model (system line, profile, orientation, end offsets, features).
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public class StraightBeamClass : AstObject, StraightBeam, Beam
    {
        private readonly Point3d m_Start = new Point3dClass(), m_End = new Point3dClass();
        private readonly Vector3d m_Up = new Vector3dClass();
        private readonly ProfTypeClass m_Prof;

        /// <summary>A beam along start→end; its Z axis is up made square to the beam (world Z, or Y for a vertical beam, when up is none).</summary>
        public StraightBeamClass(ProfTypeClass profile, Point3d start, Point3d end, Vector3d up) : base(eClassType.kBeamStraightClass)
        {
            m_Prof = profile;
            m_Start.setFrom(start);
            m_End.setFrom(end);
            var x = Direction;
            if (up == null || up.CrossProduct(x).Length < 1e-9) { up = new Vector3dClass(); up.Create(0, 0, 1); }
            if (up.CrossProduct(x).Length < 1e-9) up.Create(0, 1, 0);
            var z = x.CrossProduct(up).CrossProduct(x);
            z.Normalize();
            m_Up.setFrom(z);
        }

        public List<AstObject> Features { get; } = new List<AstObject>();
        public eProfRefAxis RefAxis { get; private set; } = eProfRefAxis.kSysSys;
        public bool CrossSectionMirrored { get; set; }
        public double StartLengthOffset { get; internal set; }
        public double EndLengthOffset { get; internal set; }
        public double SystemLength => m_End.DistanceTo(m_Start);

        private Vector3d Direction
        {
            get { var d = m_End.Subtract(m_Start); d.Normalize(); return d; }
        }

        private CS3d CSAt(double along)
        {
            var cs = new CS3dClass();
            var x = Direction;
            cs.XAxis = x;
            cs.ZAxis = m_Up;
            cs.YAxis = m_Up.CrossProduct(x);
            var o = new Point3dClass(); o.setFrom(m_Start);
            x.Multiply(along); o.Add(x);
            cs.Origin = o;
            return cs;
        }

        public IProfType getProfType() => m_Prof;
        public CS3d getSysCSStart() => CSAt(0);
        /// <summary>The system line's end: its X axis points back along the beam, Y turned with it about Z.</summary>
        public CS3d getSysCSEnd()
        {
            var cs = CSAt(SystemLength);
            cs.XAxis.Negate();
            cs.YAxis.Negate();
            return cs;
        }
        public CS3d getSysCSMid() => CSAt(SystemLength / 2);
        /// <summary>A length offset lengthens the beam past its system end (negative when it is cut back).</summary>
        public CS3d PhysicalCSStart => CSAt(-StartLengthOffset);
        public CS3d PhysicalCSEnd => CSAt(SystemLength + EndLengthOffset);
        public CS3d PhysicalCSMid => CSAt((SystemLength + EndLengthOffset - StartLengthOffset) / 2);
        public CS3d get_PhysicalCSAt(eBeamEnd End) => End == eBeamEnd.kBeamStart ? PhysicalCSStart : End == eBeamEnd.kBeamEnd ? PhysicalCSEnd : PhysicalCSMid;
        public Point3d StartPoint => getSysCSStart().Origin;
        public Point3d EndPoint => getSysCSEnd().Origin;
        public CS3d cs => getSysCSStart();
        public double BeamOffsetX { get; set; }

        public void getPhysMinMaxPointOnSystemline(out IPoint3d pMin, out IPoint3d pMax, out IPoint3d pMid)
        {
            pMin = PhysicalCSStart.Origin;
            pMax = PhysicalCSEnd.Origin;
            pMid = PhysicalCSMid.Origin;
        }

        /// <summary>
        /// The chosen reference line of the section (a corner, edge middle or centre of the section box) at the start, along the beam.
        /// Named as the section is seen from the end (its X back along the beam): left lies along the beam's Y, lower along its Z.
        /// </summary>
        public void getRefAxisWCS(eProfRefAxis refAxis, out IPoint3d ptWCS, out IVector3d vDir)
        {
            int i = (int)refAxis % 100;
            double col = i > 8 ? 0 : 1 - i % 3, row = i > 8 ? 0 : i / 3 - 1;
            var cs = getSysCSStart();
            var p = cs.Origin;
            var y = cs.YAxis; y.Multiply(col * m_Prof.Width / 2); p.Add(y);
            var z = cs.ZAxis; z.Multiply(row * m_Prof.Height / 2); p.Add(z);
            ptWCS = p;
            vDir = Direction;
        }

        public void SetBeamRefAxis(eProfRefAxis refAxis) => RefAxis = refAxis;

        /// <summary>The CS at the physical end nearer the other object: Z points out of the beam, Y against the beam's Z (from lower to upper); End says which end.</summary>
        public CS3d GetOuterCS(IAstObject pObj, ref eBeamEnd End)
        {
            var other = (StraightBeamClass)pObj;
            var mid = other.PhysicalCSMid.Origin;
            bool start = PhysicalCSStart.Origin.DistanceTo(mid) < PhysicalCSEnd.Origin.DistanceTo(mid);
            End = start ? eBeamEnd.kBeamStart : eBeamEnd.kBeamEnd;
            var end = start ? PhysicalCSStart : PhysicalCSEnd;
            var cs = new CS3dClass();
            cs.Origin = end.Origin;
            var z = end.XAxis;
            if (start) z.Multiply(-1);
            cs.ZAxis = z;
            var y = end.ZAxis;
            y.Negate();
            cs.YAxis = y;
            cs.XAxis = y.CrossProduct(z);
            return cs;
        }

        public IAstModeler getAstModeler(eBodyContext context)
        {
            var cs = getSysCSStart();
            return new AstModelerClass(cs, new[] { -StartLengthOffset, -m_Prof.Width / 2, -m_Prof.Height / 2 }, new[] { SystemLength + EndLengthOffset, m_Prof.Width / 2, m_Prof.Height / 2 });
        }

        /// <summary>Cuts the end at the plane: the physical end moves to where the system line meets it.</summary>
        public BeamShortening addBeamShortening(eBeamEnd End, IPlane cutPlane)
        {
            var p = new Point3dClass(); p.setFrom(m_Start);
            p.Project((plane)cutPlane, Direction);
            double along = p.Subtract(m_Start).DotProduct(Direction);
            Model?.Touched(this);
            if (End == eBeamEnd.kBeamStart) StartLengthOffset = -along; else EndLengthOffset = along - SystemLength;
            return AddFeature(new BeamShortening(End, (plane)cutPlane));
        }

        public BeamMultiContourNotch addBeamMultiContourNotch(Role role, eBeamEnd End, IAugPolygon3d contour)
        {
            var copy = new AugPolygon3dClass();
            foreach (var v in ((AugPolygon3d)contour).Vertices) copy.AppendVertex(v);
            return AddFeature(new BeamMultiContourNotch(End, copy) { Role = role });
        }

        internal T AddFeature<T>(T feature) where T : AstObject
        {
            feature.Owner = this;
            Features.Add(feature);
            return Model != null ? Model.Add(feature) : feature;
        }

        public override string Describe() =>
            $"beam {m_Prof.SectionClass} {m_Prof.SectionName} ({Role?.Name}) from {PhysicalCSStart.Origin} to {PhysicalCSEnd.Origin}";
    }
}
