// Stands in for the association engine library: VersionData, one version of an item in a data-management answer.
namespace LightboxCore.DM
{
    public class VersionData
    {
        public string Type { get; set; }
        public string Id { get; set; }
        public VersionAttributes Attributes { get; set; }
        public VersionRelationships Relationships { get; set; }
        public VersionLinks Links { get; set; }
    }
}
