// Stand-in for the vendor HTTP framework: AuthorizationOptions, the signer a client's requests go through.
namespace Autodesk.Http
{
    public class AuthorizationOptions
    {
        public RequestSignerType SignerType { get; set; }

        public IRestRequestSigner CustomSigner { get; set; }

        /// <summary>The signer in use: the custom signer when one is set, else none.</summary>
        public IRestRequestSigner GetSigner() => CustomSigner;
    }
}
