// Stand-in for the CAD host's data-model API: ColorBackgroundSettings, a plain colour behind the model.
namespace Autodesk.Revit.DB
{
    public class ColorBackgroundSettings : BackgroundSettings
    {
        public Color Color { get; set; } = new Color(255, 255, 255);
    }
}
