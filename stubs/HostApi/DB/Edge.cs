// Stand-in for the CAD host's data-model API: Edge, held as its points, with the faces it bounds.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Edge : GeometryObject
    {
        private readonly List<XYZ> m_points;

        public Edge(IEnumerable<XYZ> points) => m_points = points.ToList();

        /// <summary>The faces on either side (the first is the one whose loop the edge was taken from).</summary>
        internal List<Face> Faces { get; } = new List<Face>();

        public IList<XYZ> Tessellate() => m_points.ToList();

        /// <summary>A straight edge between its two points, else a spline through them.</summary>
        public Curve AsCurve() => m_points.Count == 2 ? Line.CreateBound(m_points[0], m_points[1]) : HermiteSpline.Create(m_points, false);

        /// <summary>The edge as the face's loop runs it.</summary>
        public Curve AsCurveFollowingFace(Face face) => Faces.Count > 1 && Faces[1] == face ? AsCurve().CreateReversed() : AsCurve();

        public Face GetFace(int index) => index < Faces.Count ? Faces[index] : null;
    }
}
