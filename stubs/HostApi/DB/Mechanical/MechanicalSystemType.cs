// Stand-in for the CAD host's data-model API: MechanicalSystemType.
namespace Autodesk.Revit.DB.Mechanical
{
    public class MechanicalSystemType : MEPSystemType
    {
    }
}
