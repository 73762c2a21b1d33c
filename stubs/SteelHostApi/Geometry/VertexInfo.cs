// Stand-in for the steel host's managed API: the fillet or arc data of a polyline vertex.
namespace Autodesk.AdvanceSteel.Geometry
{
    public class VertexInfo
    {
        public VertexInfo()
        {
        }

        public VertexInfo(double radius, Point3d center, Vector3d normal)
        {
            Radius = radius;
            Center = center;
            Normal = normal;
        }

        /// <summary>An arc vertex: centre, normal, radius (the tolerance is not kept).</summary>
        public VertexInfo Set(Point3d center, Vector3d normal, double radius, double tolerance) => Set(radius, center, normal);

        public VertexInfo Set(double radius, Point3d center, Vector3d normal)
        {
            Radius = radius;
            Center = center;
            Normal = normal;
            return this;
        }

        public enum VertexInfoType
        {
            kNone,
            kArc
        }

        /// <summary>An arc vertex when it has a radius and centre.</summary>
        public VertexInfoType Type => Radius > 0 && Center != null ? VertexInfoType.kArc : VertexInfoType.kNone;

        public double Radius { get; set; }
        public Point3d Center { get; set; }
        public Vector3d Normal { get; set; }

        /// <summary>A vertex without arc data.</summary>
        public static VertexInfo kNone => new VertexInfo();
    }
}
