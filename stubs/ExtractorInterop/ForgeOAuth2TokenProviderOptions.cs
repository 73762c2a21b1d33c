// Stand-in for the model data service's interop library: ForgeOAuth2TokenProviderOptions, where and as whom tokens are asked for.
namespace RevitExtractor.Interop
{
    public class ForgeOAuth2TokenProviderOptions
    {
        public string BaseUrl { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string ClientSecretFallback { get; set; }
        public string Scope { get; set; }
        public ISplunkLogger SplunkLogger { get; set; }
    }
}
