/*
 * Drives the EnergyAnalysis add-in: it uploads an exported gbXML to an analysis service, sends a
 * stored model id, runs the energy-settings select command and checks gbXML planarity. xUnit
 * builds one Session for the class and passes it to each test, so the add-in starts once and its
 * command bindings serve every handler test. Open loads the JSON model from a fresh temp file into
 * that session. ServeOnce answers a single HTTP request on a free loopback port and points the
 * add-in's service URL at it. Its task hands the captured request back for the body checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Proxy.UI.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using EnergyAnalysis;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Xunit;

// The upload of an exported gbXML to the analysis service (an HTTP server on 127.0.0.1 here, which the add-in's
// setting points at) and the add-in's command bindings as the host starts them.
public class EnergyAnalysisTests : IClassFixture<EnergyAnalysisTests.Session>
{
    /// <summary>
    /// One instance for the whole test class through IClassFixture, so the application and the
    /// command bindings made at startup are shared by every test.
    /// </summary>
    public sealed class Session
    {
        public readonly Application Application = new Application();
        public readonly UIApplicationProxy Proxy;
        public readonly UIApplication UIApplication;

        public Session()
        {
            Proxy = UIApplicationProxy.ForApplication(Application);
            UIApplication = new UIApplication(Application);
            Assert.Equal(Result.Succeeded, new EnergyAnalysis.Application().OnStartup(new UIControlledApplication(Application)));
        }
    }

    /// <summary>
    /// Room 20's name shows up in the exported gbXML; element 50 is what the select command
    /// selects.
    /// </summary>
    private const string Model = @"{""title"": ""Clinic"", ""elements"": [
        {""id"": 1, ""class"": ""ViewPlan"", ""name"": ""Level 1""},
        {""id"": 20, ""category"": ""OST_Rooms"", ""name"": ""Waiting"", ""parameters"": {""Area"": 250.5}},
        {""id"": 50, ""class"": ""Analysis.EnergyDataSettings"", ""name"": ""Energy Settings""}]}";

    private readonly Session m_session;

    public EnergyAnalysisTests(Session session) => m_session = session;

    private Document Open()
    {
        // A new file name on each call, so documents opened by different tests never share a file.
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(path, Model);
        Document document = m_session.UIApplication.OpenAndActivateDocument(path).Document;
        document.ActiveView = (View)document.GetElement(new ElementId(1));
        return document;
    }

    /// <summary>
    /// Body is the Latin1 text of Raw; Latin1 maps each byte to one char, so a char index in Body
    /// is the same byte index in Raw.
    /// </summary>
    private sealed record Request(string Path, string Authorization, string Body, byte[] Raw);

    /// <summary>Serves one request on 127.0.0.1 with the given status and body, pointing the add-in's setting at it.</summary>
    private static Task<Request> ServeOnce(int status, string body)
    {
        // Port 0 lets the system pick a free port; the probe is stopped so HttpListener can bind
        // that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        // A shared singleton setting: each call points the add-in at the newest server.
        EnergyAnalysis.Helpers.Config.instance.Insight360Url = $"http://127.0.0.1:{port}";
        return Task.Run(async () =>
        {
            try
            {
                // A request that never arrives ends the task with a timeout after 20 seconds
                // instead of hanging; the finally closes the listener either way.
                var context = await listener.GetContextAsync().WaitAsync(TimeSpan.FromSeconds(20));
                using var memory = new MemoryStream();
                context.Request.InputStream.CopyTo(memory);
                var request = new Request(context.Request.Url.AbsolutePath, context.Request.Headers["Authorization"], Encoding.Latin1.GetString(memory.ToArray()), memory.ToArray());
                context.Response.StatusCode = status;
                byte[] answer = Encoding.UTF8.GetBytes(body);
                context.Response.OutputStream.Write(answer);
                context.Response.Close();
                return request;
            }
            finally
            {
                listener.Close();
            }
        });
    }

    private static string ExportGbxml(Document document)
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        Assert.True(document.Export(folder, "analysis.xml", new GBXMLExportOptions()));
        return Path.Combine(folder, "analysis.xml");
    }

    private static int Upload(string gbxml, string modelId) => new GenerateInsight().Execute("Clinic", "1 Main St", "19", "0", "42.4000", "-71.2500", "7", 53158, 2004, gbxml, modelId, "");

    [Fact]
    public void TheExportedGbxmlIsPostedZippedWithTheFormAndTheServersModelIdComesBack()
    {
        Document document = Open();
        string gbxml = ExportGbxml(document);
        Autodesk.Revit.AdWebServicesBase.GetInstance().SignIn("tester", TimeSpan.FromHours(1));
        Task<Request> served = ServeOnce(200, "{\"ModelId\": 42}");

        // "-1" goes out as an empty ModelId field, as the regex below checks, while "7" goes out
        // as 7.
        int modelId = Upload(gbxml, "-1");

        Request request = served.Result;
        Assert.Equal(42, modelId);
        Assert.Equal("/api/run", request.Path);
        Assert.StartsWith("Bearer ", request.Authorization);
        Assert.Contains("name=Title", request.Body);
        Assert.Matches("name=ModelId\\r\\n\\r\\n\\r\\n--", request.Body);
        // The zip starts at its local file header signature; through the Latin1 mapping, its index
        // in Body is also its offset in Raw.
        int zipStart = request.Body.IndexOf("PK\u0003\u0004", StringComparison.Ordinal);
        using var zip = new ZipArchive(new MemoryStream(request.Raw, zipStart, request.Raw.Length - zipStart));
        using var entry = new StreamReader(zip.GetEntry("analysis.xml").Open());
        // The room's name shows that the zipped file is the gbXML exported from the opened model.
        Assert.Contains("<Name>Waiting</Name>", entry.ReadToEnd());
    }

    [Fact]
    public void AServerErrorWithAMessageIsShownAndGivesNoModel()
    {
        string gbxml = ExportGbxml(Open());
        Task<Request> served = ServeOnce(400, "{\"message\": \"Access denied for this account\"}");

        // A 400 answer with a JSON message gives -1.
        Assert.Equal(-1, Upload(gbxml, "7"));
        Assert.Contains("name=ModelId\r\n\r\n7\r\n", served.Result.Body);
    }

    [Fact]
    public void GeneratingAgainForTheSameDocumentSendsItsStoredModelId()
    {
        Document document = Open();
        var helper = new EnergyAnalysis.Helpers.RevitApiHelper(m_session.UIApplication);
        helper.SaveModelName(document.Title);
        helper.SaveModelId(42);
        // The command uploads "<folder>\analysis.xml": the Windows path, a plain file name here.
        File.WriteAllText(helper.GetInsight360AnalysisFolderPath() + "\\analysis.xml", "<gbXML/>");
        string data = Directory.CreateTempSubdirectory().FullName;
        // The variable is set for the whole test process and isn't reset afterwards.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
        Directory.CreateDirectory(Path.Combine(data, "EnergyAnalysis"));
        File.WriteAllText(Path.Combine(data, "EnergyAnalysis", "tou.accepted"), "");
        Autodesk.Revit.AdWebServicesBase.GetInstance().SignIn("tester", TimeSpan.FromHours(1));
        Task<Request> served = ServeOnce(200, "{\"ModelId\": 42}");

        // The 42 in the sent form comes from SaveModelId, because the server's answer only arrives
        // after the request.
        Assert.Equal(Result.Succeeded, new GenerateInsightCommand().sendToInsight(m_session.UIApplication));
        Assert.Contains("name=ModelId\r\n\r\n42\r\n", served.Result.Body);
    }

    [Fact]
    public void AServerErrorThatIsNotJsonThrows()
    {
        string gbxml = ExportGbxml(Open());
        Task<Request> served = ServeOnce(500, "<html>gateway timeout</html>");

        Assert.ThrowsAny<Exception>(() => Upload(gbxml, "-1"));
        // Waiting lets the server task finish and close its listener before another test starts
        // its own.
        served.Wait();
    }

    [Fact]
    public void SelectingTheEnergySettingsReplacesTheSelection()
    {
        Document document = Open();
        m_session.Proxy.ActiveUIDocument.SelectedIds.Clear();
        m_session.Proxy.ActiveUIDocument.SelectedIds.Add(new ElementId(20));
        // The event args' constructor isn't public, so reflection creates them around a proxy that
        // holds the document.
        var args = (ExecutedEventArgs)Activator.CreateInstance(typeof(ExecutedEventArgs), BindingFlags.NonPublic | BindingFlags.Instance, null,
            new object[] { new ExecutedEventArgsProxy { ActiveDocument = document } }, null);

        foreach (EventHandler<ExecutedEventArgs> handler in m_session.Proxy.GetCommandHandlers("ID_SELECT_EAM_SETTINGS", 1))
            handler(m_session.UIApplication, args);

        // Room 20, selected beforehand, is gone: the handler replaces the selection instead of
        // adding to it.
        Assert.Equal(new[] { 50L }, m_session.Proxy.ActiveUIDocument.SelectedIds.Select(id => id.Value));
    }

    [Fact]
    public void SelectingTheEnergySettingsWithNoDocumentOpenDoesNothing()
    {
        var empty = new UIApplication(new Application());
        var args = (ExecutedEventArgs)Activator.CreateInstance(typeof(ExecutedEventArgs), BindingFlags.NonPublic | BindingFlags.Instance, null,
            new object[] { new ExecutedEventArgsProxy() }, null);

        foreach (EventHandler<ExecutedEventArgs> handler in m_session.Proxy.GetCommandHandlers("ID_SELECT_EAM_SETTINGS", 1))
            handler(empty, args);

        // Passes when the handler returns without error and that application still has no UI
        // document.
        Assert.Null(empty.ActiveUIDocument);
    }

    [Fact]
    public void ASurfacesPolyLoopOffItsPlaneFailsThePlanarityCheck()
    {
        // A roof surface whose fourth vertex is a foot above the plane of the other three.
        string point(string x, string y, string z) =>
            $"<CartesianPoint><Coordinate>{x}</Coordinate><Coordinate>{y}</Coordinate><Coordinate>{z}</Coordinate></CartesianPoint>";
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
        File.WriteAllText(path, "<gbXML xmlns=\"http://www.gbxml.org/schema\"><Campus><Surface id=\"su-1\"><PlanarGeometry><PolyLoop>"
            + point("0", "0", "10") + point("10", "0", "10") + point("10", "10", "10") + point("0", "10", "11")
            + "</PolyLoop></PlanarGeometry></Surface></Campus></gbXML>");
        // Single also fails when no check, or more than one, has this description.
        var check = PropertyTesting.GbxmlProps.GbxmlProperties.Single(p => p.Why.StartsWith("Every PlanarGeometry PolyLoop should be planar"));

        // One failure is expected, for the surface's off-plane loop.
        Assert.Single(check.Check(null, null, path));
    }
}
