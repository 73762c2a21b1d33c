// Stand-in for the CAD host's data-model API: ElectricalSystemType, the kinds of electrical system.
namespace Autodesk.Revit.DB.Electrical
{
    public enum ElectricalSystemType
    {
        UndefinedSystemType,
        Data,
        PowerCircuit,
        PowerBalanced,
        PowerUnbalanced,
        Telephone,
        Security,
        FireAlarm,
        NurseCall,
        Controls,
        Communication
    }
}
