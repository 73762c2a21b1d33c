// Stand-in for the steel host's modelling API: a hole in a beam at a coordinate system, near one end.
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class ConnectionHoleBeam : ConnectionHoleFeature
    {
        public ConnectionHoleBeam(Beam beam, Matrix3d cs, Beam.eEnd end) : base(null)
        {
            CS = cs;
            End = end;
        }

        public Beam.eEnd End { get; }
    }
}
