using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using ModelContextProtocol.Protocol;

// Static helper that discovers all Raw MCP tools via cached reflection and dumps
// tool schemas in TSV and JSON format.
namespace Autodesk.MCP.Tools.Diagnostics
{
    /// <summary>
    /// Writes tool metadata to disk. Every dump method overwrites existing files at its target
    /// path.
    /// </summary>
    public static class McpToolsDumper
    {
        /// <summary>
        /// Shared by the protocol tool, the parameter list and the final output, so null members
        /// are dropped everywhere.
        /// </summary>
        private static readonly JsonSerializerOptions s_serializerOptions = new()
        {
            WriteIndented = true,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        };

        /// <summary>
        /// Discovers all tools from cached metadata and attempts instantiation
        /// to generate the full JSON schema for each tool.
        /// </summary>
        /// <returns>List of tool information.</returns>
        public static List<ToolDiscovery.ToolInfo> DiscoverAllTools()
        {
            // The list is materialised first because the loop below mutates each ToolInfo in
            // place.
            var tools = ToolDiscovery.DiscoverAll().ToList();

            // Try to instantiate each tool for full schema generation
            foreach (var tool in tools)
            {
                // A tool whose definition cannot be built keeps ProtocolTool and InputSchema
                // unset. The JSON dump then falls back to minimal fields, and the TSV HasSchema
                // column reports false.
                try
                {
                    var protocolTool = ToolsExposer.BuildToolDefinition(tool);
                    tool.ProtocolTool = protocolTool;
                    tool.InputSchema = protocolTool.InputSchema;
                }
                catch (TargetInvocationException) { /* Tool requires UIApplication */ }
                catch (MissingMethodException) { /* Protocol type unavailable */ }
            }

            // Returns a new list, so callers can change it without touching the list iterated
            // above.
            return tools.ToList();
        }

        /// <summary>
        /// Builds a JSON object for a single tool, including the MCP protocol metadata
        /// and Raw metadata properties.
        /// </summary>
        private static JsonObject BuildToolJsonEntry(ToolDiscovery.ToolInfo tool)
        {
            JsonObject node;
            if (tool.ProtocolTool != null)
            {
                node = JsonSerializer.SerializeToNode(tool.ProtocolTool, s_serializerOptions)!.AsObject();
            }
            else
            {
                // Fallback: build minimal tool definition from metadata
                node = new JsonObject
                {
                    ["name"] = tool.Name,
                    ["title"] = tool.Title,
                    ["description"] = tool.Description,
                };
            }

            // Append Raw metadata properties
            node["category"] = tool.Category;
            // These fields are appended after serialization, so they overwrite any protocol
            // property with the same name.
            node["isPublic"] = tool.IsPublic;
            node["isPrivate"] = tool.IsPrivate;
            node["className"] = tool.ClassName;
            node["methodName"] = tool.MethodName;
            node["parameters"] = JsonSerializer.SerializeToNode(tool.Parameters, s_serializerOptions);

            return node;
        }

        /// <summary>
        /// Dumps all tools to a TSV file with columns:
        /// Name, Title, Category, Description, IsPublic, IsPrivate, IsReadOnly, IsDestructive,
        /// IsIdempotent, IsOpenWorld, ClassName, MethodName, ParameterCount.
        /// </summary>
        public static void DumpToTsv(List<ToolDiscovery.ToolInfo> tools, string outputPath)
        {
            var tsvBuilder = new StringBuilder();
            // The header has 14 columns, including HasSchema, which the row below also writes.
            tsvBuilder.AppendLine("Name\tTitle\tCategory\tDescription\tPublic\tPrivate\tReadOnly\tDestructive\tIdempotent\tOpenWorld\tClassName\tMethodName\tParameterCount\tHasSchema");

            foreach (var tool in tools)
            {
                // Tabs and line breaks would split the row or shift columns. A lone "\r" is not
                // replaced.
                var cleanDescription = tool.Description
                    .Replace("\t", " ")
                    .Replace("\r\n", " ")
                    .Replace("\n", " ");

                // Only Description is cleaned. A tab or newline in Name, Title or Category would
                // still break the row layout.
                tsvBuilder.AppendLine(
                    $"{tool.Name}\t{tool.Title}\t{tool.Category}\t{cleanDescription}\t{tool.IsPublic}\t{tool.IsPrivate}" +
                    $"\t{tool.IsReadOnly}\t{tool.IsDestructive}\t{tool.IsIdempotent}\t{tool.IsOpenWorld}" +
                    $"\t{tool.ClassName}\t{tool.MethodName}\t{tool.Parameters.Count}\t{tool.InputSchema.HasValue}");
            }

            File.WriteAllText(outputPath, tsvBuilder.ToString(), Encoding.UTF8);
        }

        /// <summary>
        /// Dumps all tools to a single JSON file as an array.
        /// </summary>
        public static void DumpToJson(List<ToolDiscovery.ToolInfo> tools, string outputPath)
        {
            var arrayNode = new JsonArray();
            foreach (var tool in tools)
            {
                arrayNode.Add(BuildToolJsonEntry(tool));
            }

            string jsonContent = arrayNode.ToJsonString(s_serializerOptions);
            File.WriteAllText(outputPath, jsonContent, Encoding.UTF8);
        }

        /// <summary>
        /// Dumps each tool to its own individual JSON file.
        /// </summary>
        public static void DumpIndividualJsons(List<ToolDiscovery.ToolInfo> tools, string outputDirectory)
        {
            // CreateDirectory does nothing if the folder already exists.
            Directory.CreateDirectory(outputDirectory);

            foreach (var tool in tools)
            {
                var node = BuildToolJsonEntry(tool);
                string jsonContent = node.ToJsonString(s_serializerOptions);
                // The tool name becomes the file name, so two tools with the same name overwrite
                // each other's file.
                string fileName = Path.Combine(outputDirectory, $"{tool.Name}.json");
                File.WriteAllText(fileName, jsonContent, Encoding.UTF8);
            }
        }

        /// <summary>
        /// Runs full tool discovery and dumps results to TSV, JSON, and individual JSON files.
        /// </summary>
        /// <returns>Tuple of total tool count and the output directory path.</returns>
        public static (int totalTools, string outputDirectory) DumpAll(string outputDirectory)
        {
            // Uses local time to second precision. Two calls within the same second write into the
            // same folder.
            string timestamp = DateTime.Now.ToString("yyyyMMdd_HHmmss");
            string dumpDir = Path.Combine(outputDirectory, $"MCP_Tools_{timestamp}");
            Directory.CreateDirectory(dumpDir);

            // Discovery runs once, and all three outputs are built from the same list.
            var allTools = DiscoverAllTools();

            DumpToTsv(allTools, Path.Combine(dumpDir, "tools.tsv"));
            DumpToJson(allTools, Path.Combine(dumpDir, "tools.json"));
            DumpIndividualJsons(allTools, Path.Combine(dumpDir, "tools"));

            return (allTools.Count, dumpDir);
        }
    }
}
