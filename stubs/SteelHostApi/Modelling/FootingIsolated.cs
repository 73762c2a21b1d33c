// Stand-in for the steel host's modelling API: FootingIsolated.
using Autodesk.AdvanceSteel.ConstructionTypes;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class FootingIsolated : PlateBase
    {
        public override bool IsKindOf(eObjectType type) => type == eObjectType.kIsolatedFooting || base.IsKindOf(type);
    }
}
