// Stand-in for the CAD host's data-model API: ScheduleSortOrder.
namespace Autodesk.Revit.DB
{
    public enum ScheduleSortOrder
    {
        Ascending,
        Descending
    }
}
