		namespace Autodesk.MCP.Tools;
		using System;
		using System.Collections.Generic;
		using System.ComponentModel;
		using System.Linq;
		using System.Reflection;
		using System.Text.Json;
		using System.Text.Json.Serialization;
		using ModelContextProtocol.Protocol;
		using ModelContextProtocol.Server;
 
 
 
 
 
 
 
		using Autodesk.MCP.Tools.Tools;

		/// <summary>
/// Provides reflection-based discovery of tools in the Autodesk.MCP.Tools assembly.
/// Finds all classes and methods decorated with MCP attributes.
		/// </summary>
public static class ToolDiscovery
	{
		/// <summary>
/// Discovers all MCP tools in the specified assembly (or current assembly if not specified).
		/// </summary>
/// <param name="assembly">The assembly to scan for tools. If null, uses the executing assembly.</param>
	/// <returns>An enumerable of ToolInfo objects describing discovered tools.</returns>
public static IEnumerable<ToolInfo> DiscoverAll(Assembly? assembly = null)
		{
			// Each call rescans the assembly. This is an iterator, so nothing runs until the
			// result is enumerated.
			assembly ??= Assembly.GetExecutingAssembly();

			// Get the IMCPTool interface type for checking assignability
			var toolInterface = typeof(IMCPTool);

			// Get all types that implement IMCPTool
			foreach (var type in GetLoadableTypes(assembly))
			{
				// Skip interfaces and abstract classes
				if (type.IsInterface || type.IsAbstract)
					continue;

				// Check if the type implements IMCPTool interface
				if (!toolInterface.IsAssignableFrom(type))
					continue;

				// Check if the type has the [RevitMCPTool] attribute
				var classAttr = type.GetCustomAttribute<RevitMCPToolAttribute>();
				// A class is only a tool if it is concrete, implements IMCPTool and carries
				// [RevitMCPTool]. Failing any one check drops it silently.
				if (classAttr == null)
					continue;

			// Get all methods with [McpServerTool] attribute
				foreach (var method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
			{
				// Only public instance methods are searched, so a static [McpServerTool] method is
				// never found. One ToolInfo is yielded per method, so a class with several tools
				// appears several times.
				var mcpToolAttr = method.GetCustomAttribute<McpServerToolAttribute>();
				if (mcpToolAttr == null)
					continue;

				yield return new ToolInfo
					{
						Type = type,
					ClassAttribute = classAttr,
					Method = method,
					MethodAttribute = mcpToolAttr
				};
			}
			}
		}

		/// <summary>
/// Gets types from an assembly, handling ReflectionTypeLoadException gracefully.
/// Returns only types that loaded successfully, ignoring types that failed to
/// load due to missing dependencies or other issues.
/// </summary>
		public static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
	{
				// ex.Types holds null for each type that failed to load. Filtering those out keeps
				// the rest of the assembly usable when one dependency is missing.
				try
				{
				return assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException ex)
				{
				// Return only the types that loaded successfully
				return ex.Types.Where(t => t != null)!;
				}
		}

		/// <summary>
/// Converts a .NET type to its JSON Schema type string representation.
		/// </summary>
public static string GetJsonSchemaType(Type type)
		{
			// Handle nullable types
			var underlyingType = Nullable.GetUnderlyingType(type) ?? type;

			// Nullable<T> has already been unwrapped, so int? yields "integer" just like int.
			if (underlyingType == typeof(string))
				return "string";
			// Only these integer types map to "integer". sbyte, char and the other unsigned types
			// fall through to "object".
			if (underlyingType == typeof(int) || underlyingType == typeof(long) ||
				underlyingType == typeof(short) || underlyingType == typeof(byte))
				return "integer";
			if (underlyingType == typeof(double) || underlyingType == typeof(float) ||
				underlyingType == typeof(decimal))
				return "number";
			if (underlyingType == typeof(bool))
				return "boolean";
			// Only arrays and concrete List<T> map to "array". IEnumerable<T>, IList<T> and other
			// collections are reported as "object".
			if (underlyingType.IsArray || (underlyingType.IsGenericType &&
				underlyingType.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)))
				return "array";
			// Enums are reported as "string", not "integer".
			if (underlyingType.IsEnum)
				return "string";

			return "object";
		}

		/// <summary>
/// Gets a human-readable type name for display purposes.
		/// </summary>
public static string GetFriendlyTypeName(Type type)
		{
			// Generic names drop the arity suffix and recurse into their arguments. For example,
			// "List`1" of String becomes "List<string>" and Nullable of Int32 becomes
			// "Nullable<int>".
			if (type.IsGenericType)
			{
				var args = string.Join(", ", type.GetGenericArguments().Select(GetFriendlyTypeName));
				var name = type.Name;
				var backtickIndex = name.IndexOf('`');
				if (backtickIndex > 0)
					name = name.Substring(0, backtickIndex);
				return $"{name}<{args}>";
			}

			// Only these six names are shortened. Arrays keep the runtime name, such as
			// "String[]", and types like Decimal are returned unchanged.
			return type.Name switch
			{
				"String" => "string",
				"Int32" => "int",
				"Int64" => "long",
				"Boolean" => "bool",
				"Double" => "double",
				"Single" => "float",
				_ => type.Name
			};
		}

		/// <summary>
								/// Gets the parameter description from the Description attribute.
								/// </summary>
public static string GetParameterDescription(ParameterInfo param)
		{
			var descAttr = param.GetCustomAttribute<DescriptionAttribute>();
				// A parameter without [Description] yields an empty string, never null.
				return descAttr?.Description ?? "";
		}

	/// <summary>
/// Contains metadata about a discovered MCP tool.
	/// </summary>
public class ToolInfo
	{
			/// <summary>
			/// This is filled on the first read of Parameters and reused afterwards, so the
			/// method's parameters are reflected over only once.
			/// </summary>
			private List<ParameterMetadata>? _parameters;

			/// <summary>
/// The type containing the tool method.
			/// </summary>
	[JsonIgnore]
		public required Type Type { get; init; }

		/// <summary>
/// The class attribute marking this as a tool class (contains IsPublic/IsPrivate).
		/// </summary>
[JsonIgnore]
		internal RevitMCPToolAttribute ClassAttribute { get; init; } = null!;

			/// <summary>
/// The method implementing the tool.
			/// </summary>
	[JsonIgnore]
		public required MethodInfo Method { get; init; }

		/// <summary>
								/// The method attribute containing MCP tool metadata.
								/// </summary>
						[JsonIgnore]
				public required McpServerToolAttribute MethodAttribute { get; init; }

				/// <summary>
								/// The tool name (from McpServerTool attribute or derived from method name).
								/// </summary>
				[JsonPropertyName("name")]
				public string Name => MethodAttribute.Name ?? Method.Name;

			/// <summary>
								/// The tool title/display name.
								/// </summary>
				[JsonPropertyName("title")]
				public string Title => MethodAttribute.Title ?? MethodAttribute.Name ?? Method.Name;

				/// <summary>
								/// The tool description (from Description attribute).
								/// </summary>
				[JsonPropertyName("description")]
				public string Description
			{
					get
				{
							// This is read on every access and not cached. A method without
							// [Description] gives an empty string.
							var descAttr = Method.GetCustomAttribute<DescriptionAttribute>();
							return descAttr?.Description ?? "";
					}
			}


			/// <summary>
				/// Whether this tool is included in the Public MCP Server.
			/// </summary>
				[JsonPropertyName("isPublic")]
			public bool IsPublic => ClassAttribute.ForPublicServer;

					/// <summary>
				/// Whether this tool is included in the Private MCP Server.
				/// </summary>
				[JsonPropertyName("isPrivate")]
					public bool IsPrivate => ClassAttribute.ForPrivateServer;

					/// <summary>
								/// Whether this tool only reads data without modifying the model.
								/// </summary>
									[JsonPropertyName("isReadOnly")]
					public bool IsReadOnly => MethodAttribute.ReadOnly;

					/// <summary>
								/// Whether this tool may perform destructive/irreversible updates.
								/// </summary>
									[JsonPropertyName("isDestructive")]
					public bool IsDestructive => MethodAttribute.Destructive;

					/// <summary>
								/// Whether calling this tool multiple times with the same arguments has no additional effect.
								/// </summary>
									[JsonPropertyName("isIdempotent")]
					public bool IsIdempotent => MethodAttribute.Idempotent;

					/// <summary>
								/// Whether this tool interacts with an open-ended external system.
								/// </summary>
									[JsonPropertyName("isOpenWorld")]
					public bool IsOpenWorld => MethodAttribute.OpenWorld;

				/// <summary>
										/// The C# class name containing this tool.
							/// </summary>
				[JsonPropertyName("className")]
					public string ClassName => Type.Name;

						/// <summary>
												/// The C# method name implementing this tool.
											/// </summary>
					[JsonPropertyName("methodName")]
						public string MethodName => Method.Name;

					/// <summary>
										/// The category derived from the namespace (e.g., "Categories", "Families").
						/// </summary>
						[JsonPropertyName("category")]
						public string Category => GetCategoryFromNamespace();

	/// <summary>
				/// The JSON Schema describing the tool's input parameters.
					/// Set by the ToolsListHandler.
					/// </summary>
		[JsonPropertyName("inputSchema")]
			[JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
									public JsonElement? InputSchema { get; set; }

								/// <summary>
				/// Reference to the cached protocol tool definition.
				/// </summary>
							[JsonIgnore]
				public Tool? ProtocolTool { get; set; }

				/// <summary>
								/// Human-readable parameter metadata with type names and descriptions.
								/// </summary>
				[JsonPropertyName("parameters")]
				public List<ParameterMetadata>? Parameters => _parameters ??= BuildParameterMetadata();

		private List<ParameterMetadata> BuildParameterMetadata()
		{
			// CancellationToken parameters are already excluded by ToolParameters. A parameter
			// counts as required exactly when it has no default value.
			return ToolParameters.Select(p => new ParameterMetadata
			{
				Name = p.Name ?? "",
				Type = GetFriendlyTypeName(p.ParameterType),
				JsonType = GetJsonSchemaType(p.ParameterType),
				Description = GetParameterDescription(p),
				IsRequired = !p.HasDefaultValue
			}).ToList();
		}

		/// <summary>
								/// Method parameters.
								/// </summary>
						[JsonIgnore]
				public IEnumerable<ParameterInfo> ToolParameters => Method.GetParameters()
				.Where(p => p.ParameterType.Name != "CancellationToken");

		private string GetCategoryFromNamespace()
		{
			var ns = Type.Namespace ?? "";
			const string prefix = "Autodesk.MCP.Tools.Tools";

			// Namespaces outside the tools root, and the root namespace itself, are both placed
			// under "General".
			if (!ns.StartsWith(prefix))
				return "General";
			if (ns.Length <= prefix.Length)
				return "General";

			// This skips the prefix and the dot after it, then keeps only the first segment. For
			// example, "Autodesk.MCP.Tools.Tools.Families.Types" gives "Families".
			var suffix = ns.Substring(prefix.Length + 1);
			var dotIndex = suffix.IndexOf('.');
			if (dotIndex > 0)
			return suffix.Substring(0, dotIndex);
			return suffix;
		}
			}

	/// <summary>
				/// Human-readable metadata for a tool parameter.
				/// Provides both simplified type names for display and JSON Schema type strings.
				/// </summary>
public class ParameterMetadata
	{
			/// <summary>
				/// Parameter name.
			/// </summary>
				[JsonPropertyName("name")]
			public string Name { get; set; } = "";

				/// <summary>
				/// Human-readable type name as it appears in code (e.g., "string", "int", "bool", "List&lt;string&gt;").
				/// </summary>
					[JsonPropertyName("type")]
				public string Type { get; set; } = "";

				/// <summary>
								/// JSON Schema type representation (e.g., "string", "integer", "boolean", "array").
								/// </summary>
				[JsonPropertyName("jsonType")]
				public string JsonType { get; set; } = "";

				/// <summary>
								/// Parameter description from Description attribute.
								/// </summary>
				[JsonPropertyName("description")]
					public string Description { get; set; } = "";

						/// <summary>
												/// Whether this parameter is required (has no default value).
												/// </summary>
							[JsonPropertyName("isRequired")]
					public bool IsRequired { get; set; }
			}
}
