// Stand-in for the steel host's modelling API: Slab.
using Autodesk.AdvanceSteel.ConstructionTypes;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class Slab : PlateBase
    {
        public override bool IsKindOf(eObjectType type) => type == eObjectType.kPlSlabWall || base.IsKindOf(type);
    }
}
