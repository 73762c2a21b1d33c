// Stand-in for the steel host's modelling API: a beam (section, system line from start to end, orientation, body).
using Autodesk.AdvanceSteel.ConstructionTypes;
using System;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modeler;
using Autodesk.AdvanceSteel.Profiles;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class Beam : AtomicElement
    {
        public enum eEnd
        {
            kStart,
            kEnd,
            kBegin = kStart,
            kBoth,
            kAEnd = kStart,
            kEnd1 = kStart,
            kFinish = kEnd,
            kZEnd = kEnd
        }

        public enum eSide
        {
            kUpper,
            kLower
        }

        /// <summary>Which tag of the beam a side is set for.</summary>
        public enum eTag
        {
            kThRef,
            kRef
        }

        private readonly System.Collections.Generic.Dictionary<eTag, eSide> m_upDownTags = new System.Collections.Generic.Dictionary<eTag, eSide>();

        /// <summary>Tags the side of the beam (above or below its system line, along its z axis) the point lies on.</summary>
        public void SetUpDownTag(Point3d point, eTag tag)
        {
            GetCoordSystem().GetCoordSystem(out Point3d o, out Vector3d x, out Vector3d y, out Vector3d z);
            m_upDownTags[tag] = (point - o).DotProduct(z) >= 0 ? eSide.kUpper : eSide.kLower;
        }

        public eSide GetTaggedUpDown(eTag tag) => m_upDownTags.TryGetValue(tag, out eSide side) ? side : eSide.kUpper;

        /// <summary>The coordinate system at the end of the system line, its x axis pointing back along the beam.</summary>
        public Matrix3d SysCSEnd
        {
            get
            {
                GetCoordSystem().GetCoordSystem(out Point3d o, out Vector3d x, out Vector3d y, out Vector3d z);
                return new Matrix3d().SetCoordSystem(new Point3d(m_end), -x, -y, z);
            }
        }

        /// <summary>The physical part's coordinate system at its start (the system line's: no offsets are modelled).</summary>
        public Matrix3d PhysCSStart => GetCoordSystem();

        /// <summary>Where the system line runs in the section.</summary>
        public enum eRefAxis
        {
            kCenterCenter = 0,
            kUpperLeft,
            kUpperCenter,
            kUpperRight,
            kMidLeft,
            kMidRight,
            kLowerLeft,
            kLowerCenter,
            kLowerRight,
            kGravityAxis,
            kSystemAxis = kCenterCenter
        }

        protected Point3d m_start;
        protected Point3d m_end;
        protected Vector3d m_up;
        private ProfileType m_profile;

        protected Beam(string sectionName, Point3d start, Point3d end, Vector3d up)
        {
            string[] parts = (sectionName ?? "").Split('#');
            m_profile = new ProfileType(parts[0], parts[parts.Length - 1]);
            ProfName = sectionName;
            m_start = new Point3d(start);
            m_end = new Point3d(end);
            m_up = new Vector3d(up ?? Vector3d.kZAxis);
        }

        public string ProfName { get; }

        public string Note { get; set; } = "";

        public FilerObject.NoteUsedForNumbering NoteUsedForNumbering { get; set; }

        public AtomicElement.EStructuralMember StructuralMember { get; set; }

        /// <summary>The section's reference axis (0 = centre).</summary>
        public eRefAxis RefAxis { get; set; }

        public double Angle { get; set; }

        public override bool IsKindOf(eObjectType type) => type == eObjectType.kBeam || base.IsKindOf(type);

        public ProfileType GetProfType() => m_profile;

        public void ChangeProfile(string sectionClass, string sectionName) => m_profile = new ProfileType(sectionClass, sectionName);

        public Point3d GetPointAtStart() => new Point3d(m_start);

        public Point3d GetPointAtEnd() => new Point3d(m_end);

        public virtual Point3d CenterPoint => new Point3d((m_start.x + m_end.x) / 2, (m_start.y + m_end.y) / 2, (m_start.z + m_end.z) / 2);

        public double GetLength() => m_start.DistanceTo(m_end);

        /// <summary>Weight from the section's outline area (steel, 7.85e-6 kg/mm³); the kind argument is ignored.</summary>
        public double GetStandardWeight(int kind)
        {
            Profiles.ProfileDSTVValues v = m_profile.GetDSTVValues();
            double area = v.Thickness > 0 ? 2 * (v.H + v.B) * v.Thickness : v.H * v.B;
            return area * GetLength() * 7.85e-6;
        }

        public override Matrix3d CS
        {
            get => GetCoordSystem();
            set => base.CS = value;
        }

        /// <summary>The beam's coordinate system: x along the axis, z towards its up vector.</summary>
        public Matrix3d GetCoordSystem()
        {
            Vector3d x = m_end.Subtract(m_start).Normalize();
            Vector3d y = new Vector3d(m_up).CrossProduct(x);
            if (y.IsZeroLength()) y = x.GetPerpVector();
            y.Normalize();
            Vector3d z = x.CrossProduct(y).Normalize();
            return new Matrix3d().SetCoordSystem(m_start, x, y, z);
        }

        public Body GetModeler(BodyContext.eBodyContext context)
        {
            GetCoordSystem().GetCoordSystem(out Point3d o, out Vector3d x, out Vector3d y, out Vector3d z);
            ProfileDSTVValues v = m_profile.GetDSTVValues();
            return new Body(o, x, y, z, new[] { 0, -v.B / 2, -v.H / 2 }, new[] { GetLength(), v.B / 2, v.H / 2 });
        }

        public override Extents GeomExtents
        {
            get
            {
                ProfileDSTVValues v = m_profile.GetDSTVValues();
                double r = Math.Max(v.B, v.H) / 2;
                return new Extents(new Point3d(Math.Min(m_start.x, m_end.x) - r, Math.Min(m_start.y, m_end.y) - r, Math.Min(m_start.z, m_end.z) - r),
                    new Point3d(Math.Max(m_start.x, m_end.x) + r, Math.Max(m_start.y, m_end.y) + r, Math.Max(m_start.z, m_end.z) + r));
            }
        }

        public override string ToString() => base.ToString() + " " + m_profile.SectionName + " " + m_start + " -> " + m_end;

        public string ProfSectionName => m_profile.SectionName;

        public string ProfSectionType => m_profile.SectionClass;

        /// <summary>Length of the system line.</summary>
        public double SysLength => GetLength();

        /// <summary>The section's coordinate system at the start: x across, y up, z back along the system line (the body runs along -z).</summary>
        public Matrix3d GetMatProfToWCS()
        {
            GetCoordSystem().GetCoordSystem(out Point3d o, out Vector3d x, out Vector3d y, out Vector3d z);
            return new Matrix3d().SetCoordSystem(o, -y, z, -x);
        }

        /// <summary>How far the body runs past the system line at start and end (shortenings are not modelled: 0).</summary>
        public void GetBodyLengthDeltas(ref double startDelta, ref double endDelta)
        {
            startDelta = 0;
            endDelta = 0;
        }

        protected override Body GetBody(BodyContext.eBodyContext context) => GetModeler(context);

        /// <summary>Offsets of the section from the system line.</summary>
        public Vector2d Offsets { get; set; } = new Vector2d(0, 0);

        public string SinglePartPrefix { get; set; } = "";

        public bool CrossSectionMirrored { get; private set; }

        public void SetCrossSectionMirrored(bool mirrored) => CrossSectionMirrored = mirrored;

        /// <summary>Turns the section about the system line to the angle (degrees).</summary>
        public void SetXRotation(double degrees) => Angle = degrees;

        /// <summary>The coordinate system at the start of the system line.</summary>
        public Matrix3d SysCSStart => GetCoordSystem();

        /// <summary>The joint that created the beam; null for a beam drawn by hand.</summary>
        public UserAutoConstructionObject Joint { get; set; }

        public override void TransformBy(Matrix3d m)
        {
            m_start.TransformBy(m);
            m_end.TransformBy(m);
            m_up.TransformBy(m);
        }

        private readonly double[] m_provisionedExtension = new double[2];
        private readonly double[] m_userSetExtension = new double[2];

        public bool IsCrossSectionMirrored => CrossSectionMirrored;

        /// <summary>The extension kept at the start (true) or end for a later connection.</summary>
        public double GetProvisionedExtension(bool atStart) => m_provisionedExtension[atStart ? 0 : 1];

        public void SetProvisionedExtension(bool atStart, double value) => m_provisionedExtension[atStart ? 0 : 1] = value;

        /// <summary>The extension the user set at the start (true) or end.</summary>
        public double GetUserSetExtension(bool atStart) => m_userSetExtension[atStart ? 0 : 1];

        /// <summary>Copies the other beam's features onto this one; how many were copied.</summary>
        public int CopyFeaturesFrom(Beam other, bool reserved)
        {
            foreach (var feature in other.Features) AddFeature(feature);
            return other.Features.Count;
        }

        /// <summary>The point of the system line (start to end) nearest the point.</summary>
        public Point3d GetClosestPointToSystemline(Point3d p)
        {
            Vector3d ab = m_end - m_start;
            double t = System.Math.Max(0, System.Math.Min(1, (p - m_start).DotProduct(ab) / System.Math.Max(ab.DotProduct(ab), 1e-12)));
            return m_start + ab * t;
        }

        /// <summary>Moves the beam's connections (the joints it drives) to the beams.</summary>
        public void TransferConnections(System.Collections.Generic.IEnumerable<Beam> beams)
        {
            foreach (PassiveConstructionObject joint in DrivenConObjs)
                foreach (Beam beam in beams)
                    if (!joint.DriverObjects.Contains(beam)) joint.DriverObjects.Add(beam);
        }
    }
}
