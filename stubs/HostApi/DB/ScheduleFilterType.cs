// Stand-in for the CAD host's data-model API: ScheduleFilterType.
namespace Autodesk.Revit.DB
{
    public enum ScheduleFilterType
    {
        Equal,
        NotEqual,
        GreaterThan,
        GreaterThanOrEqual,
        LessThan,
        LessThanOrEqual,
        Contains,
        NotContains,
        BeginsWith,
        NotBeginsWith,
        EndsWith,
        NotEndsWith,
        HasValue,
        HasNoValue
    }
}
