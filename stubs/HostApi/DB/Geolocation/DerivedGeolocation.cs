// Stand-in for the CAD host's data-model API: DerivedGeolocation, a geolocation placed by a transform from another.
namespace Autodesk.Revit.DB.Geolocation
{
    public class DerivedGeolocation : GeolocationBase
    {
        private GeolocationBase m_base;
        private Transform m_derivingOperation = Transform.Identity;

        public void SetBaseGeolocationReference(GeolocationBase baseGeolocation) => m_base = baseGeolocation;

        public GeolocationBase GetBaseGeolocationReference() => m_base;

        public void SetDerivingOperation(Transform transform) => m_derivingOperation = transform;

        public Transform GetDerivingOperation() => m_derivingOperation;
    }
}
