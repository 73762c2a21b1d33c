// Stand-in for the CAD host's data-model API: SizingCalculator, velocity, friction (Darcy-Weisbach with Colebrook) and sizing of duct and pipe sections.
using System;

namespace Autodesk.Revit.DB.Analysis
{
    public class SizingCalculator
    {
        public SizingCalculator(Document document) { }

        /// <summary>Velocity of the flow through the section the options describe.</summary>
        public double Velocity(double flow, SizingOptions options) => flow / Area(options.ProfileType, options.WidthOrDiameter, options.Height);

        /// <summary>Pressure drop per length of the flow through the section the options describe.</summary>
        public double Friction(double flow, SizingOptions options)
        {
            double w = options.WidthOrDiameter, h = options.Height;
            double area = Area(options.ProfileType, w, h), v = flow / area;
            double dh = 4 * area / Perimeter(options.ProfileType, w, h);
            double re = options.Density * v * dh / options.Viscosity;
            double f = re < 2300 ? 64 / re : ColebrookFactor(re, options.Roughness / dh);
            return f / dh * options.Density * v * v / 2;
        }

        /// <summary>Sizes the section for the velocity: a round diameter, or the width at the options' height (square when none).</summary>
        public void CalculateSizeByVelocity(double flow, double velocity, SizingOptions options) =>
            Solve(options, s => Area(options.ProfileType, s, HeightFor(options, s)) - flow / velocity);

        /// <summary>Sizes the section for the pressure drop per length (the smallest size whose drop does not exceed it).</summary>
        public void CalculateSizeByFriction(double flow, double friction, SizingOptions options) =>
            Solve(options, s => { var o = Copy(options, s); return friction - Friction(flow, o); });

        private static double HeightFor(SizingOptions options, double size) =>
            options.ProfileType == ConnectorProfileType.Round ? size : options.Height > 0 ? options.Height : size;

        private static SizingOptions Copy(SizingOptions o, double size) => new SizingOptions
        {
            ProfileType = o.ProfileType, WidthOrDiameter = size, Height = HeightFor(o, size),
            Density = o.Density, Viscosity = o.Viscosity, Roughness = o.Roughness
        };

        // bisection on the size for a residual that grows with it
        private static void Solve(SizingOptions options, Func<double, double> residual)
        {
            double lo = 1e-4, hi = 100;
            for (int i = 0; i < 200; i++)
            {
                double mid = (lo + hi) / 2;
                if (residual(mid) < 0) lo = mid; else hi = mid;
            }
            options.Height = HeightFor(options, hi);
            options.WidthOrDiameter = hi;
            if (options.ProfileType == ConnectorProfileType.Round) options.Height = 0;
        }

        internal static double Area(ConnectorProfileType shape, double w, double h) => shape switch
        {
            ConnectorProfileType.Round => Math.PI * w * w / 4,
            ConnectorProfileType.Oval => Math.PI * Math.Min(w, h) * Math.Min(w, h) / 4 + Math.Min(w, h) * Math.Abs(w - h),
            _ => w * h
        };

        internal static double Perimeter(ConnectorProfileType shape, double w, double h) => shape switch
        {
            ConnectorProfileType.Round => Math.PI * w,
            ConnectorProfileType.Oval => Math.PI * Math.Min(w, h) + 2 * Math.Abs(w - h),
            _ => 2 * (w + h)
        };

        private static double ColebrookFactor(double re, double relativeRoughness)
        {
            double f = 0.02;
            for (int i = 0; i < 50; i++)
            {
                double x = -2 * Math.Log10(relativeRoughness / 3.7 + 2.51 / (re * Math.Sqrt(f)));
                f = 1 / (x * x);
            }
            return f;
        }
    }
}
