// Stand-in for the CAD host's data-model API: HVACLoadType, a space or building type with its loads and schedules.
namespace Autodesk.Revit.DB.Mechanical
{
    public class HVACLoadType : ElementType
    {
    }
}
