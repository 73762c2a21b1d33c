// Stand-in for the alignment geometry engine: HCurveType, the kinds of horizontal curve.
namespace Aec.AlignmentCLR
{
    public enum HCurveType
    {
        HCurveType_Unknown,
        HCurveType_Line,
        HCurveType_Arc,
        HCurveType_Spiral
    }
}
