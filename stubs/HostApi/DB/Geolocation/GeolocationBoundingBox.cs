// Stand-in for the CAD host's data-model API: GeolocationBoundingBox, a geolocation's extent.
namespace Autodesk.Revit.DB.Geolocation
{
    public class GeolocationBoundingBox : APIObject
    {
        public XYZ Min { get; set; } = XYZ.Zero;

        public XYZ Max { get; set; } = XYZ.Zero;

        /// <summary>Empty when it spans no area.</summary>
        public bool IsEmpty() => Max.X <= Min.X || Max.Y <= Min.Y;
    }
}
