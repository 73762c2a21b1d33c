/*
 * Runs the private MCP server in process with the tools registered by WithPrivateTools and drives
 * it from an MCP client over two in-memory pipes. The server works against a document opened from
 * a JSON file. InitializeAsync writes and opens that document, sets the tools' API context
 * accessor, then starts the server and connects the client; DisposeAsync undoes these in reverse.
 * Every tool call goes through Call, which runs the host's external events while it waits. The
 * tests cover tool listing, element data, selection, text and numeric schedule filters, and error
 * results.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Pipelines;
using System.Linq;
using System.Threading.Tasks;
using Autodesk.MCP.Tools;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using ModelContextProtocol.Client;
using ModelContextProtocol.Protocol;
using UserInterfaceUtility.Framework;
using Xunit;

// External events and the tools' API context are process-wide in the host, so these tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The private MCP server with the tools 007 registers, reached by an MCP client over in-memory pipes.</summary>
public sealed class PrivateServerTests : IAsyncLifetime
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own application and
    /// document.
    /// </summary>
    private readonly UIApplication m_uiApp = new UIApplication(new Application());
    private IHost m_server;
    private McpClient m_client;

    public async Task InitializeAsync()
    {
        string path = Path.Combine(Path.GetTempPath(), $"007-tests-{Guid.NewGuid():N}.json");
        // The document holds a plan view and a level, both named Level 1. It has wall 10 of type
        // 20 on level 2 with Mark W1 and Length 12.5, type 20 named Generic 200, and door 30 with
        // mark D1 and Width 3.0. No element has id 99, which the tests use as a missing id.
        File.WriteAllText(path, "{\"title\": \"Tools\", \"elements\": [" +
            "{\"id\": 1, \"class\": \"ViewPlan\", \"category\": \"OST_Views\", \"name\": \"Level 1\"}," +
            "{\"id\": 2, \"class\": \"Level\", \"category\": \"OST_Levels\", \"name\": \"Level 1\"}," +
            "{\"id\": 10, \"category\": \"OST_Walls\", \"name\": \"Basic Wall\", \"typeId\": 20, \"levelId\": 2, \"parameters\": {\"Mark\": \"W1\", \"Length\": 12.5}}," +
            "{\"id\": 20, \"class\": \"ElementType\", \"category\": \"OST_Walls\", \"name\": \"Generic 200\"}," +
            "{\"id\": 30, \"category\": \"OST_Doors\", \"name\": \"Door\", \"parameters\": {\"ALL_MODEL_MARK\": \"D1\", \"Width\": 3.0}}]}");
        // The document must be open and active before any tool runs, since the tests read it
        // through ActiveUIDocument.
        m_uiApp.OpenAndActivateDocument(path);
        // A fresh accessor is set before the server starts so that tool calls find it;
        // DisposeAsync destroys it.
        ToolServices.ApiContextAccessor = new ApiContextAccessor(new AddInId(Guid.NewGuid()));

        // Two one-way pipes: the server reads clientToServer and writes serverToClient, and the
        // client uses the opposite ends.
        var clientToServer = new Pipe();
        var serverToClient = new Pipe();
        HostApplicationBuilder builder = Host.CreateApplicationBuilder();
        builder.Logging.ClearProviders();
        builder.Services.AddMcpServer()
            .WithStreamServerTransport(clientToServer.Reader.AsStream(), serverToClient.Writer.AsStream())
            .WithPrivateTools();
        m_server = builder.Build();
        await m_server.StartAsync();
        // The server is started first so the client has a live peer on the pipes when it connects.
        m_client = await McpClient.CreateAsync(new StreamClientTransport(clientToServer.Writer.AsStream(), serverToClient.Reader.AsStream()));
    }

    public async Task DisposeAsync()
    {
        // Teardown runs in reverse order: the client goes first, then the server stops and is
        // disposed, and the accessor is destroyed last.
        await m_client.DisposeAsync();
        await m_server.StopAsync();
        m_server.Dispose();
        ToolServices.ApiContextAccessor.Destroy();
    }

    /// <summary>Calls a tool, running the host's pending external events until it answers, as the host does when idle.</summary>
    private async Task<(bool IsError, string Text)> Call(string tool, Dictionary<string, object> arguments)
    {
        // AsTask turns the call into a Task so the loop can poll IsCompleted while it pumps
        // events.
        Task<CallToolResult> call = m_client.CallToolAsync(tool, arguments).AsTask();
        // After 30 seconds the loop stops pumping, and the await below keeps waiting on the call
        // as it stands.
        DateTime end = DateTime.UtcNow.AddSeconds(30);
        while (!call.IsCompleted && DateTime.UtcNow < end)
        {
            // Each pass runs the external events queued since the last pass, then yields 10 ms so
            // the server's pipe I/O can continue.
            ExternalEvent.RunPending(m_uiApp);
            await Task.Delay(10);
        }
        CallToolResult result = await call;
        // IsError is nullable, and only true counts as an error. Text blocks are joined with
        // newlines, and other content kinds are dropped.
        return (result.IsError == true, string.Join("\n", result.Content.OfType<TextContentBlock>().Select(c => c.Text)));
    }

    [Fact]
    public async Task ListsThePrivateToolsAndAnswersFromTheDocument()
    {
        IList<McpClientTool> tools = await m_client.ListToolsAsync();

        // The expected names come from discovery over the tools' own assembly, so the check
        // follows the tool set rather than a fixed list. Both sides are sorted because listing
        // order is not compared.
        var expected = ToolDiscovery.DiscoverAll(typeof(ToolDiscovery).Assembly).Where(t => t.IsPrivate).Select(t => t.Name).OrderBy(n => n);
        Assert.Equal(expected, tools.Select(t => t.Name).OrderBy(n => n));
        Assert.Contains("get_element_data", expected);

        // Id 10 is the wall and id 99 is missing. The missing id yields an "Element not found"
        // entry rather than making the whole call an error.
        var data = await Call("get_element_data", new Dictionary<string, object>
        {
            ["elementIds"] = new[] { 10L, 99L },
            ["outputOptions"] = new Dictionary<string, object> { ["BasicElementInfo"] = true, ["ParametersOutputType"] = "SpecificParameters", ["SpecificParameters"] = new[] { "Mark" } }
        });
        Assert.False(data.IsError, data.Text);
        Assert.Contains("Retrieved 2 out of 3 data points", data.Text);
        Assert.Contains("\"typeName\":\"Generic 200\"", data.Text.Replace("\\u0022", "\""));
        Assert.Contains("\"levelName\":\"Level 1\"", data.Text.Replace("\\u0022", "\""));
        Assert.Contains("\"value\":\"W1\"", data.Text.Replace("\\u0022", "\""));
        Assert.Contains("Element not found", data.Text);

        // Only existing ids are selected, so 10 is selected and 99 is skipped without an error,
        // unlike the call with 99 alone.
        var selected = await Call("select_elements", new Dictionary<string, object> { ["elementIds"] = new[] { 10L, 99L } });
        Assert.False(selected.IsError, selected.Text);
        Assert.Contains("Selected 1 element(s).", selected.Text);
        Assert.Equal(new[] { 10L }, m_uiApp.ActiveUIDocument.Selection.GetElementIds().Select(id => id.Value));
    }

    [Fact]
    public async Task ANumberForATextFieldFiltersTheScheduleAsText()
    {
        Document doc = m_uiApp.ActiveUIDocument.Document;
        ViewSchedule schedule;
        // The schedule is created and its field added inside a transaction, because model changes
        // need an open transaction.
        using (var t = new Transaction(doc, "Schedule"))
        {
            t.Start();
            schedule = ViewSchedule.CreateSchedule(doc, new ElementId(BuiltInCategory.OST_Doors));
            schedule.Definition.AddField(schedule.Definition.GetSchedulableFields().First(f => f.GetName(doc) == "ALL_MODEL_MARK"));
            t.Commit();
        }

        // "10" is a door mark here, though the wall's id is 10.
        var added = await Call("add_schedule_filters", new Dictionary<string, object>
        {
            ["scheduleId"] = schedule.Id.Value,
            ["filterFields"] = new[] { new Dictionary<string, object> { ["fieldName"] = "ALL_MODEL_MARK", ["filterType"] = "Equal", ["value"] = "10" } }
        });
        Assert.False(added.IsError, added.Text);
        ScheduleFilter filter = schedule.Definition.GetFilter(0);
        // Without isNumeric, "10" stays a string filter; it is not read as a number or as the
        // wall's id.
        Assert.True(filter.IsStringValue);
        Assert.Equal("10", filter.GetStringValue());
    }

    [Fact]
    public async Task ANumericScheduleFilterReadsADecimalPointInAnyCulture()
    {
        Document doc = m_uiApp.ActiveUIDocument.Document;
        ViewSchedule schedule;
        using (var t = new Transaction(doc, "Schedule"))
        {
            t.Start();
            schedule = ViewSchedule.CreateSchedule(doc, new ElementId(BuiltInCategory.OST_Doors));
            schedule.Definition.AddField(schedule.Definition.GetSchedulableFields().First(f => f.GetName(doc) == "Width"));
            t.Commit();
        }

        // A host running in German, where the comma is the decimal separator.
        CultureInfo culture = CultureInfo.DefaultThreadCurrentCulture;
        // The process-wide default culture is changed, not just this thread's, because the tool's
        // work may run on other threads. The old value comes back in finally.
        CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
        try
        {
            var added = await Call("add_schedule_filters", new Dictionary<string, object>
            {
                ["scheduleId"] = schedule.Id.Value,
                ["filterFields"] = new[] { new Dictionary<string, object> { ["fieldName"] = "Width", ["filterType"] = "GreaterThan", ["value"] = "2.5", ["isNumeric"] = true } }
            });
            Assert.False(added.IsError, added.Text);
        }
        finally
        {
            CultureInfo.DefaultThreadCurrentCulture = culture;
        }
        // "2.5" with a decimal point is read as 2.5 under de-DE, not as 25.
        Assert.Equal(2.5, schedule.Definition.GetFilter(0).GetDoubleValue());
    }

    [Fact]
    public async Task ABadArgumentGivesTheToolsErrorResult()
    {
        // An empty id list is refused before any document work, and the refusal comes back as an
        // error result, not an exception.
        var noIds = await Call("get_element_data", new Dictionary<string, object> { ["elementIds"] = Array.Empty<long>() });
        Assert.True(noIds.IsError);
        Assert.Contains("No elements to get information for.", noIds.Text);

        // The check that fails inside the host's API context comes back the same way.
        var missing = await Call("select_elements", new Dictionary<string, object> { ["elementIds"] = new[] { 99L } });
        // With only missing ids, nothing can be selected, so this call is an error, unlike the
        // mixed call earlier.
        Assert.True(missing.IsError);
        Assert.Contains("None of the provided element Ids exist in the document.", missing.Text);
    }
}
