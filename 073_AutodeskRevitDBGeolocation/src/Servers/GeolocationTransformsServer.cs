/*
 * Computes transforms between a serialised geolocation and a target CRS or another geolocation,
 * converts coordinates to WGS84, re-expresses geolocations in other linear units and builds
 * derived geolocations, as overrides of GeoTransformsProvider. Most methods initialise the
 * coordinate system first and load their input with LoobveLixFromJson. Unlike the creation server,
 * EObveLixException is rethrown as a geolocation exception rather than returned as a code.
 * CreateDerivedGeolocation goes through ConvertGeolocation, so the base is in the requested units
 * before the derived geolocation is built.
 */
using System;
using ObveLix;
using Autodesk.Revit.DB.Geolocation.Services;
using Autodesk.Revit.DB.Geolocation.Services.Exceptions;
using Autodesk.Revit.DB.Geolocation.Utils;

namespace Autodesk.Revit.DB.Geolocation.Servers
{
    internal class GeolocationTransformsServer : GeoTransformsProvider
    {
        /// <summary>
        /// The WGS84 conversion always assumes zero ellipsoid height, because only latitude and
        /// longitude are returned.
        /// </summary>
        private const double SeaLevelEllipsoidHeightMeters = 0.0;
        public override Autodesk.Revit.DB.Transform CalculateGeolocationToCRSTransform(Autodesk.Revit.DB.Document document, string sourceGeolocationJson, string targetCRS, TransformationType transformType)
        {
            try
            {
                SiteLocation.InitGeoCoordinateSystem();
                CGeolocation pGeolocProvider = Wrapper.GetPsGeolocService().LoobveLixFromJson(sourceGeolocationJson);
                // JSON that loads as null gives an identity transform rather than an error.
                if (pGeolocProvider == null)  return Autodesk.Revit.DB.Transform.Identity;

                // Any TransformationType other than Similarity maps to RIGIDBODY.
                var transform = Wrapper.GetPsGeolocService().CalcTransMatrixGeoToCRS(pGeolocProvider, targetCRS, (transformType == TransformationType.Similarity) ? eTransformationType.SIMILARITY : eTransformationType.RIGIDBODY, out sResidualInfo residualInfo);
                return transform.AsTransform();
            }
            catch (EObveLixException e)
            {
                throw e.AsGeolocationException();
            }
        }

        public override Autodesk.Revit.DB.Transform CalculateGeolocationToGeolocationTransform(Autodesk.Revit.DB.Document document, string sourceGeolocationJson, string targetGeolocationJson, TransformationType transformType)
        {
            try
            {
                SiteLocation.InitGeoCoordinateSystem();

                CGeolocation pSourceGeolocation = Wrapper.GetPsGeolocService().LoobveLixFromJson(sourceGeolocationJson);
                // A null result from either the source or the target load gives an identity
                // transform.
                if (pSourceGeolocation == null) return Autodesk.Revit.DB.Transform.Identity;
                CGeolocation pTargetGeolocation = Wrapper.GetPsGeolocService().LoobveLixFromJson(targetGeolocationJson);
                if (pTargetGeolocation == null) return Autodesk.Revit.DB.Transform.Identity;

                var transform = Wrapper.GetPsGeolocService().CalcTransMatrixGeoToGeo(pSourceGeolocation, pTargetGeolocation, transformType == TransformationType.Similarity ? eTransformationType.SIMILARITY : eTransformationType.RIGIDBODY, out sResidualInfo residualInfo);
                return transform.AsTransform();
            }
            catch (EObveLixException e)
            {
                throw e.AsGeolocationException();
            }
        }

        public override bool TryTransformCoordinateToWGS84(string sourceGeolocationJson, double latitude, double longitude, out double wgs84Latitude, out double wgs84Longitude)
        {
            // The outputs are preset to the inputs, so a false return leaves the coordinates
            // unchanged.
            wgs84Latitude = latitude;
            wgs84Longitude = longitude;
            try
            {
                var coordinate = new GeographicCoordinateValues
                {
                    Latitude = latitude,
                    Longitude = longitude,
                    Elevation = SeaLevelEllipsoidHeightMeters
                };

                if (!SDKUtils.TryTransformGeolocationCoordinateToWGS84(
                        sourceGeolocationJson,
                        coordinate,
                        out GeographicCoordinateValues wgs84Coordinate))
                {
                    return false;
                }

                wgs84Latitude = wgs84Coordinate.Latitude;
                wgs84Longitude = wgs84Coordinate.Longitude;
                return true;
            }
            catch (EObveLixException e)
            {
                throw e.AsGeolocationException();
            }
        }

        public override GeolocationBase ConvertGeolocation(GeolocationBase sourceGeolocationBase, UnitConversionOptions desiredUnits)
        {
            try
            {
                SiteLocation.InitGeoCoordinateSystem();

                // Ensure the source geolocation data is valid.
                GeolocationJsonRecord sourceJson = sourceGeolocationBase?.GetJsonRepresentation(); // serialized from data member.
                // A null source and a record with no JSON both raise InvalidArgument; the detail
                // text tells the two apart.
                if (string.IsNullOrEmpty(sourceJson?.Json))
                {
                    throw new GeolocationException(
                        GeolocationError.InvalidArgument, 
                        "Invalid source geolocation passed to convert.", 
                        sourceGeolocationBase == null ? "null value passed." : "no json record associated.");
                }
                CGeolocation pSourceProvider = Wrapper.GetPsGeolocService().LoobveLixFromJson(sourceJson.Json); // serialized from GeolocationBase       

                if (pSourceProvider == null)
                {
                    throw new GeolocationException(
                        GeolocationError.InvalidArgument,
                        "Invalid source geolocation passed to convert.",
                        "json record could not be loaded.");
                }
                // If the provider's unit already matches the requested linear unit, the loaded
                // provider is reused. Otherwise the service converts it, keeping the source
                // geolocation's name.
                CGeolocation pConvertedProvider = pSourceProvider.GetUnit().AsForgeTypeId() == desiredUnits.GetLinearUnit() ? pSourceProvider : Wrapper.GetPsGeolocService().ConvertGeolocationLinearUnit(pSourceProvider, sourceGeolocationBase.Name, desiredUnits.GetLinearUnit().AsUnitCodes());

                // For Engineering CRS, set unique ID from original for "ConvertedCRS" case
                if (pConvertedProvider is CEngineeringGeolocation eng && pSourceProvider is CEngineeringGeolocation origEng)
                    eng.SetUniqueID(origEng.GetUniqueID());

                // The source record's ReferenceId is carried over to the converted geolocation.
                return pConvertedProvider.AsGeolocationBase(desiredUnits, sourceJson.ReferenceId);
            }
            catch (EObveLixException e)
            {
                throw e.AsGeolocationException();
            }
        }

        public override DerivedGeolocation CreateDerivedGeolocation(GeolocationBase baseGeolocation, string name, Transform transform, UnitConversionOptions units, GeolocationBoundingBox extent = null)
        {
            // ConvertGeolocation also initialises the coordinate system, so this earlier call is
            // not the only one.
            SiteLocation.InitGeoCoordinateSystem();

            //              Convert the base to be in the desired units for the conversion.
            GeolocationBase convertedGeo = ConvertGeolocation(baseGeolocation, units);

            // Derived geolocations made here always get an empty description.
            return SDKUtils.CreateDerivedGeolocation(convertedGeo, name, string.Empty, units, transform, extent);
        }
    }
}
