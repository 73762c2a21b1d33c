// Stand-in for the CAD host's data-model API: EngineeringGeolocationData, a request for a local engineering coordinate system.
using System;

namespace Autodesk.Revit.DB.Geolocation
{
    public class EngineeringGeolocationData : GeolocationData
    {
        private readonly GeolocationBoundingBox m_extent;

        public EngineeringGeolocationData(GeolocationBoundingBox extent = null, Services.UnitConversionOptions units = null) : base(units) =>
            m_extent = extent ?? new GeolocationBoundingBox();

        public Guid UniqueId { get; set; } = Guid.NewGuid();

        public GeolocationBoundingBox GetExtent() => m_extent;
    }
}
