// Stand-in for the steel host's modelling API: a hole a connection makes in a part.
using Autodesk.AdvanceSteel.Contours;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class ConnectionHoleFeature : Feature
    {
        public ConnectionHoleFeature(Hole hole)
        {
            Hole = hole;
        }

        public Hole Hole { get; set; }

        public override eObjectType Type() => eObjectType.kConnectionHoleFeature;

        public override bool IsKindOf(eObjectType type) => type == eObjectType.kFeature || base.IsKindOf(type);

        /// <summary>How the holes are arranged (one hole when none is set).</summary>
        public Arrangement.Arranger Arranger { get; set; }
    }
}
