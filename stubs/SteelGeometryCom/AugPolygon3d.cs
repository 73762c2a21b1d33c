// Stand-in for the steel host's geometry COM library: a planar polygon of vertices.
using System.Collections.Generic;

namespace DSCGEOMCOMLib
{
    public class AugPolygon3d : IAugPolygon3d, AstSTEELAUTOMATIONLib.IAugPolygon3d
    {
        public List<Point3d> Vertices { get; } = new List<Point3d>();

        public void TransformBy(Matrix3d mTransform)
        {
            foreach (var p in Vertices) p.TransformBy(mTransform);
        }

        public void AppendVertex(Point3d ptToAppend)
        {
            var p = new Point3dClass();
            p.setFrom(ptToAppend);
            Vertices.Add(p);
        }

        public void AppendNewVertex(Point3d ptToAppend, vertexInfo info, bool bClose) => AppendVertex(ptToAppend);

        public void AppendVertices(Point3dArray points)
        {
            foreach (Point3d p in points) AppendVertex(p);
        }

        public void Reinitialize(bool bClose)
        {
        }

        public int Count => Vertices.Count;

        /// <summary>Area moments of the polygon (in its XY plane) about axes through its centroid.</summary>
        public void GetMomentsOfInertia(out double dIx, out double dIy, out double dIxy, out Point3d ptCentroid)
        {
            double a = 0, cx = 0, cy = 0, ixx = 0, iyy = 0, ixy = 0;
            for (int i = 0; i < Vertices.Count; i++)
            {
                Point3d p = Vertices[i], q = Vertices[(i + 1) % Vertices.Count];
                double c = p.x * q.y - q.x * p.y;
                a += c / 2;
                cx += (p.x + q.x) * c / 6;
                cy += (p.y + q.y) * c / 6;
                ixx += (p.y * p.y + p.y * q.y + q.y * q.y) * c / 12;
                iyy += (p.x * p.x + p.x * q.x + q.x * q.x) * c / 12;
                ixy += (p.x * q.y + 2 * p.x * p.y + 2 * q.x * q.y + q.x * p.y) * c / 24;
            }
            cx /= a;
            cy /= a;
            dIx = System.Math.Abs(ixx - a * cy * cy);
            dIy = System.Math.Abs(iyy - a * cx * cx);
            dIxy = (ixy - a * cx * cy) * System.Math.Sign(a);
            ptCentroid = new Point3dClass();
            ptCentroid.Create(cx, cy, 0);
        }
    }
}
