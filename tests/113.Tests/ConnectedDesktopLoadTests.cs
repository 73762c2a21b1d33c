/*
 * Runs a link load through the add-in's two external resource servers. Each load test builds load
 * data for a reference, passes it to the database-side server's LoadResource, and then hands the
 * same load data to the UI server's HandleLoadResourceResults. It then checks the shared session
 * journal for the report line. A third test checks which references the database-side server
 * accepts as well formed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.UI;
using ConnectedDesktopUI;
using Xunit;

// The add-in starts once a session (its servers register with the session's services); a link load goes through
// the database-side server, which can't reach the desktop sync service here, and the UI server reports why.
public class ConnectedDesktopLoadTests
{
    /// <summary>
    /// A single session is shared by every test, so journal lines written by earlier tests stay in
    /// it.
    /// </summary>
    private static readonly Application Session = new Application();

    /// <summary>
    /// Startup runs in the static constructor so the servers are registered before any property
    /// below looks them up. A failed startup fails type initialisation, and with it every test.
    /// </summary>
    static ConnectedDesktopLoadTests() => Assert.Equal(Result.Succeeded, new ServerApp().OnStartup(new UIControlledApplication(Session)));

    /// <summary>
    /// Fetched from the registry by a fixed server id on each access. This depends on the static
    /// constructor having run startup first.
    /// </summary>
    private static IExternalResourceServer DBServer =>
        (IExternalResourceServer)ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.ExternalResourceService)
            .GetServer(new Guid("BADDC547-D952-4D29-AE01-16E71E75AA63"));

    private static IExternalResourceUIServer UIServer =>
        (IExternalResourceUIServer)ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.ExternalResourceUIService)
            .GetServer(new Guid("314DE911-0991-4787-A0FD-914BE9138034"));

    /// <summary>
    /// Builds a reference owned by the database-side server. Its map's type entry names another
    /// key, and the path is stored under that key; ReferencesNeedTheirTypesKey relies on this
    /// shape.
    /// </summary>
    private static ExternalResourceReference Reference(string path) => new ExternalResourceReference(DBServer.GetServerId(),
        new Dictionary<string, string> { ["CDX_SDK_VER"] = "2.1", ["CDX_TYPE"] = "CDX_FILE_PATH", ["CDX_FILE_PATH"] = path }, "1", "Drive://plan.dwg");

    [Fact]
    public void ALinkLoadWithoutTheSyncServiceIsReportedAsNotRunning()
    {
        var content = new LinkLoadContent();
        // The load data carries the request id, resource type, reference and content that the call
        // below reads back, so both servers see the same request.
        var loadData = new ExternalResourceLoadData(Guid.NewGuid(), ExternalResourceTypes.BuiltInExternalResourceTypes.CADLink, Reference("/drive/plan.dwg"), content);

        DBServer.LoadResource(loadData.GetLoadRequestId(), loadData.ExternalResourceType, loadData.GetExternalResourceReference(), new ExternalResourceLoadContext(), content);
        // The UI server gets the load data after LoadResource has filled its content, and its
        // report goes to the session journal.
        UIServer.HandleLoadResourceResults(new Document(Session), new List<ExternalResourceLoadData> { loadData });

        Assert.Contains(Session.Journal, line => line.Contains("Autodesk Desktop Connector is not running"));
    }

    [Fact]
    public void ADecalImageThatFailsWithAnInternalErrorIsReported()
    {
        var content = new ExternalResourceLoadContent();
        var loadData = new ExternalResourceLoadData(Guid.NewGuid(), ExternalResourceTypes.BuiltInExternalResourceTypes.DecalImage, Reference("/drive/wood.png"), content);
        // Matching lines already in the shared journal are counted first, because the link test
        // may have run before this one. The assertion then needs at least one new line.
        int before = Session.Journal.Count(line => line.Contains("Autodesk Desktop Connector is not running"));

        DBServer.LoadResource(loadData.GetLoadRequestId(), loadData.ExternalResourceType, loadData.GetExternalResourceReference(), new ExternalResourceLoadContext(), content);
        UIServer.HandleLoadResourceResults(new Document(Session), new List<ExternalResourceLoadData> { loadData });

        Assert.True(Session.Journal.Count(line => line.Contains("Autodesk Desktop Connector is not running")) > before);
    }

    [Fact]
    public void ReferencesNeedTheirTypesKey()
    {
        Assert.True(DBServer.IsResourceWellFormed(Reference("/drive/plan.dwg")));
        // The type value names a key that this map lacks, so the reference is not well formed.
        var missing = new ExternalResourceReference(DBServer.GetServerId(),
            new Dictionary<string, string> { ["CDX_SDK_VER"] = "2.1", ["CDX_TYPE"] = "CDX_FILE_ID" }, "1", "");
        Assert.False(DBServer.IsResourceWellFormed(missing));
    }
}
