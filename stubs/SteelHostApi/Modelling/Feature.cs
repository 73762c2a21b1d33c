// Stand-in for the steel host's modelling API: a processing feature of a part (hole, shortening, notch, contour).
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class Feature : FeatureObject
    {
        public AtomicElement Owner { get; internal set; }

        public override eObjectType Type() => eObjectType.kFeature;
    }
}
