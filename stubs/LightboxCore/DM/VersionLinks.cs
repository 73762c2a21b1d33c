// Stands in for the association engine library: VersionLinks, the links of a version.
namespace LightboxCore.DM
{
    public class VersionLinks
    {
        public class Link
        {
            public string Href { get; set; }
        }

        public Link Self { get; set; }
        public Link WebView { get; set; }
    }
}
