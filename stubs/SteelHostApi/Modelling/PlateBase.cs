// Stand-in for the steel host's modelling API: PlateBase.
using Autodesk.AdvanceSteel.ConstructionTypes;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class PlateBase : AtomicElement
    {
    }
}
