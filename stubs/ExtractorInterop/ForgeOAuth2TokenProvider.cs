// Stand-in for the model data service's interop library: ForgeOAuth2TokenProvider, the token provider offered to MEF; it is not signed in, so it hands out no token.
using System.ComponentModel.Composition;

namespace RevitExtractor.Interop
{
    [Export(typeof(IForgeOAuth2TokenProvider))]
    public class ForgeOAuth2TokenProvider : IForgeOAuth2TokenProvider
    {
        [ImportingConstructor]
        public ForgeOAuth2TokenProvider(ForgeOAuth2TokenProviderOptions options) => Options = options;

        public ForgeOAuth2TokenProviderOptions Options { get; }

        /// <summary>Not signed in: no token.</summary>
        public string GetToken() => null;
    }
}
