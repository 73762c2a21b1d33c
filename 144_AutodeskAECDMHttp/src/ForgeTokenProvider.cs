using System;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.AECDM.Http
{

    /// <summary>
    /// Token provider that uses a provided token retrieval function.
    /// </summary>
    public class ForgeTokenProvider : IForgeTokenProvider
    {
        private readonly Func<CancellationToken, Task<string>> _tokenProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="ForgeTokenProvider" /> class.
        /// </summary>
        /// <param name="tokenProvider">The token provider function.</param>
        /// <exception cref="ArgumentNullException">Thrown when tokenProvider is null.</exception>
        public ForgeTokenProvider(Func<CancellationToken, Task<string>> tokenProvider)
        {
            // The function receives the request's cancellation token and is called each time a
            // token is requested, with no caching here.
            _tokenProvider = tokenProvider ?? throw new ArgumentNullException(nameof(tokenProvider));
        }

        /// <inheritdoc />
        public async Task<string> GetTokenAsync(CancellationToken cancellationToken = default) => await _tokenProvider(cancellationToken);
    }
}
