// Stand-in for the steel host's modelling API: Connector.
using Autodesk.AdvanceSteel.ConstructionTypes;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class Connector : AtomicElement
    {
    }
}
