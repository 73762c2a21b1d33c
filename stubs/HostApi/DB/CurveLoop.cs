// Stand-in for the CAD host's data-model API: CurveLoop, a chain of curves.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class CurveLoop : APIObject, IEnumerable<Curve>
    {
        public IEnumerator<Curve> GetEnumerator() => m_curves.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        private readonly List<Curve> m_curves;

        private CurveLoop(IEnumerable<Curve> curves) => m_curves = curves.Select(c => c.Clone()).ToList();

        public static CurveLoop Create(IList<Curve> curves) => new CurveLoop(curves);

        /// <summary>Reverses the loop: the curves in reverse order, each run the other way.</summary>
        public void Flip()
        {
            m_curves.Reverse();
            for (int i = 0; i < m_curves.Count; i++) m_curves[i] = m_curves[i].CreateReversed();
        }

        public bool HasPlane() => FindPlane() != null;

        public Plane GetPlane() =>
            FindPlane() ?? throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "The curve loop is not planar.");

        /// <summary>The plane through the curves' end and middle points, when they span one.</summary>
        private Plane FindPlane()
        {
            var points = m_curves.SelectMany(c => new[] { c.GetEndPoint(0), c.ComputeDerivatives(0.5, true).Origin, c.GetEndPoint(1) }).ToList();
            if (points.Count < 3) return null;
            XYZ origin = points[0];
            XYZ normal = points.Skip(1).Select(p => p.Subtract(origin))
                .SelectMany(a => points.Select(p => a.CrossProduct(p.Subtract(origin))))
                .FirstOrDefault(n => n.GetLength() > 1.0e-6);
            if (normal == null) return null;
            normal = normal.Normalize();
            return points.All(p => System.Math.Abs(p.Subtract(origin).DotProduct(normal)) < 1.0e-6) ? Plane.CreateByNormalAndOrigin(normal, origin) : null;
        }
    }
}
