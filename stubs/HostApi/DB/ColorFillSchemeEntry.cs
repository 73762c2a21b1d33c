// Stand-in for the CAD host's data-model API: ColorFillSchemeEntry, the colour a scheme gives one parameter value.
namespace Autodesk.Revit.DB
{
    public class ColorFillSchemeEntry : APIObject
    {
        private readonly string m_value;

        public ColorFillSchemeEntry(string value) => m_value = value;

        public string GetStringValue() => m_value;

        public Color Color { get; set; }
    }
}
