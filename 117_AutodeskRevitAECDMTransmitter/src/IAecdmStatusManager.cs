using Autodesk.AECDM.DataConverter;
using Autodesk.AECDM.DataTransmitter;
using Autodesk.AECDM.DataTransmitter.Abstractions;
using Autodesk.Revit.ApplicationServices;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace Autodesk.Revit.AECDMTransmitter
{
    /// <summary>
    /// Result of fetching AECDM status from backend, indicating both the status and additional info from response.
    /// </summary>
    public class AecdmStatusResult
    {
        /// <summary>
        /// Gets or sets the status of AECDM status.
        /// </summary>
        public EnableFCCOption Status { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the AECDM status is a legacy group.
        /// </summary>
        public bool IsLegacyGroup { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AecdmStatusResult"/> class with specified status and legacy group flag.
        /// </summary>
        public AecdmStatusResult(EnableFCCOption status, bool isLegacyGroup)
        {
            Status = status;
            IsLegacyGroup = isLegacyGroup;
        }
    }

    /// <summary>
    /// Cache entry for one model URN. The TTL is stored per entry so that the next TTL can be
    /// derived from the previous one when the entry expires.
    /// </summary>
    internal class CachedAecdmStatusResult
    {
        /// <summary>
        /// Gets or sets the cached AECDM status result.
        /// </summary>
        public AecdmStatusResult Result { get; set; }

        /// <summary>
        /// Gets or sets the timestamp when the result was cached (UTC).
        /// </summary>
        public DateTime CachedAt { get; set; }

        /// <summary>
        /// Gets or sets the TTL duration (used to calculate expiration).
        /// </summary>
        public TimeSpan EffectiveTtl { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CachedAecdmStatusResult"/> class with specified result and TTL.
        /// </summary>
        public CachedAecdmStatusResult(AecdmStatusResult result, TimeSpan effectiveTtl)
        {
            Result = result;
            EffectiveTtl = effectiveTtl;
            // CachedAt is stamped at construction, so the TTL counts from when the entry is built,
            // not from when it is inserted into the dictionary.
            CachedAt = DateTime.UtcNow;
        }

        /// <summary>
        /// Checks whether the cached result has expired based on TTL.
        /// </summary>
        /// <returns>True if expired, false otherwise.</returns>
        public bool IsExpired()
        {
            // Uses UTC so that local clock or daylight-saving shifts do not stretch or shorten the
            // age.
            var age = DateTime.UtcNow - CachedAt;
            // The comparison is strict, so an entry whose age equals its TTL still counts as
            // valid. With TimeSpan.MaxValue as the TTL, this is never true.
            return age > this.EffectiveTtl;
        }
    }

    /// <summary>
    /// Determines whether the model is AECDM compatible
    /// </summary>
    public class AecdmStatusManager : IAecdmStatusManager
    {
        // Dictionary to cache API results by Model URN
        // Key: Model URN (unique identifier for the Revit model)
        // Value: Cached result with expiration metadata
        private static readonly ConcurrentDictionary<string, CachedAecdmStatusResult> _modelUrnCache = new ConcurrentDictionary<string, CachedAecdmStatusResult>();

        /// <summary>
        /// Minimum TTL for cached AECDM status results.
        /// </summary>
        private static readonly TimeSpan MinCacheTtl = TimeSpan.FromSeconds(2);
        /// <summary>
        /// Maximum TTL for cached AECDM status results.
        /// </summary>
        private static readonly TimeSpan MaxCacheTtl = TimeSpan.FromSeconds(4096);
        /// <summary>
        /// Once <see cref="EnableFCCOption.Enabled"/> is cached with this value,
        /// <see cref="CachedAecdmStatusResult.IsExpired"/> returns false for the whole session.
        /// </summary>
        private static readonly TimeSpan EnabledStatusCacheTtl = TimeSpan.MaxValue;

        private readonly IDataTransmitter _dataTransmitter;

        private readonly string _userId;

        private readonly ITokenProvider _tokenProvider;

        private readonly ILogger _logger;

        private readonly ControlledApplication _revitApp;

        private readonly IFCCToggleOptionsFetcher _fccToggleOptionsFetcher;

        /// <summary>
        /// Initializes a new instance of the <see cref="AecdmStatusManager"/> class with specified dependencies.
        /// </summary>
        public AecdmStatusManager(
            ILogger logger,
            ControlledApplication revitApp,
            ITokenProvider tokenProvider,
            IDataTransmitter dataTransmitter,
            IFCCToggleOptionsFetcher fccToggleOptionsFetcher,
            string userId)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _revitApp = revitApp ?? throw new ArgumentNullException(nameof(revitApp));
            _tokenProvider = tokenProvider ?? throw new ArgumentNullException(nameof(tokenProvider));
            _dataTransmitter = dataTransmitter ?? throw new ArgumentNullException(nameof(dataTransmitter));
            this._fccToggleOptionsFetcher = fccToggleOptionsFetcher ?? throw new ArgumentNullException(nameof(fccToggleOptionsFetcher));
            _userId = userId ?? throw new ArgumentNullException(nameof(userId));
        }

        /// <summary>
        /// Next TTL after storing a non-enabled result.
        /// Uses exponential backoff so temporary misses are retried soon while persistent childless models quickly stop refetching.
        /// </summary>
        /// <param name="previousEffectiveTtl">The effective TTL of the previous cached result, if any.</param>
        /// <returns>The next TTL to use for caching.</returns>
        private static TimeSpan GetNextCacheTtl(TimeSpan? previousEffectiveTtl)
        {
            // There was no earlier entry, or it was never expired, so the sequence starts at the 2
            // s minimum.
            if (!previousEffectiveTtl.HasValue)
            {
                return MinCacheTtl;
            }

            // The previous TTL is clamped before doubling. This keeps a TimeSpan.MaxValue TTL
            // (ticks near long.MaxValue) from overflowing when multiplied by 2.
            var previousTicks = Math.Min(previousEffectiveTtl.Value.Ticks, MaxCacheTtl.Ticks);
            var expandedTicks = previousTicks * 2;
            // Example: 2, 4, 8 … 2048, then 4096 s, and it stays at 4096 s. That is 12 doublings
            // from the minimum.
            var nextTicks = Math.Min(expandedTicks, MaxCacheTtl.Ticks);
            return TimeSpan.FromTicks(nextTicks);
        }

        /// <summary>
        /// Formats effective TTL for logging. TimeSpan.MaxValue does not support double TotalSeconds.
        /// </summary>
        private static string FormatEffectiveTtlForLog(TimeSpan ttl)
        {
            // TimeSpan.MaxValue is shown as a phrase, so the log never shows a huge number of
            // seconds for an Enabled entry.
            return ttl == TimeSpan.MaxValue ? "no expiry (session lifetime)" : $"{ttl.TotalSeconds} s";
        }

        /// <summary>
        /// Caches the AECDM status result for future requests for the same Model URN.
        /// </summary>
        /// <param name="previousEffectiveTtl">The effective TTL of the previous cache entry, used when the status is not <see cref="EnableFCCOption.Enabled"/>.</param>
        private void UpdateAecdmStatus(string cacheKey, AecdmStatusResult result, TimeSpan? previousEffectiveTtl)
        {
            // With an empty key, nothing is cached and the caller still gets its result.
            if (string.IsNullOrEmpty(cacheKey))
            {
                return;
            }

            // An Enabled result never expires for the process lifetime. Any other status backs off
            // from the previous TTL.
            var effectiveTtl = result.Status == EnableFCCOption.Enabled
                ? EnabledStatusCacheTtl
                : GetNextCacheTtl(previousEffectiveTtl);
            var cachedResult = new CachedAecdmStatusResult(result, effectiveTtl);
            var ttlLogSuffix = result.Status == EnableFCCOption.Enabled
                ? "TTL no expiry (Enabled: keep for session; no refetch)"
                : $"TTL {effectiveTtl.TotalSeconds} s (exponential backoff, max {MaxCacheTtl.TotalSeconds} s)";
            _logger.LogInformation($"GetAecdmStatus - Cache AECDM status {result.Status} (IsLegacyGroup: {result.IsLegacyGroup}) for cache key {cacheKey} at "
                + $"{cachedResult.CachedAt:yyyy-MM-dd HH:mm:ss} UTC, {ttlLogSuffix}.");
            // The update delegate overwrites any existing entry, so the result written last wins
            // when two callers race.
            _modelUrnCache.AddOrUpdate(cacheKey, cachedResult, (key, existing) => cachedResult);
        }

        /// <summary>
        /// Check if the model is legacy group.
        /// </summary>
        private async Task<bool> IsLegacyGroupAsync(string hubId, string modelUrn, string region)
        {
            try
            {
                var metadata = new Autodesk.AECDM.DataTransmitter.AECDSRequestIdentifier()
                {
                    UserId = _userId,
                    Region = region,
                    ServiceId = "Revit-AECDMTransmitter/" + _revitApp.VersionNumber,
                };
                var stableIdentity = new StableIdentityProvider(modelUrn, false);
                // This removes every "b." in the hub id, not just a leading prefix.
                var trimmedHubId = hubId.Replace("b.", "");
                // The stable group id is tried first. The legacy id is only tried when this
                // request is not successful.
                var resp = await _dataTransmitter.GetGroupAsync(trimmedHubId, stableIdentity.GetElementGroupId(), metadata, default).ConfigureAwait(false);
                if (!resp.IsSuccess)
                {
                    _logger.LogInformation($"IsLegacyGroupAsync - failed to GetGroupAsync for model URN {modelUrn}: "
                        + $"with using groupId: {stableIdentity.GetElementGroupId()} due to {resp.Error.Message}.");
                    var legacyIdentity = new LegacyIdentityProvider(modelUrn, false);
                    resp = await _dataTransmitter.GetGroupAsync(trimmedHubId, legacyIdentity.GetElementGroupId(), metadata, default).ConfigureAwait(false);
                    if (!resp.IsSuccess)
                    {
                        _logger.LogInformation($"IsLegacyGroupAsync - failed to GetGroupAsync for model URN {modelUrn}: "
                            + $"with using legacy groupId: {legacyIdentity.GetElementGroupId()} due to {resp.Error.Message}.");
                        // If both lookups fail, the result is false, never an exception.
                        return false;
                    }
                }
                // The model counts as a legacy group only when the returned GroupId appears inside
                // the model URN.
                return resp?.GroupId != null && modelUrn.Contains(resp.GroupId);
            }
            catch (Exception ex)
            {
                // Every exception is turned into false, so a failed group lookup cannot break the
                // status check.
                _logger.LogWarning($"IsLegacyGroupAsync - Exception while calling GetGroupAsync for model URN {modelUrn}: {ex.Message}. Returning false.");
                return false;
            }
        }

        /// <summary>
        /// Get AECDM status for specific hub id, project id and model urn combinations. 
        /// </summary>
        /// <param name="projectId">Could be for flat projects when using with ACC or uuid based thing when using with BIM360 :(</param>
        public async Task<AecdmStatusResult> GetAecdmStatusAsync(string hubId, string projectId, string modelUrn, string region)
        {
            // An empty input returns Unknown and is never cached, so the next call checks again.
            if (string.IsNullOrEmpty(modelUrn))
            {
                _logger.LogInformation("GetAecdmStatus - null or empty 'modelUrn'");
                return new AecdmStatusResult(EnableFCCOption.Unknown, false);
            }

            if (string.IsNullOrEmpty(hubId))
            {
                _logger.LogInformation("GetAecdmStatus - null or empty 'hubId'");
                return new AecdmStatusResult(EnableFCCOption.Unknown, false);
            }

            if (string.IsNullOrEmpty(projectId))
            {
                _logger.LogInformation("GetAecdmStatus - null or empty 'projectId'");
                return new AecdmStatusResult(EnableFCCOption.Unknown, false);
            }

            if (string.IsNullOrEmpty(region))
            {
                _logger.LogInformation("GetAecdmStatus - null or empty 'region'");
                return new AecdmStatusResult(EnableFCCOption.Unknown, false);
            }

            // This debug switch bypasses caching, sign-in and the toggle service, and reports
            // Enabled without a legacy group.
            if (AECDMDebugModes.IsSkipDocsFccToggleCheckEnabled())
            {
                return new AecdmStatusResult(EnableFCCOption.Enabled, false);
            }

            // The cache is keyed only on model URN. The hub, project and region of the first
            // successful call decide the cached answer for that URN.
            var cacheKey = modelUrn;

            // Check if we have a cached result that hasn't expired
            CachedAecdmStatusResult entryForNextTtl = null;
            if (_modelUrnCache.TryGetValue(cacheKey, out var cachedResult))
            {
                var expired = cachedResult.IsExpired();
                if (!expired)
                {
                    _logger.LogInformation($"GetAecdmStatus - Using cached result for model URN {modelUrn}: {cachedResult.Result.Status}"
                        + $" (IsLegacyGroup: {cachedResult.Result.IsLegacyGroup}), cached at {cachedResult.CachedAt:yyyy-MM-dd HH:mm:ss} UTC, effective TTL "
                        + $"{FormatEffectiveTtlForLog(cachedResult.EffectiveTtl)}");
                    return cachedResult.Result;
                }

                _logger.LogInformation($"GetAecdmStatus - Cache expired for result {cachedResult.Result.Status} for model URN {modelUrn}, removing and fetching fresh data. Cached at {cachedResult.CachedAt:yyyy-MM-dd HH:mm:ss} UTC, "
                    + $"TTL was {FormatEffectiveTtlForLog(cachedResult.EffectiveTtl)} (exponential cap {MaxCacheTtl.TotalSeconds} s).");
                // The expired entry is kept in entryForNextTtl so that its TTL can seed the next
                // backoff step.
                _modelUrnCache.TryRemove(cacheKey, out var _);
                entryForNextTtl = cachedResult;
            }

            // result to return on failure.
            var UnknownResult = new AecdmStatusResult(EnableFCCOption.Unknown, false);

            // model URN not found in cache or cache expired, fetch from API
            try
            {
                // The sign-in and token failures return early without caching, so the backoff does
                // not advance for them.
                if (!_tokenProvider.IsLoggedIn())
                {
                    _logger.LogWarning("GetAecdmStatus - User is not logged in for model URN " + modelUrn);
                    return UnknownResult;
                }

                var token = await _tokenProvider.GetTokenAsync().ConfigureAwait(false);
                if (string.IsNullOrEmpty(token))
                {
                    _logger.LogWarning("GetAecdmStatus - Failed to get authentication token for model URN " + modelUrn);
                    return UnknownResult;
                }

                var isLegacyGroup = false; // initialize to false

                // new way using Cloud Configuration Service
                var fccStatus = await _fccToggleOptionsFetcher.GetFCCToggleStatusAsync(projectId, region).ConfigureAwait(false);

                // The legacy-group lookup is only done when the toggle is not Disabled. A Disabled
                // result always has IsLegacyGroup false.
                if (fccStatus != EnableFCCOption.Disabled)
                {
                    // only check legacy group if FCC is not disabled.
                    isLegacyGroup = await IsLegacyGroupAsync(hubId, modelUrn, region).ConfigureAwait(false);
                }

                var result = new AecdmStatusResult(fccStatus, isLegacyGroup);

                // Unknown is never cached, so each call retries right away. Because the expired
                // entry was already removed, the backoff restarts at 2 s after an Unknown result.
                if (fccStatus != EnableFCCOption.Unknown)
                {
                    UpdateAecdmStatus(cacheKey, result, entryForNextTtl?.EffectiveTtl);
                }
                return result;
            }
            catch (Exception ex)
            {
                _logger.LogWarning("GetAecdmStatus - Failed to get AECDM status for model URN " + modelUrn + ": " + ex.Message);
                // Any exception returns Unknown without caching.
                return UnknownResult;
            }
        }
    }
}
