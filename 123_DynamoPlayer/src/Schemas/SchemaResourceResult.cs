using System.Collections.Generic;
using Json.Schema;

namespace DynamoPlayer.Schemas
{
    /// <summary>The type schemas for API consumers: how to use them, examples, the schemas by type id, and .NET type names to type ids.</summary>
    public record SchemaResourceResult(
        string Description,
        string Usage,
        Dictionary<string, object> Examples,
        Dictionary<string, JsonSchema> Schemas,
        Dictionary<string, string> DotNetTypeIds);
}
