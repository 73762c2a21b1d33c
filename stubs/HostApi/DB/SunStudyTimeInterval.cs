// Stand-in for the CAD host's data-model API: SunStudyTimeInterval, the step of a sun study.
namespace Autodesk.Revit.DB
{
    public enum SunStudyTimeInterval
    {
        FiveMinutes,
        TenMinutes,
        FifteenMinutes,
        ThirtyMinutes,
        Hour,
        Day,
        Week,
        Month
    }
}
