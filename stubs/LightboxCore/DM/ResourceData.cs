// Stands in for the association engine library: ResourceData, a hub, project or item in a data-management answer.
namespace LightboxCore.DM
{
    public class ResourceData
    {
        public string Type { get; set; }
        public string Id { get; set; }
        public ResourceAttributes Attributes { get; set; }
    }
}
