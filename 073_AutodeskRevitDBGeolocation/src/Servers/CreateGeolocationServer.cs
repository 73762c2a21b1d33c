/*
 * Creates four kinds of geolocation (advanced, basic, derived and engineering) from a caller's
 * data object, builds each through the Wrapper's ObveLix services or SDKUtils, and stores the
 * result back with data.SetGeolocation. The advanced, basic and engineering creators read the
 * units from data.GetUnits and convert the inputs into what the service expects. They then set the
 * description on the created provider, convert it back into the caller's units and tag it with a
 * fresh GUID string. Every creator returns GeolocationError.Success or an error code mapped from a
 * caught exception. The remaining members give the identity strings used to register the server
 * with Revit's built-in geolocation external service.
 */
using System;
using System.Linq;
using ObveLix;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Geolocation.Services;
using Autodesk.Revit.DB.Geolocation.Services.Exceptions;
using Autodesk.Revit.DB.Geolocation.Utils;
using Properties = Autodesk.Revit.DB.Geolocation.Properties;

#pragma warning disable CA1303 //do not pass literals as a localized parameter
namespace Autodesk.Revit.DB.Geolocation.Servers
{
    /// <summary>
    /// A Concrete implementation of ICreateGeolocationServer interface.
    /// </summary>
    internal class CreateGeolocationServer : ICreateGeolocationServer
    {

        /// <inheritdoc/>
        public GeolocationError CreateAdvancedGeolocation(AdvancedGeolocationData data)
        {
            // Must run before any ObveLix call below, so it sits outside the try; an
            // exception thrown here is not turned into an error code.
            SiteLocation.InitGeoCoordinateSystem();
            try
            {
                CAdvancedGeolocation pGeoProvider = null;
                // These units decide how ReferencePoint, Rotation and EllipsoidHeight are read,
                // and they are passed again to the final conversion so the stored result uses the
                // same units.
                UnitConversionOptions unitOptions = data.GetUnits();

                // The unanchored path runs only when both reference points are zero-length; if
                // either one is set, the anchored branch runs.
                if (data.ReferencePoint.IsZeroLength() && data.LocalReferencePoint.IsZeroLength())
                {
                    // this is an unanchored argument
                    pGeoProvider = CreateAdvancedGeoByCrs(data.Name, data.BaseCrsIdentifier);
                }
                else
                {
                    ForgeTypeId linearForgeTypeId = unitOptions.GetLinearUnit();
                    ForgeTypeId angleForgeTypeId = unitOptions.GetAngleUnit();

                    // Verify base CRS is a Projected CRS and convert reference point to CRS units (not Revit internal units)
                    var projectedCRS = Wrapper.GetPsCrsFactory().LoadCrs(data.BaseCrsIdentifier) as CProjectedCRS;
                    // The `as` cast gives null for any CRS that is not projected; the
                    // GeolocationException thrown here is caught below and returned as
                    // AdGeoException.
                    if (projectedCRS == null)
                    {
                        throw new GeolocationException(
                            GeolocationError.AdGeoException,
                            "Failed to load base CRS as Projected CRS: " + data.BaseCrsIdentifier);
                    }
                    // The CRS unit code goes through int into eUnitCodes so it can become a
                    // ForgeTypeId. For example, with data in feet and a CRS in meters, a
                    // ReferencePoint X of 1000 becomes 304.8.
                    ForgeTypeId crsLinearForgeTypeId = TypeConversions.AsForgeTypeId((eUnitCodes)(int)projectedCRS.GetUnitCode());
                    // Only the base-CRS reference point is converted to CRS units; the local
                    // reference point is passed unchanged in the data's linear unit, which is the
                    // unit code passed with it.
                    sCoordinate convertedReferencePoint = new sCoordinate
                    {
                        X = UnitUtils.Convert(data.ReferencePoint.X, linearForgeTypeId, crsLinearForgeTypeId),
                        Y = UnitUtils.Convert(data.ReferencePoint.Y, linearForgeTypeId, crsLinearForgeTypeId),
                        Z = UnitUtils.Convert(data.ReferencePoint.Z, linearForgeTypeId, crsLinearForgeTypeId)
                    };

                    // ForceUnityScaleOption replaces all three scale fields with the helper's
                    // unity option. Otherwise the ellipsoid height always goes to meters whatever
                    // the data units are, for example 100 ft becomes 30.48 m.
                    sScaleOption scaleOption = data.ForceUnityScaleOption ? Wrapper.GetPsHelper().GetUnityScaleOption() : new sScaleOption
                    {
                        CombinedScaleFactor = data.CombinedScaleFactor,
                        EllipsoidHeight = UnitUtils.Convert(data.EllipsoidHeight, linearForgeTypeId, UnitTypeId.Meters),
                        ScaleFactorEstimationMethod = TypeConversions.AsScaleEstimationMethod(data.ScaleFactorEstimationMethod)
                    };

                    // An empty extent is replaced by a default extent built around the local
                    // reference point in the data's linear unit.
                    GeolocationBoundingBox extent = data.GetExtent();
                    // Rotation is converted to degrees before the call; for example, π/2 in
                    // radians becomes 90.
                    pGeoProvider = Wrapper.GetPsGeolocService().CreateAdvancedGeolocation(
                        data.Name,
                        TypeConversions.AsUnitCodes(linearForgeTypeId),
                        data.BaseCrsIdentifier,
                        convertedReferencePoint,     //  referece point in Base CRS
                        data.LocalReferencePoint.AsCoordinate(),  // Revit point in Local CRS
                        extent.IsEmpty() ?
                            SDKUtils.CreateDefaultExtent(linearForgeTypeId, data.LocalReferencePoint).AsBoundingBox3d() :
                            extent.AsBoundingBox3d(),     // Apply the Extent from geolocation
                        UnitUtils.Convert(data.Rotation, angleForgeTypeId, UnitTypeId.Degrees),
                        scaleOption);
                }

                // Both branches reach here, so the description is applied to anchored and
                // unanchored results alike; the name is given only at creation time.
                pGeoProvider.SetDescription(data.Description);

                // Populate GeolocationProvider with results
                data.SetGeolocation(GeolocationConversions.AsAdvancedGeolocation(pGeoProvider, unitOptions, Guid.NewGuid().ToString()));
                // Success is returned only after SetGeolocation has run; on either caught failure
                // this method leaves the data's geolocation unset.
                return GeolocationError.Success;
            }
            catch (EObveLixException e)
            {
                // Failures raised by ObveLix are returned as error codes instead of propagating.
                return e.AsGeolocationError();
            }
            catch (GeolocationException e)
            {
                return e.ErrorCode;
            }
        }

        /// <inheritdoc/>
        public GeolocationError CreateBasicGeolocation(BasicGeolocationData data)
        {
            SiteLocation.InitGeoCoordinateSystem();
            try
            {
                // The geographic reference point is converted to the ObveLix coordinate struct
                // before any unit handling; only rotation and extents are converted below.
                GeographicalCoordinate geographicCoordinate = data.GetGeographicReferencePoint();
                sGeographicCoordinate coord = geographicCoordinate.AsPsGeographicCoordinate();

                // Unit converion to data members internal units
                UnitConversionOptions unitOptions = data.GetUnits();
                ForgeTypeId linearForgeTypeId = unitOptions.GetLinearUnit();
                ForgeTypeId angleForgeTypeId = unitOptions.GetAngleUnit();
                double rotationDegrees = UnitUtils.Convert(data.Rotation, angleForgeTypeId, UnitTypeId.Degrees);
                // The default extent side is twice DefaultRadius, converted from Revit internal
                // units into the data's linear unit.
                double defRadInForgeUnits = UnitUtils.ConvertFromInternalUnits(2 * SDKUtils.DefaultRadius, linearForgeTypeId);
                // NaN or near-zero extent values fall back to the default; for example,
                // ExtentLength 0 becomes the full default diameter. Other values pass through
                // unchanged.
                double extentLength = !double.IsNaN(data.ExtentLength) && !MathComparisonUtils.IsAlmostZero(data.ExtentLength) ? data.ExtentLength : defRadInForgeUnits;
                double extentWidth = !double.IsNaN(data.ExtentWidth) && !MathComparisonUtils.IsAlmostZero(data.ExtentWidth) ? data.ExtentWidth : defRadInForgeUnits;

                // The basic form is built from a datum identifier rather than a projected CRS.
                CBasicGeolocation pGeoProvider = Wrapper.GetPsGeolocService().CreateBasicGeolocationWithDatum(
                    data.Name,
                    TypeConversions.AsUnitCodes(linearForgeTypeId),
                    data.DatumIdentifier,
                    coord,
                    extentLength,
                    extentWidth,
                    rotationDegrees);
                pGeoProvider.SetDescription(data.Description);
                // The name is set again after creation, in addition to being passed to the
                // service.
                pGeoProvider.SetName(data.Name);

                // Populate GeolocationProvider with results
                data.SetGeolocation(GeolocationConversions.AsBasicGeolocation(pGeoProvider, unitOptions, Guid.NewGuid().ToString()));
                return GeolocationError.Success;
            }
            catch (EObveLixException e)
            {
                return e.AsGeolocationError();
            }
            catch (GeolocationException e)
            {
                return e.ErrorCode;
            }
        }

        /// <inheritdoc/>
        public GeolocationError CreateDerivedGeolocation(DerivedGeolocationData data)
        {
            // Unlike the other creators, this neither initialises the coordinate system nor
            // catches EObveLixException.
            try
            {
                // Building the derived geolocation is left to SDKUtils, which gets the base
                // geolocation, deriving operation and extent together with the data's units; only
                // GeolocationException becomes an error code here.
                UnitConversionOptions unitOptions = data.GetUnits();
                DerivedGeolocation derived = SDKUtils.CreateDerivedGeolocation(
                    data.GetBaseGeolocation(),
                    data.Name,
                    data.Description,
                    unitOptions,
                    data.GetDerivingOperation(),
                    data.GetExtent());

                // The result from SDKUtils is stored as is, without the GUID tagging the other
                // creators apply.
                data.SetGeolocation(derived);
                return GeolocationError.Success;
            }
            catch (GeolocationException e)
            {
                return e.ErrorCode;
            }
        }

        /// <inheritdoc/>
        public GeolocationError CreateEngineeringGeolocation(EngineeringGeolocationData data)
        {
            // Must run before the ObveLix calls and is outside the try, like the other
            // creators.
            SiteLocation.InitGeoCoordinateSystem();
            try
            {
                GeolocationBoundingBox extent = data.GetExtent();
                UnitConversionOptions unitOptions = data.GetUnits();
                // Only the linear unit is used here, because an engineering geolocation takes no
                // rotation or angle input.
                ForgeTypeId linearForgeTypeId = unitOptions.GetLinearUnit();

                // The data's UniqueId string is the identifier for the engineering geolocation,
                // and an empty extent defaults to one centred at the origin rather than at a
                // reference point.
                CEngineeringGeolocation pGeoProvider = Wrapper.GetPsGeolocService()
                    .CreateEngineeringGeolocation(
                        data.Name,
                        TypeConversions.AsUnitCodes(linearForgeTypeId),
                        data.UniqueId.ToString(),
                        extent.IsEmpty() ?
                            SDKUtils.CreateDefaultExtent(linearForgeTypeId, XYZ.Zero).AsBoundingBox3d()
                            : extent.AsBoundingBox3d());

                pGeoProvider.SetDescription(data.Description);

                // Populate GeolocationProvider with results
                data.SetGeolocation(GeolocationConversions.AsEngineeringGeolocation(pGeoProvider, unitOptions, Guid.NewGuid().ToString()));
                return GeolocationError.Success;
            }
            catch (EObveLixException e)
            {
                return e.AsGeolocationError();
            }
            catch (GeolocationException e)
            {
                return e.ErrorCode;
            }
        }

        /// <inheritdoc/>
        public string GetDescription()
        {
            // The name and description come from localised resources, while the server id and
            // service id are fixed constants.
            return Properties.Resources.CreateGeolocationServerDescription;
        }

        /// <inheritdoc/>
        public string GetName()
        {
            return Properties.Resources.CreateGeolocationServerName;
        }

        /// <inheritdoc/>
        public Guid GetServerId()
        {
            return CreateGeolocationServerId.CreateGeolocationServerGUID;
        }

        /// <inheritdoc/>
        public Autodesk.Revit.DB.ExternalService.ExternalServiceId GetServiceId()
        {
            return Autodesk.Revit.DB.ExternalService.ExternalServices.BuiltInExternalServices.GeolocationServices;
        }

        /// <inheritdoc/>
        public string GetVendorId()
        {
            // Must match the vendor id of LoobveLixServer; both servers return the same
            // literal.
            return "JALRANIX";
        }

        /// <summary>
        /// Creates an Advanced Geolocation using the Revit-provided base CRS via ObveLix only.
        /// </summary>
        private static CAdvancedGeolocation CreateAdvancedGeoByCrs(string geolocationName, string baseCrsIdentifier)
        {
            // This applies the same projected-CRS check as the anchored path, and failures surface
            // the same AdGeoException through the caller's catch.
            var projectedCRS = Wrapper.GetPsCrsFactory().LoadCrs(
                baseCrsIdentifier) as CProjectedCRS;
            if (projectedCRS == null)
            {
                throw new GeolocationException(
                    GeolocationError.AdGeoException, 
                    "Failed to load base CRS as Projected CRS: " + baseCrsIdentifier);
            }
            
            // The projection is loaded from the CRS and used below to produce the X/Y coordinates.
            var projection = Wrapper.GetPsCrsFactory().LoadProjection(projectedCRS);
            if (projection == null)
            {
                throw new GeolocationException(
                    GeolocationError.AdGeoException, 
                    "Failed to load projection for base CRS: " + baseCrsIdentifier);
            }

            var beCRSExtent = projectedCRS.GetExtent();
            var beCRSGeoExtent = beCRSExtent.GetGeoExtent();
            double lon = (beCRSGeoExtent.GetLonMin() + beCRSGeoExtent.GetLonMax()) / 2;
            double lat = (beCRSGeoExtent.GetLatMin() + beCRSGeoExtent.GetLatMax()) / 2;

            var bLongitudeInt = lon;
            var bLatitudeInt = lat;
            var bHeightInt = 0.0;
            projection.Project(out bLongitudeInt, out bLatitudeInt, out bHeightInt);

            // The X and Y written by Project become both the base-CRS and the local reference
            // point, and the centre of the extent; Z stays 0.
            double initialValueCrsX = bLongitudeInt;
            double initialValueCrsY = bLatitudeInt;

            // The unanchored geolocation is created in the CRS's own linear unit, not the data's
            // units.
            var crsUnitCode = (eUnitCodes)(int)projectedCRS.GetUnitCode();

            // Convert the default radius from internal units to the projected CRS unit
            var radiusInProjectedUnits =
                UnitUtils.ConvertFromInternalUnits(SDKUtils.DefaultRadius, crsUnitCode.AsForgeTypeId());
            // The extent is a flat square of side twice the radius around the point; for example,
            // X 1000 with radius 50 gives MinX 950 and MaxX 1050. Rotation is 0 and the scale is
            // unity.
            return Wrapper.GetPsGeolocService().CreateAdvancedGeolocation(
                geolocationName, crsUnitCode, baseCrsIdentifier,
                new sCoordinate { X = initialValueCrsX, Y = initialValueCrsY, Z = 0.0 },
                new sCoordinate { X = initialValueCrsX, Y = initialValueCrsY, Z = 0.0 },
                new sBoundingbox3d
                {
                    MinX = initialValueCrsX - radiusInProjectedUnits,
                    MinY = initialValueCrsY - radiusInProjectedUnits,
                    MinZ = 0.0,
                    MaxX = initialValueCrsX + radiusInProjectedUnits,
                    MaxY = initialValueCrsY + radiusInProjectedUnits,
                    MaxZ = 0.0
                }, 0.0, Wrapper.GetPsHelper().GetUnityScaleOption());
        }
    }
}
#pragma warning restore CA1303 //do not pass literals as a localized parameter
