// Stand-in for the steel host's modelling API: GridElement.
using Autodesk.AdvanceSteel.ConstructionTypes;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class GridElement
    {
    }
}
