// Stand-in for the CAD host's data-model API: DimensionShape, the shape of a dimension.
namespace Autodesk.Revit.DB
{
    public enum DimensionShape
    {
        Linear,
        Angular,
        Radial,
        ArcLength,
        SpotCoordinate,
        SpotElevation,
        SpotSlope,
        Diameter,
        AlignmentStationLabel,
        Rectilinear
    }
}
