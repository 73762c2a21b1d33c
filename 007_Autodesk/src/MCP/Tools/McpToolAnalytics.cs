		using Autodesk.ADPSharedComponents;
		using UserInterfaceUtility.Framework;
 
 
 
 
 
 
 
		namespace Autodesk.MCP.Tools;
 
 
		using System.Collections.Generic;
		using System.Linq;

		/// <summary>
/// Helper class for tracking MCP tool usage analytics via ADP.
		/// </summary>
internal static class McpToolAnalytics
	{
		const string MCP_TOOL_EXECUTION_WAYPOINT = "Rvt.MCPToolExecution";

		/// <summary>
/// Track tool execution with ADP.
/// </summary>
/// <param name="toolName">The name of the tool that was executed.</param>
/// <param name="executionTimeMs">The execution time in milliseconds.</param>
/// <param name="success">Whether the tool execution was successful.</param>
/// <param name="clientInfo">The MCP client information from the caller.</param>
internal static void TrackToolExecution(string toolName, long executionTimeMs, bool success, McpClientInfo? clientInfo = null)
		{
			// The keys are fixed and distinct, so Add cannot collide. success is sent as "True" or
			// "False".
			var additionalParams = new Dictionary<string, string> {

				{ "Rvt.Attr.ToolName", toolName },
				{ "Rvt.Attr.ExecutionTimeMs", executionTimeMs.ToString() },
				{ "Rvt.Attr.Success", success.ToString() }
			};

			// Add MCP client info if available
			if (clientInfo != null)
			{
				additionalParams.Add("Rvt.Attr.McpClientName", clientInfo.Name);
				additionalParams.Add("Rvt.Attr.McpClientVersion", clientInfo.Version);
				// Title is optional, so an empty or missing one is left out rather than sent as an
				// empty attribute.
				if (!string.IsNullOrEmpty(clientInfo.Title))
				{
					additionalParams.Add("Rvt.Attr.McpClientTitle", clientInfo.Title);
				}
			}

			ToolServices.AdpDataCollector.CollectADPData (
				MCP_TOOL_EXECUTION_WAYPOINT,
				additionalParams
			);
		}
	}
