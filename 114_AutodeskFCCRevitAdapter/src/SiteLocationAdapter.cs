/*
 * Wraps a non-null native site location. Latitude, longitude and the geolocated flag are read from
 * Revit on every access.
 */
using System;
using Autodesk.FCC.Abstractions;

namespace Autodesk.FCC.RevitAdapter
{
    /// <summary>
    /// Revit-native wrapper for generic <see cref="ISiteLocation"/>.
    /// </summary>
    public class SiteLocationAdapter : ISiteLocation
    {
        private readonly Autodesk.Revit.DB.SiteLocation _siteLocation;

        public SiteLocationAdapter(Autodesk.Revit.DB.SiteLocation siteLocation)
        {
            _siteLocation = siteLocation ?? throw new ArgumentNullException(nameof(siteLocation));
        }

        public double Latitude => _siteLocation.Latitude;

        public double Longitude => _siteLocation.Longitude;

        public bool IsGeolocated() => _siteLocation.IsGeolocated();

        /// <summary>
        /// Each call wraps the native geolocation object in a new GeolocationBaseAdapter, which
        /// this class can create because that constructor is internal to the assembly.
        /// </summary>
        public IGeolocationBase GetGeolocationBase()
        {
            return new GeolocationBaseAdapter(_siteLocation.GetGeolocationBase());
        }
    }
}
