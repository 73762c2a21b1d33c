// Stand-in for the CAD host's data-model API: AnalysisDisplayColorEntry, an intermediate colour of a display style, optionally at a value.
namespace Autodesk.Revit.DB.Analysis
{
    public class AnalysisDisplayColorEntry
    {
        public AnalysisDisplayColorEntry(Color color) { Color = color; }

        public AnalysisDisplayColorEntry(Color color, double value) { Color = color; Value = value; IsBound = true; }

        public Color Color { get; set; }

        public double Value { get; set; }

        public bool IsBound { get; }
    }
}
