// Stands in for the association engine library: ResourceAttributes, the attributes of a hub, project or item.
namespace LightboxCore.DM
{
    public class ResourceAttributes
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Region { get; set; }
        public string PathInProject { get; set; }
        public VersionExtension Extension { get; set; }
    }
}
