/*
 * Registers two geolocation servers with Revit's built-in GeolocationServices external service
 * and, through the ExtendedApiToConfigure event, an internal extended API service that pairs
 * GeoTransformsProvider with GeolocationTransformsServer. OnStartup adds the servers and
 * subscribes the handler, and OnShutdown removes that same handler, so the two calls must stay
 * paired.
 */
namespace Autodesk.Revit.DB.Geolocation;

/// <summary>
/// Implements the Revit IExternalDBApplication interface and provides an entrypoint for Revit.
/// This class registers geolocation services, transform services, and adds the necessary servers to the External Service infrastructure.
/// </summary>
public class GeolocationDBApplication : IExternalDBApplication
{
    #region IExternalDBApplication
    public ExternalDBApplicationResult OnStartup(Autodesk.Revit.ApplicationServices.ControlledApplication application)
    {
        ExternalService.ExternalService geolocService = ExternalService.ExternalServiceRegistry.GetService(ExternalService.ExternalServices.BuiltInExternalServices.GeolocationServices);
        // When the registry has no geolocation service, no servers are added, but the event
        // handler is still subscribed and startup still succeeds.
        if (geolocService != null)
        {
            var createServer = new Autodesk.Revit.DB.Geolocation.Servers.CreateGeolocationServer();
            geolocService.AddServer(createServer);
            var loadServer = new Autodesk.Revit.DB.Geolocation.Servers.LoobveLixServer();
            geolocService.AddServer(loadServer);
        }

        application.ExtendedApiToConfigure += OnExtendedApiToConfigure;

        return ExternalDBApplicationResult.Succeeded;
    }

    public ExternalDBApplicationResult OnShutdown(Autodesk.Revit.ApplicationServices.ControlledApplication application)
    {
        application.ExtendedApiToConfigure -= OnExtendedApiToConfigure;

        return ExternalDBApplicationResult.Succeeded;
    }
    #endregion

    #region Private Members

    /// <summary>
    /// The sender is cast to Application; if it is anything else, the null-conditional call skips
    /// registration without an error.
    /// </summary>
    private void OnExtendedApiToConfigure(object sender, Autodesk.Revit.DB.Events.ExtendedApiToConfigureEventArgs e)
    {
        (sender as Autodesk.Revit.ApplicationServices.Application)?
                .AddInternalExtendedApiService<Services.GeoTransformsProvider, Servers.GeolocationTransformsServer>();
    }

    #endregion
}
