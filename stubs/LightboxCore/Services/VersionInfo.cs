// Stands in for the association engine library: VersionInfo, a version of a referenced item.
namespace LightboxCore.Services
{
    public class VersionInfo
    {
        public int VersionNumber { get; set; } = -1;
        public string Urn { get; set; }
    }
}
