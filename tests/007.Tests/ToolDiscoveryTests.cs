/*
 * Declares demo tool classes in a namespace below Autodesk.MCP.Tools.Tools, so that
 * ToolDiscovery.DiscoverAll can be checked against this test assembly. Only concrete classes that
 * both implement IMCPTool and carry RevitMCPTool contribute tools. From those classes, only public
 * instance methods marked McpServerTool count. IsPrivate and IsPublic follow the attribute's
 * flags. Category is the namespace part right after Tools.Tools, so Nested is not part of it.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.MCP.Tools;
using Autodesk.MCP.Tools.Tools;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;
using Xunit;

namespace Autodesk.MCP.Tools.Tools.Demo.Nested
{
    [RevitMCPTool(ForPrivateServer = true)]
    public class PrivateDemoTool : IMCPTool
    {
        public string ToolName => "private_demo";
        public Dictionary<string, object> Execute(UIApplication uiApp) => null;
        [McpServerTool(Name = "first")] public string First() => "";
        [McpServerTool(Name = "second")] public string Second() => "";
        /// <summary>
        /// Static, so it is not discovered even though it is marked.
        /// </summary>
        [McpServerTool(Name = "static_one")] public static string StaticOne() => "";
        public string NotATool() => "";
    }

    [RevitMCPTool(ForPublicServer = true)]
    public class PublicDemoTool : IMCPTool
    {
        public string ToolName => "public_demo";
        public Dictionary<string, object> Execute(UIApplication uiApp) => null;
        [McpServerTool(Name = "public_only")] public string PublicOnly() => "";
    }

    /// <summary>
    /// Has no RevitMCPTool attribute, so discovery skips it.
    /// </summary>
    public class UnmarkedDemoTool : IMCPTool
    {
        public string ToolName => "unmarked";
        public Dictionary<string, object> Execute(UIApplication uiApp) => null;
        [McpServerTool(Name = "unmarked")] public string Unmarked() => "";
    }

    /// <summary>
    /// Abstract, so it is skipped despite the attribute.
    /// </summary>
    [RevitMCPTool(ForPrivateServer = true)]
    public abstract class AbstractDemoTool : IMCPTool
    {
        public string ToolName => "abstract";
        public Dictionary<string, object> Execute(UIApplication uiApp) => null;
        [McpServerTool(Name = "abstract")] public string Abstract() => "";
    }

    /// <summary>
    /// Marked, but it does not implement IMCPTool, so it is skipped.
    /// </summary>
    [RevitMCPTool(ForPrivateServer = true)]
    public class NotAnMcpTool
    {
        [McpServerTool(Name = "not_a_tool")] public string NotATool() => "";
    }
}

public class ToolDiscoveryTests
{
    [Fact]
    public void OnlyMarkedConcreteToolClassesCountWithTheirPublicInstanceMethods()
    {
        var tools = ToolDiscovery.DiscoverAll(typeof(ToolDiscoveryTests).Assembly).ToDictionary(t => t.Name);

        // Only the three methods that pass every rule are found.
        Assert.Equal(new[] { "first", "public_only", "second" }, tools.Keys.OrderBy(n => n));
        Assert.True(tools["first"].IsPrivate);
        Assert.False(tools["first"].IsPublic);
        Assert.True(tools["public_only"].IsPublic);
        Assert.False(tools["public_only"].IsPrivate);
        Assert.Equal("Demo", tools["second"].Category);
    }
}
