// Stand-in for the CAD host's data-model API: ScheduleFieldType (the members the parts name).
namespace Autodesk.Revit.DB
{
    public enum ScheduleFieldType
    {
        Instance,
        ElementType,
        Count
    }
}
