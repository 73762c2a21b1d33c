// Stands in for the association engine library: VersionExtension, the item-type specific data of a version (its data untyped, as the service sends it).
namespace LightboxCore.DM
{
    public class VersionExtension
    {
        public string Type { get; set; }
        public string Version { get; set; }
        public dynamic Data { get; set; }
    }
}
