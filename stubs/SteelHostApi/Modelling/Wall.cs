// Stand-in for the steel host's modelling API: Wall.
using Autodesk.AdvanceSteel.ConstructionTypes;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class Wall : PlateBase
    {
    }
}
