// Stands in for the association engine library: Version, one version of an item.
namespace LightboxCore.DM
{
    public class Version
    {
        public VersionData Data { get; set; }
    }
}
