		using Autodesk.ADPSharedComponents;
		using ModelContextProtocol.Server;
		using UserInterfaceUtility.Framework;
 
 
 
 
 
 
 
		namespace Autodesk.MCP.Tools;
 
 
		using System.Threading;
 
 
 
 
 
 
 
		using ModelContextProtocol.Protocol;
		using McpServer = ModelContextProtocol.Server.McpServer;
 
 
 
 
 
 
 
		internal static class ToolServices {

		/// <summary>
/// Gets or sets the accessor to provide the main thread execution context
/// </summary>
internal static ApiContextAccessor? ApiContextAccessor { get; set; }

		/// <summary>
/// Holds MCP client information from 'clientInfo' in MCP setup.
		/// Uses AsyncLocal to ensure thread-safety in concurrent MCP requests.
		/// </summary>
						private static readonly AsyncLocal<McpClientInfo?> s_currentClientInfo = new()!;

						/// <summary>
				/// Gets or sets the current MCP client information for the calling context.
			/// </summary>
				internal static McpClientInfo? CurrentClientInfo
			{
					// AsyncLocal keeps a separate value per async flow. A value set while handling
					// one request follows that request's awaits and calls, but does not reach
					// other concurrent requests.
					get => s_currentClientInfo.Value;
			set => s_currentClientInfo.Value = value;
		}

/// <summary>
				/// Sets the client info from MCP server.
/// </summary>
/// <param name="server">The MCP server instance containing client info.</param>
internal static void SetClientInfoFromServer(McpServer? server)
		{
			// If the server or its ClientInfo is null, the current value is left as it was rather
			// than cleared.
			var clientInfo = server?.ClientInfo;
			if (clientInfo != null)
			{
				CurrentClientInfo = new McpClientInfo(
					Name: clientInfo.Name,
					Version: clientInfo.Version,
					Title: clientInfo.Title
				);
			}
		}

		/// <summary>
				/// Sets the client info from MCP server request context.
			/// </summary>
				/// <param name="context">The MCP request context containing server information.</param>
internal static void SetClientInfoFromContext(RequestContext<CallToolRequestParams> context)
		{
			// A null context is accepted and behaves the same as a missing server.
			SetClientInfoFromServer(context?.Server);
		}

		/// <summary>
				/// Gets an <see cref="ADPDataCollector"/> instance for tool execution analytics.
			/// </summary>
					internal static ADPDataCollector AdpDataCollector { get; } = new ADPDataCollector();

	}
