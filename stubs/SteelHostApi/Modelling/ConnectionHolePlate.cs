// Stand-in for the steel host's modelling API: holes in a plate, placed by a matrix, arranged by an arranger.
using Autodesk.AdvanceSteel.Arrangement;
using Autodesk.AdvanceSteel.Contours;
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class ConnectionHolePlate : Feature
    {
        public ConnectionHolePlate(Plate plate, Matrix3d placement)
        {
            CS = placement;
        }

        public Arranger Arranger { get; set; }
        public Hole Hole { get; set; }
        public Hole.eHoleType HoleType { get; private set; }

        public void SetHoleType(Hole.eHoleType type) => HoleType = type;

        public override string ToString() => "Holes " + (Arranger?.Count ?? 1) + " x d" + (Hole?.Diameter ?? 0);
    }
}
