// Stand-in for the CAD host's data-model API: DimensionSegment, one segment of a multi-segment dimension.
namespace Autodesk.Revit.DB
{
    public class DimensionSegment : APIObject
    {
        public double? Value { get; set; }

        public string ValueString { get; set; } = "";

        public XYZ Origin { get; set; }

        public XYZ TextPosition { get; set; }
    }
}
