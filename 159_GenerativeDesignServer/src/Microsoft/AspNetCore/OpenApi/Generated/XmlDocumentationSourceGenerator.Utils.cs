/*
 * Turns an example string from an XML doc comment into a JsonNode. Text that is valid JSON parses
 * as it is; any other text is retried as a JSON string literal. Null input, or text that fails
 * both attempts, gives null.
 */
#nullable enable
namespace Microsoft.AspNetCore.OpenApi.Generated;
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.AspNetCore.OpenApi.SourceGenerators, Version=10.0.0.0, Culture=neutral, PublicKeyToken=adb9793829ddae60", "10.0.0.0")]
internal static class JsonNodeExtensions
{
    public static global::System.Text.Json.Nodes.JsonNode? Parse(this string? json)
    {
        if (json is null)
        {
            return null;
        }
        try
        {
            return global::System.Text.Json.Nodes.JsonNode.Parse(json);
        }
        catch (global::System.Text.Json.JsonException)
        {
            try
            {
                // Wraps the text in quotes and escapes only its double quotes, so plain text like
                // hello becomes the JSON string "hello"; a backslash can still make this parse
                // throw.
                return global::System.Text.Json.Nodes.JsonNode.Parse($"\"{json.Replace("\"", "\\\"")}\"");
            }
            catch (global::System.Text.Json.JsonException)
            {
                return null;
            }
        }
    }
}
