using System;
using System.Threading.Tasks;

namespace Autodesk.Revit.UI.Geolocation
{
    /// <summary>
    /// The geolocation UI this add-in offers other add-ins through the extended API: the
    /// draft-geolocation dialog, whose pick is written into the active document.
    /// </summary>
    public interface IGeolocationUIProvider
    {
        /// <summary>
        /// Lets the user pick a location and geolocates the active document with it; true with the
        /// document's geolocation JSON on success, false with an empty string otherwise.
        /// </summary>
        Task<Tuple<bool, string>> CreateBasicGeolocationAsync(GeolocationUIConfig uiConfig = null);

        /// <summary>
        /// Lets the user pick a location and geolocates the active document with it; false when the
        /// user is not signed in, cancels, or the document can't be geolocated.
        /// </summary>
        Task<bool> SetGeoCoordinateSystemAsync(GeolocationUIConfig uiConfig = null);
    }
}
