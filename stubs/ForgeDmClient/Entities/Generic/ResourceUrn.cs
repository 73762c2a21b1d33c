// Stand-in for the vendor's data-management client: ResourceUrn, a URN and the resource name after its last ':'.
namespace Autodesk.Forge.Dm.Client.Entities.Generic
{
    public class ResourceUrn
    {
        public ResourceUrn(string value) => Value = value;

        public string Value { get; }

        public string ResourceName => Value?.Substring(Value.LastIndexOf(':') + 1);
    }
}
