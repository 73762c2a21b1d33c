using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Extensions.Http.ForgeTwoLegged
{
    /// <summary>
    /// A token manager for OAuth2 two-legged flows.
    /// </summary>
    public interface IForgeTokenManager
    {
        /// <summary>
        /// Retrieves first-time token data or refreshes the existing token data based on expiration times and expiry delta to prevent stale token responses.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Token response.</returns>
        Task<TokenData> GetTokenData(CancellationToken cancellationToken);

        /// <summary>
        /// Forcefully refreshes the token (bypassing any logic to check expiration).
        /// </summary>
        /// <param name="cancellationToken">Cancellation token.</param>
        Task ForceTokenRefresh(CancellationToken cancellationToken);
    }
}
