		namespace Autodesk.MCP.Tools;
		using Microsoft.Extensions.DependencyInjection;
		using ModelContextProtocol.Protocol;
		using ModelContextProtocol.Server;
 
 
 
 
 
 
 
		using System.Collections.Generic;
		using System.Linq;
 
 
 
 
 
 
 
		/// <summary>
		/// Provides methods to expose all [RevitMCPTool]-decorated classes and methods
		/// as tools in the MCP server
		/// </summary>
		public static class ToolsExposer
		{
		#region Dynamic Tool Registration (via reflection)

		/// <summary>
			/// Registers all tools marked with ForPublicServer = true in the [RevitMCPTool] attribute.
			/// Uses reflection to discover tool types, then uses MCP SDK's WithTools() to register.
				/// </summary>
						/// <param name="builder">The MCP server builder to configure with public tools.</param>
		public static IMcpServerBuilder WithPublicTools(this IMcpServerBuilder builder)
		{
			// DiscoverAll yields one entry per tool method, so Distinct is needed to register each
			// class once. WithTools then registers the tool methods of each type.
			var publicToolTypes = ToolDiscovery.DiscoverAll()
				.Where(t => t.IsPublic)
				.Select(t => t.Type)
				.Distinct();

			builder.WithTools(publicToolTypes);
			return builder;
		}

		/// <summary>
								/// Registers all tools marked with ForPrivateServer = true in the [RevitMCPTool] attribute.
						/// Uses reflection to discover tool types, then uses MCP SDK's WithTools() to register.
						/// </summary>
						/// <param name="builder">The MCP server builder to configure with private tools.</param>
				public static IMcpServerBuilder WithPrivateTools(this IMcpServerBuilder builder)
		{
			// This uses the same filter as the public set but on ForPrivateServer. A class marked
			// for both servers lands in both sets.
			var privateToolTypes = ToolDiscovery.DiscoverAll()
				.Where(t => t.IsPrivate)
				.Select(t => t.Type)
				.Distinct();

			builder.WithTools(privateToolTypes);
			return builder;
		}

		/// <summary>
												/// Registers ALL tools with the MCP server using the MCP SDK's WithTools() method.
												/// This is the simplest approach that uses native MCP SDK tool registration.
										/// </summary>
										/// <param name="builder">The MCP server builder to configure with all tools.</param>
						public static IMcpServerBuilder WithAllTools(this IMcpServerBuilder builder)
		{
			// Both flags are ignored here, so a class with neither flag set is still registered.
			var allToolTypes = ToolDiscovery.DiscoverAll()
				.Select(t => t.Type)
				.Distinct();

			builder.WithTools(allToolTypes);
			return builder;
		}

		/// <summary>
																				/// Gets all public tool definitions for the tools/list handler.
																		/// Uses the MCP SDK's protocol types to create tool definitions with JSON schemas.
																/// </summary>
														/// <returns>An enumerable of Tool protocol objects for public tools.</returns>
										public static IEnumerable<Tool> GetPublicToolDefinitions()
		{
			// This is lazy: each enumeration rescans the assembly and builds fresh definitions,
			// while tool instances come from the cache.
			var publicTools = ToolDiscovery.DiscoverAll().Where(t => t.IsPublic);

			foreach (var toolInfo in publicTools)
			{
				yield return BuildToolDefinition(toolInfo);
			}
		}

		/// <summary>
																				/// Builds a Tool protocol definition from ToolInfo using the MCP SDK's protocol types.
					/// </summary>
				internal static Tool BuildToolDefinition(ToolDiscovery.ToolInfo toolInfo)
		{
			var toolInstance = GetOrCreateToolInstance(toolInfo.Type);
			var mcpTool = McpServerTool.Create(toolInfo.Method, toolInstance);
			return mcpTool.ProtocolTool;
		}

		#endregion

		/// <summary>
																																																																		/// Reused instances of tool types, cached per-type.
				/// </summary>
		private static readonly Dictionary<System.Type, object> s_toolInstanceCache = new();

		/// <summary>
		/// Gets or creates a cached instance of the specified tool type.
														/// </summary>
										private static object GetOrCreateToolInstance(System.Type toolType)
		{
			if (s_toolInstanceCache.TryGetValue(toolType, out var existing))
				return existing;

			// The type needs a public parameterless constructor, otherwise CreateInstance throws.
			// The one instance is shared by every tool method of that type.
			var instance = System.Activator.CreateInstance(toolType)!;
			s_toolInstanceCache[toolType] = instance;
			return instance;
				}
			}
