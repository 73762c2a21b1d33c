/*
 * Tests the framing profile server that the DB application registers on startup. Each test runs
 * OnStartup, opens framing.json and takes the active server of the single-server framing profile
 * service, and Dispose runs OnShutdown. Beam 20 is accepted with ErrorCode 0. Beam 21, which lacks
 * a section class, and column 22 are rejected with ErrorCode 1. Element 30 passes.
 */
using System;
using System.IO;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.DB.Steel;
using Autodesk.SteelConnectionsDB;
using Xunit;

[Collection("steel model")]
public class SteelConnectionsDBTests : IDisposable
{
    private readonly ControlledApplication m_app = new ControlledApplication(new Application());
    private readonly SteelConnectionsDBApplication m_dbApp = new SteelConnectionsDBApplication();
    private readonly Document m_doc;

    public SteelConnectionsDBTests()
    {
        Assert.Equal(ExternalDBApplicationResult.Succeeded, m_dbApp.OnStartup(m_app));
        m_doc = new Application().OpenDocumentFile(Path.Combine(AppContext.BaseDirectory, "data", "framing.json"));
    }

    public void Dispose() => m_dbApp.OnShutdown(m_app);

    private static IFramingProfileServer ActiveServer()
    {
        // The service is cast to SingleServerService to read its active server id, and that server
        // must implement IFramingProfileServer.
        var service = (SingleServerService)ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.FramingProfileService);
        return (IFramingProfileServer)service.GetServer(service.GetActiveServerId());
    }

    [Fact]
    public void StartupMakesTheFramingProfileServerActiveAndItAcceptsASizedBeam()
    {
        IFramingProfileServer server = ActiveServer();
        Assert.Equal("FramingProfileServer", server.GetName());
        var data = new FramingProfileServiceData(m_doc, new ElementId(20L));
        Assert.True(server.FramingProfileUpdate(data));
        Assert.Equal(0, data.ErrorCode);
    }

    [Fact]
    public void BeamWithoutSectionClassIsRejected()
    {
        var data = new FramingProfileServiceData(m_doc, new ElementId(21L));
        Assert.False(ActiveServer().FramingProfileUpdate(data));
        Assert.Equal(1, data.ErrorCode);
    }

    [Fact]
    public void FamilyInstanceThatIsNotABeamIsRejectedButOtherElementsPass()
    {
        var column = new FramingProfileServiceData(m_doc, new ElementId(22L));
        Assert.False(ActiveServer().FramingProfileUpdate(column));
        Assert.Equal(1, column.ErrorCode);
        Assert.True(ActiveServer().FramingProfileUpdate(new FramingProfileServiceData(m_doc, new ElementId(30L))));
    }

}
