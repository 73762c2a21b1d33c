// Stand-in for the CAD host's data-model API: BackgroundStyle, what a rendering shows behind the model.
namespace Autodesk.Revit.DB
{
    public enum BackgroundStyle
    {
        SkyClear,
        SkyPartlyCloudy,
        SkyCloudy,
        SkyOvercast,
        SkyCustom,
        None,
        Color,
        Image
    }
}
