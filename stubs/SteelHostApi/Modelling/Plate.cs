// Stand-in for the steel host's modelling API: a rectangular plate in a plane.
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.CADLink.Database;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class Plate : PlateBase
    {
        /// <summary>A plate in the XY plane at the origin, sized later.</summary>
        protected Plate() : this(Plane.kXYPlane, new Point3d(), 0, 0)
        {
        }

        public Plate(Plane plane, Point3d center, double length, double width)
        {
            PlatePlane = plane;
            Center = new Point3d(center);
            Length = length;
            Width = width;
        }

        /// <summary>A plate through the corner points, of the thickness.</summary>
        public Plate(Plane plane, Point3d[] corners, double thickness)
        {
            PlatePlane = plane;
            double x = 0, y = 0, z = 0;
            foreach (Point3d p in corners) { x += p.x; y += p.y; z += p.z; }
            Center = corners.Length > 0 ? new Point3d(x / corners.Length, y / corners.Length, z / corners.Length) : new Point3d(plane.Origin);
            Length = corners.Length > 1 ? corners[0].DistanceTo(corners[1]) : 0;
            Width = corners.Length > 2 ? corners[1].DistanceTo(corners[2]) : 0;
            Thickness = thickness;
        }

        public Plane PlatePlane { get; private set; }
        public Point3d Center { get; private set; }
        public double Length { get; private set; }
        public double Width { get; private set; }

        /// <summary>A plate in the plane at the point, sized later.</summary>
        public Plate(Plane plane, Point3d center) : this(plane, center, 0, 0)
        {
        }

        /// <summary>Sets the length; the flag (keep the centre) is not used.</summary>
        public void SetLength(double length, bool keepCenter) => Length = length;

        public void SetWidth(double width, bool keepCenter) => Width = width;

        public override void TransformBy(Matrix3d m)
        {
            PlatePlane = new Plane(PlatePlane).TransformBy(m);
            Center = new Point3d(Center).TransformBy(m);
        }

        /// <summary>The plate's faces: the plane offset by its thickness above and below per its portioning.</summary>
        public void GetUpperAndLowerPlane(out Plane upper, out Plane lower)
        {
            Vector3d n = new Vector3d(PlatePlane.Normal).Normalize();
            double below = -Portioning * Thickness;
            lower = new Plane(new Point3d(Center).Add(new Vector3d(n).Multiply(below)), n);
            upper = new Plane(new Point3d(Center).Add(new Vector3d(n).Multiply(below + Thickness)), n);
        }
        public override eObjectType Type() => eObjectType.kPlate;

        public override bool IsKindOf(eObjectType type) => type == eObjectType.kPlSlabWall || base.IsKindOf(type);

        public override Matrix3d CS
        {
            get => GetDefinitionPlaneCS();
            set => base.CS = value;
        }

        /// <summary>The rectangle's corners in the given coordinate system.</summary>
        public override Polyline3d GetOuterContour(Matrix3d cs, bool asExpandedBoundary, bool asBoundaryConnected, Modeler.BodyContext.eBodyContext contextId)
        {
            if (m_contour != null) return new Polyline3d(m_contour.Vertices.Select(p => new Point3d(p).TransformBy(cs.GetInverse())).ToArray(), m_contour.VertexInformation, true, false);
            GetDefinitionPlaneCS().GetCoordSystem(out Point3d o, out Vector3d x, out Vector3d y, out Vector3d z);
            Matrix3d toLocal = cs.GetInverse();
            var contour = new Polyline3d();
            foreach (var (u, v) in new[] { (-1, -1), (1, -1), (1, 1), (-1, 1) })
                contour.Append(new Point3d(Center).Add(new Vector3d(x).Multiply(u * Length / 2)).Add(new Vector3d(y).Multiply(v * Width / 2)).TransformBy(toLocal));
            contour.IsClosed = true;
            return contour;
        }

        /// <summary>The outer contour's corner nearest the point and the edge (from corner i to i+1) nearest it.</summary>
        public void GetEdgeAndVertex(Point3d point, out int edgeIndex, out int vertexIndex)
        {
            Point3d[] corners = GetOuterContour(new Matrix3d(), false, false, Modeler.BodyContext.eBodyContext.kNormal).Vertices;
            edgeIndex = vertexIndex = 0;
            double bestVertex = double.MaxValue, bestEdge = double.MaxValue;
            for (int i = 0; i < corners.Length; i++)
            {
                double d = corners[i].DistanceTo(point);
                if (d < bestVertex) { bestVertex = d; vertexIndex = i; }
                Point3d a = corners[i], b = corners[(i + 1) % corners.Length];
                Vector3d ab = b - a;
                double t = System.Math.Max(0, System.Math.Min(1, (point - a).DotProduct(ab) / System.Math.Max(ab.DotProduct(ab), 1e-12)));
                double e = (a + ab * t).DistanceTo(point);
                if (e < bestEdge) { bestEdge = e; edgeIndex = i; }
            }
        }

        protected override Modeler.Body GetBody(Modeler.BodyContext.eBodyContext context)
        {
            GetDefinitionPlaneCS().GetCoordSystem(out Point3d o, out Vector3d x, out Vector3d y, out Vector3d z);
            double below = -Portioning * Thickness;
            return new Modeler.Body(o, x, y, z, new[] { -Length / 2, -Width / 2, below }, new[] { Length / 2, Width / 2, below + Thickness });
        }

        /// <summary>The plate's coordinate system: origin at its centre, z along its normal.</summary>
        public Matrix3d GetDefinitionPlaneCS()
        {
            Vector3d z = new Vector3d(PlatePlane.Normal);
            Vector3d x = z.GetPerpVector().Normalize();
            return new Matrix3d().SetCoordSystem(Center, x, z.CrossProduct(x), z);
        }

        public override string ToString() => base.ToString() + " " + Length + "x" + Width + " at " + Center;

        private Polyline3d m_contour;

        /// <summary>The plane the plate is defined in (its lower face's).</summary>
        public Plane DefinitionPlane => new Plane(new Point3d(Center), new Vector3d(PlatePlane.Normal));

        /// <summary>The plate's contour in its definition plane (world coordinates).</summary>
        public void GetBaseContourPolygon(double tolerance, out Polyline3d contour) => contour = GetOuterContour(new Matrix3d(), false, false, Modeler.BodyContext.eBodyContext.kNormal);

        /// <summary>Gives the plate the contour; the objects on it (its features) stay inside it.</summary>
        public void SetOuterContour(Polyline3d contour, out IEnumerable<ObjectId> outsideIds, out IEnumerable<ObjectId> insideIds)
        {
            m_contour = contour;
            outsideIds = new List<ObjectId>();
            insideIds = Features.Select(f => f.GetObjectId()).ToList();
            markChanged(false);
        }
    }
}
