using Newtonsoft.Json;

namespace Autodesk.ExtendedProperties.Model
{
    /// <summary>
    /// One resolved property: a typed value, unsupported by default, and a schema id formed from
    /// its key and version.
    /// </summary>
    public sealed class Property
    {
        public IPropertyValue Value
        {
            get;
            init;
        } = new UnsupportedPropertyValue();

        public string SchemaId { get; init; } = string.Empty;
    }
}
