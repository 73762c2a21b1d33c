/*
 * Sends pane messages through MessageProcessor as the pane callback would and checks the answers:
 * an MCP request routed by server id to a private server, names that are refused, and the theme
 * colour following the host unless a debug mode forces light.
 */
using System.Text.Json;
using System.Threading.Tasks;
using Autodesk.ADPDesktopSDK;
using Autodesk.Assistant.Application.PrivateMcpServer;
using Autodesk.Assistant.Application.UserInterface;
using Autodesk.Revit.UI;
using Xunit;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

// The server registry, the theme and the debug modes are process-wide, so these tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The messages the assistant's web pane sends, as its panel callback hands them to MessageProcessor.</summary>
public class PaneMessageTests
{
    /// <summary>
    /// A new processor per message; PreprocessMessage must accept the name and payload before
    /// handleMessage produces the answer.
    /// </summary>
    private static async Task<object> Send(string message, string json)
    {
        var processor = new MessageProcessor();
        Assert.True(processor.PreprocessMessage(message, new JsonValue((object)JsonDocument.Parse(json).RootElement)));
        return await processor.handleMessage();
    }

    [Fact]
    public async Task AnMcpRequestGoesThroughTheServerRegistryToThePrivateServer()
    {
        var server = new CustomTransportServer();
        // Started before registering, and stopped in finally whether or not the checks pass.
        server.StartServer();
        // Registered under "pane-test", the serverId the message names.
        Autodesk.Assistant.ServerRegistry.ServerRegistry.Instance.AddCustomServer("pane-test", "Pane test", server);
        try
        {
            // A JSON-RPC tools/list request with id 7; the answer is the server's reply as a
            // string.
            object answer = await Send("mcpExecute", "{\"serverId\": \"pane-test\", \"request\": {\"jsonrpc\": \"2.0\", \"id\": 7, \"method\": \"tools/list\"}}");

            using JsonDocument reply = JsonDocument.Parse(Assert.IsType<string>(answer));
            // The reply echoes the request id.
            Assert.Equal(7, reply.RootElement.GetProperty("id").GetInt32());
            Assert.Contains(reply.RootElement.GetProperty("result").GetProperty("tools").EnumerateArray(),
                tool => tool.GetProperty("name").GetString() == "get_element_data");
        }
        finally
        {
            server.StopServer();
        }
    }

    [Fact]
    public void UnknownMessagesAndProductCommandsAreNotHandled()
    {
        // Names match case-sensitively: "MCPEXECUTE" is refused where "mcpExecute" is accepted;
        // product commands are not handled here either.
        Assert.False(new MessageProcessor().PreprocessMessage("MCPEXECUTE", new JsonValue()));
        Assert.False(new MessageProcessor().PreprocessMessage("product_command", new JsonValue()));
    }

    [Fact]
    public async Task TheThemeFollowsTheHostUnlessTheDebugModeForcesLight()
    {
        // A process-wide setting, reset to Light in finally.
        UIThemeManager.CurrentTheme = UITheme.Dark;
        try
        {
            // A dark host gives "dark-blue"; with the debug mode on, "light-gray" regardless.
            Assert.Equal("dark-blue", ((Theme)await Send("theme", "{}")).color);
            RevitApplication.DebugModes.Add("Force_Assistant_Light_Mode");
            Assert.Equal("light-gray", ((Theme)await Send("theme", "{}")).color);
        }
        finally
        {
            RevitApplication.DebugModes.Remove("Force_Assistant_Light_Mode");
            UIThemeManager.CurrentTheme = UITheme.Light;
        }
    }
}
