// Stand-in for the steel host's modelling API: the hole a bolt group makes in one connected part.
using Autodesk.AdvanceSteel.Contours;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class HoleDefinition
    {
        public int ChangedByUser { get; set; }
        public int ConnElemIndex { get; set; }
        public Hole.eHoleType HoleType { get; set; }
        public double HoleDiameter { get; set; }
        public Hole.eSlottedHoleOrientation Direction { get; set; }
        public double HoleTolerance { get; set; }
    }
}
