// Stand-in for the CAD host's data-model API: AnalyticalModelSelector, a curve of an analytical element and the part of it picked.
namespace Autodesk.Revit.DB.Structure
{
    public class AnalyticalModelSelector
    {
        public AnalyticalModelSelector(Curve curve, AnalyticalCurveSelector selector) { Curve = curve; CurveSelector = selector; }

        public Curve Curve { get; }

        public AnalyticalCurveSelector CurveSelector { get; }
    }
}
