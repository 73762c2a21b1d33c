// Stand-in for the alignment geometry engine: Alignment3d, a 3D alignment: horizontal lines and arcs, an optional vertical profile and stationing.
// Read from JSON: {"startStation": 0, "horizontal": [{"type": "Line", "start": [x, y], "end": [x, y]},
//   {"type": "Arc", "start": [x, y], "end": [x, y], "center": [x, y], "clockwise": false}],
//   "vertical": [{"start": [distance, elevation], "end": distance, "startGrade": 0.02, "endGrade": -0.01}]}
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Aec.AlignmentCLR
{
    public class Alignment3d : IDisposable
    {
        private const double Tolerance = 1.0e-9;
        private readonly List<HCurve> m_horizontal = new List<HCurve>();
        private double m_startStation;

        private Alignment3d()
        {
        }

        /// <summary>Reads an alignment, every length multiplied by the scale.</summary>
        public static Alignment3d FromJson(string json, double scale)
        {
            JsonNode root = JsonNode.Parse(json ?? throw new ArgumentNullException(nameof(json)));
            double[] P(JsonNode n) => n == null ? null : new[] { (double)n[0] * scale, (double)n[1] * scale };
            var alignment = new Alignment3d { m_startStation = ((double?)root["startStation"] ?? 0) * scale };
            foreach (JsonNode h in root["horizontal"]?.AsArray() ?? new JsonArray())
            {
                HCurveType type = Enum.Parse<HCurveType>("HCurveType_" + (string)h["type"]);
                alignment.m_horizontal.Add(new HCurve(type, P(h["start"]), P(h["end"]), P(h["center"]), (bool?)h["clockwise"] ?? false));
            }
            if (alignment.m_horizontal.Count == 0)
                throw new ArgumentException("The alignment has no horizontal elements.", nameof(json));
            if (root["vertical"] is JsonArray vertical && vertical.Count > 0)
            {
                alignment.Vertical = new VAlignment();
                foreach (JsonNode v in vertical)
                {
                    double[] start = P(v["start"]);
                    alignment.Vertical.m_curves.Add(new VCurve(start[0], start[1], (double)v["end"] * scale, (double)v["startGrade"], (double?)v["endGrade"] ?? (double)v["startGrade"]));
                }
            }
            return alignment;
        }

        public double Length => m_horizontal.Sum(c => c.Length);

        /// <summary>The vertical profile, or null.</summary>
        public VAlignment Vertical { get; private set; }

        public IList<HCurve> HorizontalCurves => m_horizontal;

        public double GetStationAtDistance(double distance) => m_startStation + distance;

        public double GetDistanceAtStation(double station) => station - m_startStation;

        /// <summary>The point (and, when asked, the unit 3D tangent) at the distance along; out of range fails.</summary>
        public StatusCode GetPointAtDistance(double distance, Vec3d point, Vec3d tangent)
        {
            if (distance < -Tolerance || distance > Length + Tolerance)
                return StatusCode.Error_OutOfRange;
            double along = Math.Max(0, Math.Min(Length, distance)), before = 0;
            HCurve curve = m_horizontal.Last();
            foreach (HCurve c in m_horizontal)
            {
                if (along <= before + c.Length + Tolerance) { curve = c; break; }
                before += c.Length;
            }
            if (curve == m_horizontal.Last())
                before = Length - curve.Length;
            var (x, y, tx, ty) = curve.Evaluate(along - before);
            double grade = 0, z = Vertical == null ? 0 : Vertical.ElevationAt(along, out grade);
            point.Set(x, y, z);
            if (tangent != null)
            {
                double n = Math.Sqrt(1 + grade * grade);
                tangent.Set(tx / n, ty / n, grade / n);
            }
            return StatusCode.Success;
        }

        /// <summary>The distance along of the alignment point nearest to (x, y).</summary>
        public double GetDistanceAtPoint(double x, double y)
        {
            double best = double.MaxValue, result = 0, before = 0;
            foreach (HCurve c in m_horizontal)
            {
                double d = c.Nearest(x, y);
                var (px, py, _, _) = c.Evaluate(d);
                double gap = (px - x) * (px - x) + (py - y) * (py - y);
                if (gap < best) { best = gap; result = before + d; }
                before += c.Length;
            }
            return result;
        }

        public static bool succeeded(StatusCode sc) => sc >= StatusCode.Success;

        public static bool warning(StatusCode sc) => sc > StatusCode.Success;

        /// <summary>The horizontal vector a quarter turn to the left of the direction.</summary>
        public static Vec3d GetPerpendicular(Vec3d direction) => new Vec3d { X = -direction.Y, Y = direction.X, Z = 0 };

        public void Dispose()
        {
        }
    }
}
