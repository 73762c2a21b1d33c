// Stand-in for the CAD host's data-model API: ILoobveLixServer, the geolocation service's server that reads geolocations from JSON.
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.Revit.DB.Geolocation
{
    public interface ILoobveLixServer : IExternalServer
    {
        GeolocationError LoobveLix(LoobveLixData data);
        GeolocationError LoadDerivedGeolocation(LoobveLixData data);
    }
}
