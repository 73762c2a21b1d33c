using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.AECDM.Http
{

    /// <summary>
    /// Interface for providing Forge authentication tokens.
    /// </summary>
    public interface IForgeTokenProvider
    {
        /// <summary>
        /// Gets a Forge authentication token asynchronously.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task that represents the asynchronous operation. Returns the authentication token.</returns>
        Task<string> GetTokenAsync(CancellationToken cancellationToken = default);
    }
}
