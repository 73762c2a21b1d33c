/*
 * Builds a session with the coordination-model DB and UI applications started, opens a model
 * described by coordination-links.json, and hands the UI application to the links command's static
 * state before using the Manage Links browser host. The first test reads the JSON the host builds
 * for the coordination-model server and checks one row's fields and its pre-selection. The second
 * runs a remove command that throws through the command worker and checks that the host does not
 * report a command as still running. Both tests follow the same order: start the DB application,
 * then the UI application, open the document, then call Session.Use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.CoordinationModelDB;
using Autodesk.CoordinationModelUI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ExternalDataMgrUI;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>The Manage Links table's rows, gathered from the external-data-manager servers as the dialog does.</summary>
public class ManageLinksTests
{
    // The links command's handler stores the application it ran in; the dialog is WPF and can't open here.
    private class Session : App
    {
        /// <summary>
        /// Use sets the inherited static UIApp, so it must run before the host is built or a worker
        /// executes.
        /// </summary>
        public static void Use(UIApplication uiApp) => UIApp = uiApp;
    }

    [Fact]
    public void RowsListTheCoordinationModelWithItsInstancesThroughItsServer()
    {
        var application = new Application();
        // Both add-in applications start against the same Application object that the UI
        // application and document are then built on.
        new CoordinationModelDBApplication().OnStartup(new ControlledApplication(application));
        new CoordinationModelUIApplication().OnStartup(new UIControlledApplication(application));
        var uiApp = new UIApplication(application);
        uiApp.OpenAndActivateDocument(Path.Combine(AppContext.BaseDirectory, "coordination-links.json"));
        Session.Use(uiApp);

        // Element 51 is the selection; the preSelect assertion below expects the key of its link,
        // "Site_nwd".
        var host = new ExternalDataMgrBrowserHost(null, null) { m_selection = new List<ElementId> { new ElementId(51) } };
        host.UpdateData(true);
        // getData takes a JSON array of server IDs and returns a JSON array of server objects;
        // each server's "data" field is itself a JSON string and is parsed a second time below.
        JArray servers = JArray.Parse(host.getData("[\"" + CoordinationModelDataProvider.CoordinationModelServerID + "\"]"));

        JObject server = (JObject)Assert.Single(servers);
        Assert.Equal("Coordination Model", (string)server["serverName"]);
        JObject row = (JObject)Assert.Single(JArray.Parse((string)server["data"]));
        Assert.Equal("Site.nwd", (string)row["name"]);
        Assert.Equal(2, (int)row["count"]);
        // 13107200 is 12.5 × 1,048,576.
        Assert.Equal(13107200, (int)row["size"]);
        Assert.Equal("3", (string)row["version"]);
        Assert.Equal((int)LinkedFileStatus.Loaded, (int)row["status"]);
        // The selected instance's link is pre-selected.
        Assert.Equal("[\"Site_nwd\"]", (string)server["preSelect"]);
    }

    [Fact]
    public void AFailingCommandDoesNotLeaveTheCommandRunning()
    {
        var application = new Application();
        new CoordinationModelDBApplication().OnStartup(new ControlledApplication(application));
        new CoordinationModelUIApplication().OnStartup(new UIControlledApplication(application));
        var uiApp = new UIApplication(application);
        uiApp.OpenAndActivateDocument(Path.Combine(AppContext.BaseDirectory, "coordination-links.json"));
        Session.Use(uiApp);
        var host = new ExternalDataMgrBrowserHost(null, null);

        // Removing a link whose type is no longer in the model fails in the server.
        var worker = CommandHandlerWorker.Create(uiApp.ActiveUIDocument.Document, CoordinationModelDataProvider.CoordinationModelServerID,
            ExternalDataManagerCommands.BuiltInExternalDataManagerCommands.Remove.Guid, new List<long> { 999 });
        Assert.ThrowsAny<Exception>(() => worker.Execute(uiApp));

        // The host was created before the failing command ran, and it must read false afterwards.
        Assert.False(host.IsCommandRunning);
    }
}
