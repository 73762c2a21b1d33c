/*
 * Builds a value schema around a type id, given either as text or as a plain value type through
 * ToTypeId. The parameterless constructor is the one JSON reading uses.
 */
using Newtonsoft.Json;

namespace GenerativeDesignServer;

public partial class ValueSchema
{
    [JsonConstructor]
    public ValueSchema()
    {
    }

    public ValueSchema(string typeId)
    {
        TypeId = typeId;
    }

    public ValueSchema(ForgeDataSchemaType type) : this(type.ToTypeId())
    {
    }
}

public enum ValueSchemaContext
{
    Single,
    List
}

/// <summary>The plain value types, named by their schema type ids.</summary>
public enum ForgeDataSchemaType
{
    String,
    Number,
    Boolean,
    Int32,
    Int64
}

public static class ForgeDataSchemaTypeExtensions
{
    /// <summary>
    /// Number gives "Float64" and Boolean gives "Bool"; every other member gives its own name, so
    /// Int64 gives "Int64".
    /// </summary>
    public static string ToTypeId(this ForgeDataSchemaType type) => type switch
    {
        ForgeDataSchemaType.Number => "Float64",
        ForgeDataSchemaType.Boolean => "Bool",
        _ => type.ToString()
    };
}
