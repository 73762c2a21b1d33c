/*
 * Caches a two-legged OAuth token from the injected client and fetches a new one, under a one-slot
 * semaphore, when none exists or its expiry is within the tolerance. GetTokenData checks this
 * first without waiting, then checks again inside the semaphore, so callers that queued behind a
 * refresh reuse its token. A refresh uses the secret picked by the shared choice counter. When
 * that secret is rejected as unauthorized, the counter is 0 and a non-blank fallback exists, the
 * refresh switches to the fallback and retries once, and later refreshes keep using it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Extensions.Http.ForgeOAuth;
using Autodesk.Extensions.Http.ForgeOAuth.Entities;
using Autodesk.Extensions.Http.ForgeOAuth.Exceptions;
using Microsoft.Extensions.Logging;

namespace Autodesk.Extensions.Http.ForgeTwoLegged
{
    internal sealed class ForgeTokenManager : IForgeTokenManager, IDisposable
    {
        private readonly IForgeTwoLeggedConfig _configuration;
        private readonly IForgeOAuthClient _forgeClient;
        private readonly ILogger<ForgeTokenManager> _logger;
        private readonly SemaphoreSlim _semaphore = new(1, 1);
        /// <summary>
        /// The token counts as stale this long before it really expires: a token with ExpiresIn
        /// 3600 is renewed once under 5 minutes remain, about 55 minutes after it arrived.
        /// </summary>
        internal TimeSpan ExpiryTolerance = TimeSpan.FromMinutes(5);
        private const string ErrorCodeUnauthorized = "invalid_credentials";

        private DateTimeOffset _expiryTime;
        private TokenData? _tokenData;
        private long _currentSecretChoice;

        public ForgeTokenManager(ILogger<ForgeTokenManager> logger, IForgeTwoLeggedConfig configuration, IForgeOAuthClient forgeClient)
        {
            _logger = logger;
            _configuration = configuration;
            _forgeClient = forgeClient;
        }

        private bool ShouldRequestToken() => _tokenData == null || (_expiryTime - DateTimeOffset.UtcNow < ExpiryTolerance);
        /// <summary>
        /// Choice 0 selects the primary secret; any other value selects the fallback.
        /// </summary>
        private string ChooseSecret(long choice) => choice == 0 ? _configuration.Secret : _configuration.SecretFallback;

        public async Task<TokenData> GetTokenData(CancellationToken cancellationToken)
        {
            if (!ShouldRequestToken())
                return _tokenData!;
            await _semaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                // Checked again because another caller may have refreshed the token while this one
                // waited.
                if (ShouldRequestToken())
                    await ForceTokenRefresh(cancellationToken).ConfigureAwait(false);

                return _tokenData!;
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task ForceTokenRefresh(CancellationToken cancellationToken)
        {
            try
            {
                await ForceTokenRefresh(_configuration.AccessKey, ChooseSecret(_currentSecretChoice), _configuration.Scope, _configuration.Region, cancellationToken)
                    .ConfigureAwait(false);
            }
            catch (ForgeUnauthorizedException) when (
                _currentSecretChoice == 0L
                && !string.IsNullOrWhiteSpace(_configuration.SecretFallback))

            {
                // Increment moves the shared choice to the fallback before retrying; if the
                // fallback also fails, that exception propagates.
                await ForceTokenRefresh(_configuration.AccessKey, ChooseSecret(Interlocked.Increment(ref _currentSecretChoice)), _configuration.Scope, _configuration.Region, cancellationToken)
                    .ConfigureAwait(false);
            }
        }

        private async Task ForceTokenRefresh(string accessKey, string secret, string scope, string region, CancellationToken cancellationToken)
        {
            AuthenticateResponse authResponse;
            try
            {
                authResponse = await _forgeClient.Authenticate(accessKey, secret, scope, region, "client_credentials", cancellationToken).ConfigureAwait(false);
            }
            catch (ForgeOAuthClientException e) when (e.Error?.Code == ErrorCodeUnauthorized)
            {
                // Only the invalid_credentials code becomes ForgeUnauthorizedException, which lets
                // the public overload retry with the fallback; other client errors propagate
                // unchanged.
                throw new ForgeUnauthorizedException(e);
            }
            _logger.LogInformation("Got OAuth token, expires in {0:N2}m", TimeSpan.FromSeconds(authResponse.ExpiresIn).TotalMinutes);
            // Expiry is measured from when the response is handled here, not from when the server
            // issued it.
            _expiryTime = DateTimeOffset.UtcNow.AddSeconds(authResponse.ExpiresIn);
            _tokenData = new TokenData { TokenType = authResponse.TokenType, AccessToken = authResponse.AccessToken, ExpiresIn = authResponse.ExpiresIn };
        }

        public void Dispose() => _semaphore.Dispose();
    }
}
