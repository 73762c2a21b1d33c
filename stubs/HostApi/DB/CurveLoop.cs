// Stand-in for the CAD host's data-model API: CurveLoop, a chain of curves.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class CurveLoop : APIObject, IEnumerable<Curve>
    {
        public IEnumerator<Curve> GetEnumerator() => m_curves.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        private List<Curve> m_curves;

        private CurveLoop(IEnumerable<Curve> curves) => m_curves = curves.Select(c => c.Clone()).ToList();

        public static CurveLoop Create(IList<Curve> curves) => new CurveLoop(curves);

        public CurveLoop() => m_curves = new List<Curve>();

        public static CurveLoop CreateViaCopy(CurveLoop original) => new CurveLoop(original.m_curves);

        /// <summary>Adds a curve that starts where the loop ends.</summary>
        public void Append(Curve curve)
        {
            if (m_curves.Count > 0 && !m_curves[m_curves.Count - 1].GetEndPoint(1).IsAlmostEqualTo(curve.GetEndPoint(0), 1.0e-6))
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The curve does not start where the loop ends.", "curve");
            m_curves.Add(curve.Clone());
        }

        public CurveLoopIterator GetCurveLoopIterator() => new CurveLoopIterator(m_curves);

        public int NumberOfCurves() => m_curves.Count;

        /// <summary>Moves the loop's curves by the transform, in place.</summary>
        public void Transform(Transform transform) => m_curves = m_curves.Select(c => c.CreateTransformed(transform)).ToList();

        public bool IsOpen() => m_curves.Count == 0 || !m_curves[0].GetEndPoint(0).IsAlmostEqualTo(m_curves[m_curves.Count - 1].GetEndPoint(1), 1.0e-6);

        public static CurveLoop CreateViaOffset(CurveLoop original, double offsetDist, XYZ normal) =>
            CreateViaOffset(original, Enumerable.Repeat(offsetDist, original.m_curves.Count).ToList(), normal);

        /// <summary>
        /// Each line moved sideways by its offset (towards normal x direction), the moved lines joined where they meet;
        /// an open loop keeps its ends square to its first and last lines.
        /// </summary>
        public static CurveLoop CreateViaOffset(CurveLoop original, IList<double> offsetDists, XYZ normal)
        {
            List<Curve> curves = original.m_curves;
            if (curves.Any(c => c is not Line))
                throw Structure.ReinforcementUtils.NotModeled("Offsetting loops of curves other than lines");
            var moved = curves.Select((c, i) =>
            {
                var line = (Line)c;
                XYZ side = normal.CrossProduct(line.Direction).Normalize().Multiply(offsetDists[i]);
                return (Start: line.GetEndPoint(0).Add(side), End: line.GetEndPoint(1).Add(side), line.Direction);
            }).ToList();
            bool closed = !original.IsOpen();
            var points = new List<XYZ>();
            for (int i = 0; i < moved.Count; i++)
            {
                if (i == 0 && !closed) { points.Add(moved[0].Start); continue; }
                var previous = moved[(i - 1 + moved.Count) % moved.Count];
                points.Add(Meet(previous.End, previous.Direction, moved[i].Start, moved[i].Direction));
            }
            points.Add(closed ? points[0] : moved[moved.Count - 1].End);
            var loop = new CurveLoop();
            for (int i = 0; i + 1 < points.Count; i++) loop.m_curves.Add(Line.CreateBound(points[i], points[i + 1]));
            return loop;
        }

        /// <summary>Where two lines in one plane meet; the first point when they are parallel.</summary>
        private static XYZ Meet(XYZ p, XYZ d, XYZ q, XYZ e)
        {
            XYZ cross = d.CrossProduct(e);
            if (cross.IsZeroLength()) return p;
            double t = q.Subtract(p).CrossProduct(e).DotProduct(cross) / cross.DotProduct(cross);
            return p.Add(d.Multiply(t));
        }

        /// <summary>Reverses the loop: the curves in reverse order, each run the other way.</summary>
        public void Flip()
        {
            m_curves.Reverse();
            for (int i = 0; i < m_curves.Count; i++) m_curves[i] = m_curves[i].CreateReversed();
        }

        public bool HasPlane() => FindPlane() != null;

        /// <summary>Four lines in the plane, each at a right angle to the next.</summary>
        public bool IsRectangular(Plane plane)
        {
            if (m_curves.Count != 4 || m_curves.Any(c => !(c is Line)) || plane == null) return false;
            var directions = m_curves.Select(c => (c.GetEndPoint(1) - c.GetEndPoint(0)).Normalize()).ToList();
            return directions.All(d => System.Math.Abs(d.DotProduct(plane.Normal)) < 1.0e-6)
                && Enumerable.Range(0, 4).All(i => System.Math.Abs(directions[i].DotProduct(directions[(i + 1) % 4])) < 1.0e-6);
        }

        /// <summary>True when the loop turns counterclockwise seen from the side the normal points to (its signed area is positive).</summary>
        public bool IsCounterclockwise(XYZ normal)
        {
            var area = XYZ.Zero;
            foreach (var curve in m_curves)
                area = area + curve.GetEndPoint(0).CrossProduct(curve.GetEndPoint(1));
            return area.DotProduct(normal) > 0;
        }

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
