// Stand-in for the CAD host's data-model API: ScaleFactorEstimationMethod.
namespace Autodesk.Revit.DB.Geolocation
{
    public enum ScaleFactorEstimationMethod
    {
        AtEllipsoidalHeight,
        InverseProjection,
        UseScaleFactor,
        UseSpecificCenter,
        UseAverage,
        MatchToPointScale
    }
}
