// Stand-in for the steel host's modelling API: a shortening (a cut) at a beam end.
namespace Autodesk.AdvanceSteel.Modelling
{
    public class BeamShortening : Feature
    {
        public BeamShortening()
        {
        }

        /// <summary>A square cut taking <paramref name="length"/> off the beam at that end.</summary>
        public BeamShortening(Beam.eEnd end, double length)
        {
            End = end;
            ReferenceLength = length;
        }

        public override eObjectType Type() => eObjectType.kBeamShortening;

        public override bool IsKindOf(eObjectType type) => type == eObjectType.kFeature || base.IsKindOf(type);

        /// <summary>The cut's coordinate system: origin on the cutting plane, z along its normal (away from the kept part);
        /// a cut made by length lies that far in from its beam end. The index is not used.</summary>
        public Geometry.Matrix3d GetEcs(int index)
        {
            Geometry.Point3d origin = Point;
            Geometry.Vector3d normal = Normal;
            if (origin == null && Owner is Beam beam)
            {
                Geometry.Point3d start = beam.GetPointAtStart(), end = beam.GetPointAtEnd();
                Geometry.Vector3d dir = (end - start).Normalize();
                origin = End == Beam.eEnd.kStart ? start + dir * ReferenceLength : end - dir * ReferenceLength;
                normal = End == Beam.eEnd.kStart ? -dir : dir;
            }
            origin = origin ?? new Geometry.Point3d();
            Geometry.Vector3d z = new Geometry.Vector3d(normal ?? Geometry.Vector3d.kZAxis).Normalize();
            Geometry.Vector3d x = z.GetPerpVector().Normalize();
            return new Geometry.Matrix3d().SetCoordSystem(origin, x, z.CrossProduct(x), z);
        }

        public Beam.eEnd End { get; set; }
        public Geometry.Point3d Point { get; private set; }
        public Geometry.Vector3d Normal { get; private set; }

        /// <summary>The cutting plane (a point and its normal) at that end.</summary>
        public void Set(Geometry.Point3d point, Geometry.Vector3d normal, Beam.eEnd end)
        {
            Point = new Geometry.Point3d(point);
            Normal = new Geometry.Vector3d(normal);
            End = end;
        }
        public double ReferenceLength { get; set; }
    }
}
