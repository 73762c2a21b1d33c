// Stand-in for the CAD host's data-model API: ImageBackgroundSettings, an image behind the model.
namespace Autodesk.Revit.DB
{
    public class ImageBackgroundSettings : BackgroundSettings
    {
        public string FilePath { get; set; } = "";
        public double OffsetWidth { get; set; }
        public double OffsetHeight { get; set; }
        public BackgroundImageFit BackgroundImageFit { get; set; } = BackgroundImageFit.Stretch;
    }
}
