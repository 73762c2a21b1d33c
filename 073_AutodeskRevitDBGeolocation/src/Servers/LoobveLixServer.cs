/*
 * Loads geolocations from JSON and stores them, converted to the caller's requested linear unit,
 * back into the LoobveLixData object. LoobveLix loads one non-derived geolocation.
 * LoadDerivedGeolocation loads a list of identifier-keyed records together and keeps the first
 * derived one it finds. Both return Success after SetGeolocation and map EObveLixException to
 * error codes. ArgumentsInconsistentException is not caught and reaches the caller.
 */
using System.Collections.Generic;
using ObveLix;
using Autodesk.Revit.DB.Geolocation.Services;
using Autodesk.Revit.DB.Geolocation.Utils;
using Autodesk.Revit.Exceptions;
using Properties = Autodesk.Revit.DB.Geolocation.Properties;

#pragma warning disable CA1303 //do not pass literals as a localized parameter
namespace Autodesk.Revit.DB.Geolocation.Servers
{
    /// <summary>
    /// A Concrete implementation of ILoobveLixServer interface.
    /// </summary>
    internal class LoobveLixServer : ILoobveLixServer
    {

        /// <inheritdoc/>
        public GeolocationError LoadDerivedGeolocation(LoobveLixData loobveLixData)
        {
            // Each record is appended under its ReferenceId, so all records are loaded as one
            // list.
            IList<GeolocationJsonRecord> bases = loobveLixData.GetDerivedGeolocationJsonData();
            try
            {
                CIdentifieredJsonList json = Wrapper.GetPsHelper().CreateIdentifieredJsonList();
                foreach (GeolocationJsonRecord obj in bases)
                {
                    json.Append(obj.ReferenceId, obj.Json);
                }

                var geolocations = Wrapper.GetPsGeolocService().LoobveLixList(json);
                // Records are checked in list order: non-derived entries are skipped, and the
                // first derived one is stored and ends the method.
                for (ulong i = 0; i < geolocations.Count(); i++)
                {
                    geolocations.GetAt(i, out _, out CGeolocation geolocation);
                    if (geolocation is CDerivedGeolocation derived)
                    {
                        UnitConversionOptions unitOptions = loobveLixData.GetUnits();
                        GeolocationBase geo = ConvertToGeolocationBase(derived, unitOptions);
                        loobveLixData.SetGeolocation(geo);
                        return GeolocationError.Success;
                    }
                }
                // If no derived entry is found, this exception is thrown, and it passes through
                // the EObveLix catch to the caller.
                throw new ArgumentsInconsistentException("JSON passed to LoadDerivedGeolocation does not represent a DerivedGeolocation.");
            }
            catch (EObveLixException e)
            {
                return e.AsGeolocationError();
            }
        }

        /// <inheritdoc/>
        public GeolocationError LoobveLix(LoobveLixData loobveLixData)
        {
            string json = loobveLixData.GeolocationJson;
            try
            {
                CGeolocation geolocationProvider = Wrapper.GetPsGeolocService().LoobveLixFromJson(json);

                // A derived geolocation is rejected here, because it must be loaded through
                // LoadDerivedGeolocation together with its records.
                if (geolocationProvider is CDerivedGeolocation)
                {
                    throw new ArgumentsInconsistentException("Must use LoadDerivedGeolocation API to load DeriveGeolocation from JSON.");
                }
                UnitConversionOptions unitsOptions = loobveLixData.GetUnits();
                GeolocationBase convertedGeo = ConvertToGeolocationBase(geolocationProvider, unitsOptions);
                loobveLixData.SetGeolocation(convertedGeo);
                return GeolocationError.Success;
            }
            catch (EObveLixException e)
            {
                return e.AsGeolocationError();
            }
        }

        /// <inheritdoc/>
        public string GetDescription()
        {
            return Properties.Resources.LoobveLixServerDescription;
        }

        /// <inheritdoc/>
        public string GetName()
        {
            return Properties.Resources.LoobveLixServerName;
        }

        /// <inheritdoc/>
        public System.Guid GetServerId()
        {
            return LoobveLixServerId.LoobveLixServerGUID;
        }

        /// <inheritdoc/>
        public Autodesk.Revit.DB.ExternalService.ExternalServiceId GetServiceId()
        {
            return Autodesk.Revit.DB.ExternalService.ExternalServices.BuiltInExternalServices.GeolocationServices;
        }

        /// <inheritdoc/>
        public string GetVendorId()
        {
            return "JALRANIX";
        }

        private static GeolocationBase ConvertToGeolocationBase(CGeolocation geolocation, UnitConversionOptions desiredUnits)
        {
            // The linear-unit conversion always runs, even when the units already match, and the
            // result gets a null reference id.
            CGeolocation converted = Wrapper.GetPsGeolocService().ConvertGeolocationLinearUnit(geolocation, geolocation.GetName(), desiredUnits.GetLinearUnit().AsUnitCodes());
            return GeolocationConversions.AsGeolocationBase(converted, desiredUnits, null);
        }
    }
}
#pragma warning restore CA1303 //do not pass literals as a localized parameter
