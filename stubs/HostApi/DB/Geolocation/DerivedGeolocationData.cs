// Stand-in for the CAD host's data-model API: DerivedGeolocationData, a request for a geolocation placed by a transform from another.
namespace Autodesk.Revit.DB.Geolocation
{
    public class DerivedGeolocationData : GeolocationData
    {
        private readonly GeolocationBase m_base;
        private readonly Transform m_derivingOperation;
        private readonly GeolocationBoundingBox m_extent;

        public DerivedGeolocationData(GeolocationBase baseGeolocation, Transform derivingOperation, GeolocationBoundingBox extent = null, Services.UnitConversionOptions units = null) : base(units)
        {
            m_base = baseGeolocation;
            m_derivingOperation = derivingOperation;
            m_extent = extent ?? new GeolocationBoundingBox();
        }

        public GeolocationBase GetBaseGeolocation() => m_base;

        public Transform GetDerivingOperation() => m_derivingOperation;

        public GeolocationBoundingBox GetExtent() => m_extent;
    }
}
