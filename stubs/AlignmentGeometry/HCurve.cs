// Stand-in for the alignment geometry engine: HCurve, one horizontal element (a line or a circular arc; a spiral runs as its chord).
using System;

namespace Aec.AlignmentCLR
{
    public class HCurve
    {
        internal HCurve(HCurveType type, double[] start, double[] end, double[] center, bool clockwise)
        {
            Type = type;
            Start = start;
            End = end;
            Center = center;
            Clockwise = clockwise;
            if (type == HCurveType.HCurveType_Arc)
            {
                Radius = Math.Sqrt(Sq(start[0] - center[0]) + Sq(start[1] - center[1]));
                double sweep = Angle(end) - Angle(start);
                if (clockwise) sweep = -sweep;
                if (sweep <= 0) sweep += 2 * Math.PI;
                Sweep = sweep;
                Length = Radius * sweep;
            }
            else
            {
                Length = Math.Sqrt(Sq(end[0] - start[0]) + Sq(end[1] - start[1]));
            }
        }

        public HCurveType Type { get; }
        public double Length { get; }
        internal double[] Start { get; }
        internal double[] End { get; }
        internal double[] Center { get; }
        internal bool Clockwise { get; }
        internal double Radius { get; }
        internal double Sweep { get; }

        private static double Sq(double v) => v * v;

        private double Angle(double[] p) => Math.Atan2(p[1] - Center[1], p[0] - Center[0]);

        /// <summary>The point and unit tangent at the distance from the element's start.</summary>
        internal (double x, double y, double tx, double ty) Evaluate(double distance)
        {
            if (Type != HCurveType.HCurveType_Arc)
            {
                double tx = (End[0] - Start[0]) / Length, ty = (End[1] - Start[1]) / Length;
                return (Start[0] + tx * distance, Start[1] + ty * distance, tx, ty);
            }
            double sign = Clockwise ? -1 : 1;
            double angle = Angle(Start) + sign * distance / Radius;
            double x = Center[0] + Radius * Math.Cos(angle), y = Center[1] + Radius * Math.Sin(angle);
            return (x, y, -sign * Math.Sin(angle), sign * Math.Cos(angle));
        }

        /// <summary>The distance from the element's start of the point nearest to (x, y), kept within the element.</summary>
        internal double Nearest(double x, double y)
        {
            if (Type != HCurveType.HCurveType_Arc)
            {
                double along = ((x - Start[0]) * (End[0] - Start[0]) + (y - Start[1]) * (End[1] - Start[1])) / Length;
                return Math.Max(0, Math.Min(Length, along));
            }
            double turn = (Math.Atan2(y - Center[1], x - Center[0]) - Angle(Start)) * (Clockwise ? -1 : 1);
            while (turn < 0) turn += 2 * Math.PI;
            while (turn >= 2 * Math.PI) turn -= 2 * Math.PI;
            if (turn > Sweep)
                turn = turn - Sweep < 2 * Math.PI - turn ? Sweep : 0;
            return turn * Radius;
        }
    }
}
