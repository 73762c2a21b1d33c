// Stand-in for the CAD host's data-model API: ColorOptions, the session's display colors (the host's defaults).
namespace Autodesk.Revit.DB
{
    public class ColorOptions : APIObject
    {
        private static readonly ColorOptions s_options = new ColorOptions();

        public static ColorOptions GetColorOptions() => s_options;

        public Color BackgroundColor { get; set; } = new Color(255, 255, 255);
        public Color SelectionColor { get; set; } = new Color(0, 59, 189);
        public Color PreselectionColor { get; set; } = new Color(0, 120, 215);
    }
}
