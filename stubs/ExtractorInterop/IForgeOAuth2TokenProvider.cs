// Stand-in for the model data service's interop library: IForgeOAuth2TokenProvider, what gives the service calls their access token.
namespace RevitExtractor.Interop
{
    public interface IForgeOAuth2TokenProvider
    {
        string GetToken();
    }
}
