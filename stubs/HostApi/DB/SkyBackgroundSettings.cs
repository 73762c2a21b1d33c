// Stand-in for the CAD host's data-model API: SkyBackgroundSettings, a sky behind the model.
namespace Autodesk.Revit.DB
{
    public class SkyBackgroundSettings : BackgroundSettings
    {
    }
}
