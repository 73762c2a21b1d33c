// Stand-in for the steel host's modelling API: Grid.
using Autodesk.AdvanceSteel.ConstructionTypes;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class Grid : ActiveConstructionElement
    {
    }
}
