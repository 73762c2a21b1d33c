// Stand-in for the CAD host's data-model API: BackgroundSettings, the base of a rendering's background settings.
namespace Autodesk.Revit.DB
{
    public class BackgroundSettings : APIObject
    {
    }
}
