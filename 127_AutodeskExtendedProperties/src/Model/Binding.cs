/*
 * Pairs an object filter with a schema id; it is built by VersionedBinding rather than read
 * directly.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Autodesk.ExtendedProperties.Model
{
    public sealed class Binding
    {
        public IObjectFilter IObjectFilter { get; init; } = new UnsupportedObjectFilter();
        public string SchemaId { get; init; } = string.Empty;
    }
}
