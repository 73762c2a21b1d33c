using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GenerativeDesignServer;

/// <summary>Names a subtype and the discriminator value that stands for it.</summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true)]
public class JsonInheritanceAttribute(string key, Type type) : Attribute
{
    public string Key { get; } = key;

    public Type Type { get; } = type;
}

/// <summary>
/// Writes the subtype's key in the discriminator property and reads the subtype it names; a key the
/// base type does not list is refused.
/// </summary>
public class JsonInheritanceConverter(string discriminatorName) : JsonConverter
{
    [ThreadStatic]
    private static bool _isReading;

    [ThreadStatic]
    private static bool _isWriting;

    public override bool CanConvert(Type objectType) => true;

    // The converter is inherited by the subtypes; these let the serializer handle the inner call itself.
    public override bool CanWrite
    {
        get
        {
            if (!_isWriting) return true;
            _isWriting = false;
            return false;
        }
    }

    public override bool CanRead
    {
        get
        {
            if (!_isReading) return true;
            _isReading = false;
            return false;
        }
    }

    public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
    {
        try
        {
            _isWriting = true;
            var json = JObject.FromObject(value!, serializer);
            var key = value!.GetType().GetCustomAttributes<JsonInheritanceAttribute>().FirstOrDefault(a => a.Type == value.GetType())?.Key ?? value.GetType().Name;
            json.AddFirst(new JProperty(discriminatorName, key));
            writer.WriteToken(json.CreateReader());
        }
        finally
        {
            _isWriting = false;
        }
    }

    public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
        var json = serializer.Deserialize<JObject>(reader);
        if (json == null) return null;
        var key = json.GetValue(discriminatorName)?.Value<string>();
        var type = objectType.GetCustomAttributes<JsonInheritanceAttribute>().FirstOrDefault(a => a.Key == key)?.Type
            ?? throw new JsonSerializationException($"'{key}' is no {discriminatorName} of {objectType.Name}");
        json.Remove(discriminatorName);
        try
        {
            _isReading = true;
            return serializer.Deserialize(json.CreateReader(), type);
        }
        finally
        {
            _isReading = false;
        }
    }
}
