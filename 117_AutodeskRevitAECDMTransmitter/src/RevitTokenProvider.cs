using System.Threading.Tasks;
using Autodesk.AECDM.Http;

namespace Autodesk.Revit.AECDMTransmitter
{
    /// <summary>
    /// Token provider for Revit integration that gets tokens from Revit's OAuth system.
    /// </summary>
    public class RevitTokenProvider : ITokenProvider, IForgeTokenProvider
    {
        /// <summary>
        /// Gets a valid access token from Revit's OAuth2 system.
        /// </summary>
        /// <returns>A task that resolves to the authentication token string.</returns>
        public async Task<string> GetTokenAsync(System.Threading.CancellationToken cancellationToken = default)
        {
            // Get the current valid OAuth2 access token from Revit
            return IsLoggedIn() ? await Task.FromResult(AdWebServicesBase.GetInstance()?.GetOAuth2AccessToken()).ConfigureAwait(false) : null;
        }


        /// <summary>
        /// Checks if the user is currently logged in through Revit.
        /// </summary>
        /// <returns>True if user is logged in, false otherwise.</returns>
        public bool IsLoggedIn()
        {
            // A missing web-services instance counts as signed out.
            return AdWebServicesBase.GetInstance()?.IsLoggedIn() ?? false;
        }

        /// <summary>
        /// Refreshes the access token.
        /// </summary>
        public void RefreshToken()
        {
            // Forces a refresh even if the current token looks valid, which the 401 retry relies
            // on to obtain a different token.
            AdWebServicesBase.GetInstance()?.RefreshOAuth2Token(true);
        }
    }

}
