// Stand-in for the CAD host's data-model API: RenderingImageExposureSettings, the exposure of a rendering.
namespace Autodesk.Revit.DB
{
    public class RenderingImageExposureSettings : APIObject
    {
        public double ExposureValue { get; set; } = 14;
        public double Highlights { get; set; } = 0.25;
        public double Shadows { get; set; } = 0.2;
        public double WhitePoint { get; set; } = 6500;
        public double Saturation { get; set; } = 1;
    }
}
