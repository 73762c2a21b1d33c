using System;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;

namespace BellaZo
{
    /// <summary>
    /// A rail through corner points. InitialiseGeometry works out each inner corner's bend (where
    /// the rail leaves the straight, where it meets the next and the middle of the arc, from the
    /// bend radius); Create then builds either one poly beam with the corners filleted, or
    /// separate straights and bent beams welded together.
    /// </summary>
    public class PolyBeamByCorners
    {
        private readonly string m_sProfileName;
        private List<Point3d> m_lstPoints = new List<Point3d>();
        private List<CornerShorteningValues> m_lstShortenings = new List<CornerShorteningValues>();
        private readonly List<Point3d> m_lstBendStart = new List<Point3d>();
        private readonly List<Point3d> m_lstBendEnd = new List<Point3d>();
        private readonly List<Point3d> m_lstBendMid = new List<Point3d>();
        private readonly List<Vector3d> m_lstBendNormal = new List<Vector3d>();

        public PolyBeamByCorners(string ProfileName)
        {
            m_sProfileName = ProfileName;
            Material = "";
        }

        public string Material { get; set; }

        public double BendRadius { get; set; }

        public bool CornerShortening { get; set; }

        public double OffSet { get; set; }

        public List<Point3d> AddPoints
        {
            set { m_lstPoints = value ?? new List<Point3d>(); }
        }

        /// <summary>Per segment, how far the straights stop short of the corner before and after it.</summary>
        public List<CornerShorteningValues> AddCornerShortenings
        {
            set { m_lstShortenings = value ?? new List<CornerShorteningValues>(); }
        }

        /// <summary>
        /// For each inner corner: the straights stop at the tangent length R·tan(θ/2) from it (θ the
        /// turn between the legs), or at the corner shortening values when they are set; the arc
        /// middle lies on the bisector.
        /// </summary>
        public void InitialiseGeometry()
        {
            m_lstBendStart.Clear();
            m_lstBendEnd.Clear();
            m_lstBendMid.Clear();
            m_lstBendNormal.Clear();
            for (int i = 1; i < m_lstPoints.Count - 1; i++)
            {
                Vector3d dirIn = m_lstPoints[i].Subtract(m_lstPoints[i - 1]).Normalize();
                Vector3d dirOut = m_lstPoints[i + 1].Subtract(m_lstPoints[i]).Normalize();
                double turn = dirIn.GetAngleTo(dirOut);
                double tangent = BendRadius * Math.Tan(turn / 2.0);
                double before = tangent, after = tangent;
                if (CornerShortening && i - 1 < m_lstShortenings.Count && i < m_lstShortenings.Count)
                {
                    before = m_lstShortenings[i - 1].ShorteningValueNext > 0 ? m_lstShortenings[i - 1].ShorteningValueNext : tangent;
                    after = m_lstShortenings[i].ShorteningValuePrevious > 0 ? m_lstShortenings[i].ShorteningValuePrevious : tangent;
                }
                Point3d start = GeometryFunctions.GetPointInDirection(m_lstPoints[i], dirIn, -before);
                Point3d end = GeometryFunctions.GetPointInDirection(m_lstPoints[i], dirOut, after);
                Vector3d bisector = new Vector3d(dirOut).Subtract(dirIn);
                double midDistance = turn > 1e-9 ? BendRadius / Math.Cos(turn / 2.0) - BendRadius : 0.0;
                Point3d mid = bisector.IsZeroLength() ? GeometryFunctions.GetMidPointBetween(start, end) : GeometryFunctions.GetPointInDirection(m_lstPoints[i], bisector, midDistance);
                Vector3d normal = dirIn.CrossProduct(dirOut);
                m_lstBendStart.Add(start);
                m_lstBendEnd.Add(end);
                m_lstBendMid.Add(mid);
                m_lstBendNormal.Add(normal.IsZeroLength() ? Vector3d.kZAxis : normal.Normalize());
            }
        }

        /// <summary>The rail as one poly beam, its corners filleted with the bend radius, written to the model.</summary>
        public bool Create()
        {
            PolyBeam rail = BuildPolyBeam();
            if (rail == null)
            {
                return false;
            }
            rail.WriteToDb();
            return true;
        }

        public bool Create(ref List<CreatedObjectInformation> CreatedEntityCollection, ref PolyBeam RailBeam, string Role, ref int RoleIndex)
        {
            RailBeam = BuildPolyBeam();
            return RailBeam != null && FinaliseObjects.FinalizeObjectAsCreatedObjectInformation(ref RailBeam, ref CreatedEntityCollection, Role, ref RoleIndex);
        }

        /// <summary>
        /// The rail as straights between the bends and a bent beam at each corner (role
        /// HR_Fitting, named by its kind: horizontal bend, sloped angle bend or vertical rail bend),
        /// each straight welded to the bends beside it when a weld size is given.
        /// </summary>
        public bool Create(ref List<CreatedObjectInformation> CreatedEntityCollection, ref List<FilerObject> RailParts, string AngleBendLabel, string RailBendLabel, string HorizBendLabel, int WeldType, double WeldSize, ref int WeldNo, string Role, ref int RoleIndex, ref int FittingNo)
        {
            if (m_lstPoints.Count < 2)
            {
                return false;
            }
            Point3d legStart = m_lstPoints[0];
            BentBeam previousBend = null;
            for (int i = 0; i < m_lstPoints.Count - 1; i++)
            {
                Point3d legEnd = i < m_lstBendStart.Count ? m_lstBendStart[i] : m_lstPoints[m_lstPoints.Count - 1];
                Vector3d legDir = legEnd.Subtract(legStart);
                StraightBeam straight = new StraightBeam(m_sProfileName, legStart, legEnd, UpVector(legDir));
                straight.Material = Material;
                FinaliseObjects.FinalizeObjectAsCreatedObjectInformation(ref straight, ref CreatedEntityCollection, Role, ref RoleIndex);
                RailParts.Add(straight);
                if (previousBend != null && WeldSize > 0)
                {
                    Common.CreateWeldAt(ref CreatedEntityCollection, WeldType, WeldSize, previousBend, straight, legStart, legDir, UpVector(legDir), ref WeldNo);
                }
                if (i < m_lstBendStart.Count)
                {
                    Vector3d dirIn = m_lstPoints[i + 1].Subtract(m_lstPoints[i]);
                    Vector3d dirOut = m_lstPoints[i + 2].Subtract(m_lstPoints[i + 1]);
                    BentBeam bend = new BentBeam(m_sProfileName, m_lstBendNormal[i], m_lstBendStart[i], m_lstBendEnd[i], m_lstBendMid[i]);
                    bend.Material = Material;
                    bend.ItemName = BendLabel(dirIn, dirOut, AngleBendLabel, RailBendLabel, HorizBendLabel);
                    FinaliseObjects.FinalizeObjectAsCreatedObjectInformation(ref bend, ref CreatedEntityCollection, Common.c_RailFittings_Role, ref FittingNo);
                    RailParts.Add(bend);
                    if (WeldSize > 0)
                    {
                        Common.CreateWeldAt(ref CreatedEntityCollection, WeldType, WeldSize, straight, bend, m_lstBendStart[i], dirIn, UpVector(dirIn), ref WeldNo);
                    }
                    previousBend = bend;
                    legStart = m_lstBendEnd[i];
                }
            }
            return true;
        }

        private PolyBeam BuildPolyBeam()
        {
            if (m_lstPoints.Count < 2)
            {
                return null;
            }
            var vertices = new VertexInfo[m_lstPoints.Count];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new VertexInfo(i == 0 || i == vertices.Length - 1 ? 0.0 : BendRadius, null, null);
            }
            var polyline = new Polyline3d(m_lstPoints.ToArray(), vertices, false, true);
            PolyBeam rail = new PolyBeam(m_sProfileName, polyline, Vector3d.kZAxis);
            rail.Material = Material;
            return rail;
        }

        /// <summary>Up for a leg: world Z, or a vector across it when the leg itself is vertical.</summary>
        private static Vector3d UpVector(Vector3d Leg)
        {
            return Leg.IsParallelTo(Vector3d.kZAxis) ? Leg.GetPerpVector() : Vector3d.kZAxis;
        }

        private static string BendLabel(Vector3d DirIn, Vector3d DirOut, string AngleBendLabel, string RailBendLabel, string HorizBendLabel)
        {
            bool inLevel = Math.Abs(DirIn.z) < 1e-6 * DirIn.GetLength();
            bool outLevel = Math.Abs(DirOut.z) < 1e-6 * DirOut.GetLength();
            if (inLevel && outLevel)
            {
                return HorizBendLabel;
            }
            return inLevel != outLevel ? AngleBendLabel : RailBendLabel;
        }
    }
}
