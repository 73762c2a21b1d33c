/*
 * Public enums and value structs that make up the library's API vocabulary: log levels,
 * transformation kind, scale estimation, CRS encoding, unit codes, plus vectors, boxes,
 * coordinates and residuals. Each struct has an Internal counterpart with the same field order.
 */
using ObveLix.Internal;

namespace ObveLix
{
    public enum eLogLevel { LOG_DEBUG = 0, LOG_INFO = 1, LOG_WARN = 2, LOG_ERROR = 3 }
    public enum eTransformationType { SIMILARITY = 0, RIGIDBODY = 1 }
    public enum eScaleEstimationMethod { UNITY = 0, REFERENCE_POINT = 1, USER_DEFINED = 2 }
    public enum eCrsEncodingTypeEnum { ADSKXML = 0, WKT2 = 1 }
    /// <summary>
    /// The values are 1, 2 and 4, so casting 0 to this enum gives no named member.
    /// </summary>
    public enum eUnitCodes { METERS = 1, USSURVEYFEET = 2, INTERNATIONALFEET = 4 }

    public struct sVector3d { public double X, Y, Z; }
    public struct sBoundingbox3d { public double MinX, MinY, MinZ, MaxX, MaxY, MaxZ; }
    public struct sCoordinate { public double X, Y, Z; }
    public struct sGeographicCoordinate { public double Longitude, Latitude, EllipsoidHeight; }
    public struct sResidualInfo { public double MeanAbsoluteError, MaxResidualX, MaxResidualY; }
    public struct sScaleOption
    {
        /// <summary>
        /// The Internal counterpart stores this as an int, so the numeric values 0 to 2 must stay
        /// stable.
        /// </summary>
        public eScaleEstimationMethod ScaleFactorEstimationMethod;
        public double CombinedScaleFactor;
        public double EllipsoidHeight;
    }
}
