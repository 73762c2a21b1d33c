using System;
using System.IO;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.DB.Geolocation;
using Autodesk.Revit.DB.Geolocation.Services;
using Autodesk.Revit.DB.Geolocation.Services.Exceptions;
using Xunit;

// The add-in adds its servers to the host's geolocation service and its transforms to the session's extended API.
// They are asked about a model with a site location; the coordinate-system library is a stand-in that serves no
// request, and the servers answer with an error code rather than an exception.
public class GeolocationServerTests
{
    private static readonly Application Session = new Application();
    private static readonly Document Model;

    static GeolocationServerTests()
    {
        Assert.Equal(ExternalDBApplicationResult.Succeeded, new GeolocationDBApplication().OnStartup(new ControlledApplication(Session)));
        Session.Initialize();
        Model = Session.OpenDocumentFile(Path.Combine(AppContext.BaseDirectory, "site.json"));
    }

    private static T Server<T>(Guid id) where T : class =>
        ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.GeolocationServices).GetServer(id) as T;

    [Fact]
    public void TheSitesGeolocationIsAskedOfTheLibraryAndItsFailureComesBackAsACode()
    {
        var creator = Server<ICreateGeolocationServer>(CreateGeolocationServerId.CreateGeolocationServerGUID);
        SiteLocation site = Model.SiteLocation;
        var data = new BasicGeolocationData(new GeographicalCoordinate(site.Latitude, site.Longitude, 0)) { Name = Model.Title };

        Assert.Equal(GeolocationError.Unknown, creator.CreateBasicGeolocation(data));
        Assert.Null(data.GetGeolocation());
        Assert.Equal(47.3769, site.Latitude * 180 / Math.PI, 6);

        var loader = Server<ILoobveLixServer>(LoobveLixServerId.LoobveLixServerGUID);
        Assert.Equal(GeolocationError.Unknown, loader.LoobveLix(new LoobveLixData(site.GetGeolocationBase().GetJson())));
    }

    [Fact]
    public void TheTransformsRejectAMissingGeolocationBeforeAskingTheLibrary()
    {
        var transforms = Session.GetInternalExtendedApiService<GeoTransformsProvider>();

        var error = Assert.Throws<GeolocationException>(() => transforms.ConvertGeolocation(null, new UnitConversionOptions()));
        Assert.Equal(GeolocationError.InvalidArgument, error.ErrorCode);
        Assert.False(transforms.TryTransformCoordinateToWGS84("", 47.3769, 8.5417, out double latitude, out double longitude));
        Assert.Equal((47.3769, 8.5417), (latitude, longitude));
    }
}
