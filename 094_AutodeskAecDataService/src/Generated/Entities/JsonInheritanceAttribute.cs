namespace Autodesk.AecDataService.Generated.Entities
{
    using System = global::System;

    /// <summary>Names a subtype and the discriminator value that selects it (read by JsonInheritanceConverter).</summary>
    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Interface, AllowMultiple = true)]
    public class JsonInheritanceAttribute : System.Attribute
    {
        public JsonInheritanceAttribute(string key, System.Type type)
        {
            Key = key;
            Type = type;
        }

        public string Key { get; }

        public System.Type Type { get; }
    }
}
