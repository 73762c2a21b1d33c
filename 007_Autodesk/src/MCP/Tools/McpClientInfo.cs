		namespace Autodesk.MCP.Tools;
		/// <summary>
		/// Represents client information from the MCP protocol.
		/// </summary>
		internal record McpClientInfo(
				string Name,
				string Version,
				string? Title = null
		);
