/*
 * Extends the shared geolocation fields with a base CRS set, a reference point and a local
 * reference point. It can also carry a vertical CRS, a scale factor with its estimation method, a
 * rotation and an ellipsoid height, all optional. The base constructor writes the common
 * properties first, and this body then adds its own, skipping every optional argument that is
 * null.
 */
using Autodesk.AECDM.DataTypes.Constants;
using Autodesk.AECDM.DataTypes.Math;
using Autodesk.AECDM.TraversalAPI;

namespace Autodesk.AECDM.DataTypes.Aec.Geospatial;
public sealed class AdvancedGeolocation : Geolocation
{
    public AdvancedGeolocation(GeolocationData data,
        CrsEncodingSet baseCoordinateReferenceSystem,
        CrsEncodingSet? baseVerticalCoordinateReferenceSystem,
        Point3d referencePoint,
        Point3d localReferencePoint,
        double? combinedScaleFactor,
        ScaleEstimationMethodEnum? scaleFactorEstimationMethod,
        double? rotation,
        double? ellipsoidHeight)
        : base(data, TypeIds.Aec.Geospatial.AdvancedGeolocation)
    {
        AddProperty(PropertyKeys.AdvancedGeolocation_BaseCoordinateReferenceSystem, baseCoordinateReferenceSystem);

        // A null vertical CRS leaves the key out altogether rather than storing a null.
        if (baseVerticalCoordinateReferenceSystem is not null)
        {
            AddProperty(PropertyKeys.AdvancedGeolocation_BaseVerticalCoordinateReferenceSystem, baseVerticalCoordinateReferenceSystem);
        }

        AddProperty(PropertyKeys.AdvancedGeolocation_ReferencePoint, referencePoint);
        AddProperty(PropertyKeys.AdvancedGeolocation_LocalReferencePoint, localReferencePoint);

        // HasValue tests only for null, so 0.0 is still written; only a missing value leaves the
        // key out.
        if (combinedScaleFactor.HasValue)
        {
            AddProperty(PropertyKeys.AdvancedGeolocation_CombinedScaleFactor, new PrimitiveSingle<double>(combinedScaleFactor.Value));
        }

        if (scaleFactorEstimationMethod.HasValue)
        {
            // Stored as the enum's ordinal: for example, UseAverage is written as 4, so reordering
            // the enum members changes what is persisted.
            AddProperty(PropertyKeys.AdvancedGeolocation_ScaleFactorEstimationMethod, new PrimitiveSingle<int>((int)scaleFactorEstimationMethod.Value));
        }

        if (rotation.HasValue)
        {
            AddProperty(PropertyKeys.AdvancedGeolocation_Rotation, new PrimitiveSingle<double>(rotation.Value));
        }

        if (ellipsoidHeight.HasValue)
        {
            AddProperty(PropertyKeys.AdvancedGeolocation_EllipsoidHeight, new PrimitiveSingle<double>(ellipsoidHeight.Value));
        }
    }
}
