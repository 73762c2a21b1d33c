// Stand-in for the visual-programming host's geometry library: UV, a pair of surface parameters.
using System;

namespace Autodesk.DesignScript.Geometry
{
    public class UV : IDisposable
    {
        private UV(double u, double v)
        {
            U = u;
            V = v;
        }

        public double U { get; }

        public double V { get; }

        public static UV ByCoordinates(double u = 0, double v = 0) => new UV(u, v);

        public void Dispose()
        {
        }

        public override string ToString() => FormattableString.Invariant($"UV(U = {U:0.000}, V = {V:0.000})");
    }
}
