// Stand-in for the CAD host's data-model API: BackgroundImageFit, how a background image fills a rendering.
namespace Autodesk.Revit.DB
{
    public enum BackgroundImageFit
    {
        Stretch,
        Width,
        Height,
        Original
    }
}
