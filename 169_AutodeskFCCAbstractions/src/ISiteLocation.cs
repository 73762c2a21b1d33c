namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Represents the location and weather reporting station for a project.
    /// </summary>
    public interface ISiteLocation
    {
        /// <summary>
        /// The latitude angle of the site in degree.
        /// </summary>
        double Latitude { get; }

        /// <summary>
        /// The longitude angle of the site in degrees.
        /// </summary>
        global::System.Double Longitude { get; }

        /// <summary>
        /// Know whether the site location is geolocated or not (using online maps).
        /// </summary>
        /// <returns>Returns true if the site is geolocated.</returns>
        bool IsGeolocated();

        /// <summary>
        /// Gets the geolocation base, add a new instance of the class if it does not exist.
        /// </summary>
        IGeolocationBase GetGeolocationBase();
    }
}
