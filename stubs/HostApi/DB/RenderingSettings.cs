// Stand-in for the CAD host's data-model API: RenderingSettings, how a 3D view is rendered: light, background and exposure.
namespace Autodesk.Revit.DB
{
    public class RenderingSettings : APIObject
    {
        private BackgroundStyle m_backgroundStyle = BackgroundStyle.SkyClear;
        private BackgroundSettings m_background = new SkyBackgroundSettings();
        private readonly RenderingImageExposureSettings m_exposure = new RenderingImageExposureSettings();

        public LightingSource LightingSource { get; set; } = LightingSource.ExteriorSun;

        /// <summary>Setting the style starts its settings afresh.</summary>
        public BackgroundStyle BackgroundStyle
        {
            get => m_backgroundStyle;
            set
            {
                m_backgroundStyle = value;
                m_background = value == BackgroundStyle.Color ? new ColorBackgroundSettings()
                    : value == BackgroundStyle.Image ? new ImageBackgroundSettings() : (BackgroundSettings)new SkyBackgroundSettings();
            }
        }

        public BackgroundSettings GetBackgroundSettings() => m_background;

        public RenderingImageExposureSettings GetRenderingImageExposureSettings() => m_exposure;
    }
}
