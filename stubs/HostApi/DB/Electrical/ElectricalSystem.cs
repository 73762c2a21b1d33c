// Stand-in for the CAD host's data-model API: ElectricalSystem, a circuit.
namespace Autodesk.Revit.DB.Electrical
{
    public class ElectricalSystem : MEPSystem
    {
    }
}
