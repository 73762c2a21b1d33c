/*
 * The geospatial constructors write these enums as int ordinals, so member order is part of the
 * stored data.
 */
namespace Autodesk.AECDM.DataTypes.Aec.Geospatial;
public enum CrsEncodingType
{
    ADSKXML,
    WKT2,
    Proj4,
    WellKnownText
}

public enum ScaleEstimationMethodEnum
{
    UNITY, REFERENCE_POINT, USER_DEFINED, UseSpecificCenter, UseAverage, MatchToPointScale
}
