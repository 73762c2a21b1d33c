/*
 * Wraps a native geolocation object and exposes only its JSON form. The constructor is internal,
 * so instances are created inside this assembly, as SiteLocationAdapter.GetGeolocationBase does.
 */
using Autodesk.FCC.Abstractions;

namespace Autodesk.FCC.RevitAdapter
{
    /// <summary>
    /// Revit-native wrapper for generic <see cref="IGeolocationBase"/>.
    /// </summary>
    public class GeolocationBaseAdapter : IGeolocationBase
    {
        #region Private Fields

        private readonly Autodesk.Revit.DB.Geolocation.GeolocationBase _geolocationBase;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="geolocationBase">Native object to store.</param>
        internal GeolocationBaseAdapter(Autodesk.Revit.DB.Geolocation.GeolocationBase geolocationBase)
        {
            _geolocationBase = geolocationBase;
        }

        #endregion

        #region IGeolocationBase members

        /// <summary>
        /// Forwarded to the native object on each call; nothing is cached.
        /// </summary>
        public string GetJson()
            => _geolocationBase.GetJson();

        #endregion
    }
}
