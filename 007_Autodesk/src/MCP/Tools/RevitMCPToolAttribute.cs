		namespace Autodesk.MCP.Tools;
		using System;

		/// <summary>
		/// Marks a class as an MCP tool and selects the MCP servers that expose it.
		/// </summary>
		[AttributeUsage(AttributeTargets.Class)]
		internal class RevitMCPToolAttribute : Attribute
		{
			/// <summary>
			/// Whether the tool is included in the Public MCP Server.
			/// </summary>
			public bool ForPublicServer { get; set; }

			/// <summary>
			/// Whether the tool is included in the Private MCP Server.
			/// </summary>
			public bool ForPrivateServer { get; set; }
		}
