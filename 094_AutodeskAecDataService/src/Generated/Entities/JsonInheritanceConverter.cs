#pragma warning disable // Disable all warnings

namespace Autodesk.AecDataService.Generated.Entities
{
	using System = global::System;

	/// <summary>You can add your own JsonConverters.</summary>
	[System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.6.3.0 (NJsonSchema v11.5.2.0 (Newtonsoft.Json v13.0.0.0))")]
	public class JsonInheritanceConverter : Newtonsoft.Json.JsonConverter
	{
	    internal static readonly string DefaultDiscriminatorName = "discriminator";
	
	    private readonly string _discriminatorName;
	    [System.ThreadStatic]
	    private static bool _isReading;
	    [System.ThreadStatic]
	    private static bool _isWriting;
	
	    public JsonInheritanceConverter()
	    {
	        _discriminatorName = DefaultDiscriminatorName;
	    }
	
	    public JsonInheritanceConverter(string discriminatorName)
	    {
	        _discriminatorName = discriminatorName;
	    }
	
	    public string DiscriminatorName
	    {
	        get { return _discriminatorName; }
	    }
	
	    public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
	    {
	        try
	        {
	            _isWriting = true;
	
	            var jObject = Newtonsoft.Json.Linq.JObject.FromObject(value, serializer);
	            jObject.AddFirst(new Newtonsoft.Json.Linq.JProperty(_discriminatorName, GetSubtypeDiscriminator(value.GetType())));
	            writer.WriteToken(jObject.CreateReader());
	        }
	        finally
	        {
	            _isWriting = false;
	        }
	    }
	
	    public override bool CanWrite
	    {
	        get
	        {
	            if (_isWriting)
	            {
	                _isWriting = false;
	                return false;
	            }
	
	            return true;
	        }
	    }
	
	    public override bool CanRead
	    {
	        get
	        {
	            if (_isReading)
	            {
	                _isReading = false;
	                return false;
	            }
	
	            return true;
	        }
	    }
	
	    public override bool CanConvert(System.Type objectType)
	    {
	        return true;
	    }
	
	    public override object ReadJson(Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
	    {
	        var jObject = serializer.Deserialize<Newtonsoft.Json.Linq.JObject>(reader);
	        if (jObject == null)
	            return null;
	
	        var discriminator = jObject.GetValue(_discriminatorName);
	        string discriminatorValue = discriminator != null ? Newtonsoft.Json.Linq.Extensions.Value<string>(discriminator) : null;
	
	        var subtype = GetObjectSubtype(objectType, discriminatorValue);
	        var contract = serializer.ContractResolver.ResolveContract(subtype) as Newtonsoft.Json.Serialization.JsonObjectContract;
	        if (contract == null || System.Linq.Enumerable.All(contract.Properties, p => p.PropertyName != _discriminatorName))
	            jObject.Remove(_discriminatorName);
	
	        try
	        {
	            _isReading = true;
	            return serializer.Deserialize(jObject.CreateReader(), subtype);
	        }
	        finally
	        {
	            _isReading = false;
	        }
	    }
	
	    private System.Type GetObjectSubtype(System.Type objectType, string discriminator)
	    {
	        foreach (var attribute in System.Reflection.CustomAttributeExtensions.GetCustomAttributes<JsonInheritanceAttribute>(System.Reflection.IntrospectionExtensions.GetTypeInfo(objectType), true))
	        {
	            if (attribute.Key == discriminator)
	                return attribute.Type;
	        }
	
	        return objectType;
	    }
	
	    private string GetSubtypeDiscriminator(System.Type objectType)
	    {
	        foreach (var attribute in System.Reflection.CustomAttributeExtensions.GetCustomAttributes<JsonInheritanceAttribute>(System.Reflection.IntrospectionExtensions.GetTypeInfo(objectType), true))
	        {
	            if (attribute.Type == objectType)
	                return attribute.Key;
	        }
	
	        return objectType.Name;
	    }
	}

}

#pragma warning restore  // Enable all warnings
