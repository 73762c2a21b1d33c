// Stand-in for the CAD host's data-model API: SunAndShadowType, the kind of sun setting.
namespace Autodesk.Revit.DB
{
    public enum SunAndShadowType
    {
        StillImage,
        OneDayStudy,
        MultiDayStudy,
        Lighting
    }
}
