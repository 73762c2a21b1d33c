// Stand-in for the steel host's modelling API: Wall.
using Autodesk.AdvanceSteel.ConstructionTypes;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class Wall : PlateBase
    {
        public override bool IsKindOf(eObjectType type) => type == eObjectType.kPlSlabWall || base.IsKindOf(type);
    }
}
