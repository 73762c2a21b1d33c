/*
 * Registers tool classes on an MCP server builder by reflection. GetAllTools scans the executing
 * assembly for concrete classes implementing IMCPTool that carry RevitMCPToolAttribute.
 * WithPublicTools and WithPrivateTools each pass the classes whose matching flag is set to
 * WithTools. A class flagged for both goes to both servers, and a class without the attribute or
 * with neither flag is never registered.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Autodesk.Assistant.Tools;

public static class ToolsExposer
{
    public static IMcpServerBuilder WithPublicTools(this IMcpServerBuilder builder)
    {
        builder.WithTools(GetAllTools().Where((t) => t.Item2.ForPublicServer).Select((t) => t.Item1));

        return builder;
    }

    public static IMcpServerBuilder WithPrivateTools(this IMcpServerBuilder builder)
    {
        builder.WithTools(GetAllTools().Where((t) => t.Item2.ForPrivateServer).Select((t) => t.Item1));

        return builder;
    }

    private static IEnumerable<Tuple<Type, RevitMCPToolAttribute>> GetAllTools()
    {
        var toolType = typeof(Autodesk.Assistant.Tools.Tools.IMCPTool);

        var tools = Assembly.GetExecutingAssembly()
                      .GetTypes()
                      .Select((t) => new Tuple<Type, RevitMCPToolAttribute>(t, t.GetCustomAttribute<RevitMCPToolAttribute>()))
                      .Where((tup) => toolType.IsAssignableFrom(tup.Item1) && !tup.Item1.IsInterface && !tup.Item1.IsAbstract && tup.Item2 != null);

        return tools;
    }
}
