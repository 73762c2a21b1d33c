// Stand-in for the CAD host's data-model API: ICreateGeolocationServer, the geolocation service's server that makes geolocations.
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.Revit.DB.Geolocation
{
    public interface ICreateGeolocationServer : IExternalServer
    {
        GeolocationError CreateAdvancedGeolocation(AdvancedGeolocationData data);
        GeolocationError CreateBasicGeolocation(BasicGeolocationData data);
        GeolocationError CreateDerivedGeolocation(DerivedGeolocationData data);
        GeolocationError CreateEngineeringGeolocation(EngineeringGeolocationData data);
    }
}
