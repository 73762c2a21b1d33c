using System;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading.Tasks;
using Autodesk.Revit.ApplicationServices;
using Microsoft.Extensions.Logging;

namespace Autodesk.Revit.AECDMTransmitter
{
    /// <summary>
    /// Fetcher for FormaConnect settings information from the FDM API project settings endpoint.
    /// </summary>
    public class FCCToggleOptionsFetcher : IFCCToggleOptionsFetcher, IDisposable
    {
        private readonly System.Net.Http.HttpClient _httpClient;
        private readonly ILogger _logger;
        private readonly ControlledApplication _revitApp;
        private readonly ITokenProvider _tokenProvider;
        private bool _disposed = false;

        public FCCToggleOptionsFetcher(
            System.Net.Http.HttpClient httpClient, 
            ILogger<FCCToggleOptionsFetcher> logger, 
            ControlledApplication revitApp,
            ITokenProvider tokenProvider
            )
        {
            _httpClient = httpClient ?? 
                throw new ArgumentNullException(nameof(httpClient));
            _logger = logger ?? 
                throw new ArgumentNullException(nameof(logger));
            _revitApp = revitApp ?? 
                throw new ArgumentNullException(nameof(revitApp));
            _tokenProvider = tokenProvider ?? 
                throw new ArgumentNullException(nameof(tokenProvider));

            // Set a user-agent header that identifies the client as AECDMTransmitter and includes the Revit version.
            var userAgent = $"Revit-AECDMTransmitter/{_revitApp.VersionNumber}";
            // Adds to the client's shared default headers, so handing the same HttpClient to a
            // second fetcher adds the value again.
            _httpClient.DefaultRequestHeaders.Add("User-Agent", userAgent);
        }

        /// <summary>
        /// Gets the FCC toggle status from the FDM API project settings endpoint.
        /// </summary>
        /// <param name="projectId">The Project ID</param>
        /// <param name="region">The Project region</param>
        /// <returns>EnableFCCOption indicating whether Forma Connect is enabled</returns>
        public async Task<EnableFCCOption> GetFCCToggleStatusAsync(string projectId, string region)
        {
            // Validate project ID
            if (string.IsNullOrWhiteSpace(projectId))
            {
                throw new ArgumentException("Project ID cannot be null or empty", nameof(projectId));
            }

            // Validate region
            if (string.IsNullOrWhiteSpace(region))
            {
                throw new ArgumentException("Region cannot be null or empty", nameof(region));
            }


            // trim b. prefix if present in the project ID
            var trimmedProjectId = projectId.Replace("b.", "");

            // Checked after argument validation, so a disposed instance still reports bad
            // arguments first.
            ThrowIfDisposed();

            try
            {
                // Any exception, including a failed token fetch or network error, becomes Unknown
                // so callers never see a throw from here.
                return await SendRequestAsync(trimmedProjectId, region, false).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _logger.LogError($"GetFCCToggleStatusAsync - Unexpected error fetching sync status for project {projectId}: {ex.Message}");
                return EnableFCCOption.Unknown;
            }
        }

        /// <summary>
        /// Sends the sync status request and handles the response.
        /// </summary>
        /// <param name="trimmedProjectId">The project ID without any "b." prefix</param>
        /// <param name="region">The region code for the service</param>
        /// <param name="isRetry">Prevents infinite retries if token refresh fails.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains EnableFCCOption.</returns>
        private async Task<EnableFCCOption> SendRequestAsync(string trimmedProjectId, string region, bool isRetry)
        {
            // A null or empty token, as given when the user is signed out, ends the call with
            // Unknown without sending a request.
            var authToken = await _tokenProvider.GetTokenAsync().ConfigureAwait(false);
           
            if (string.IsNullOrEmpty(authToken))
            {
                _logger.LogError("GetFCCToggleStatusAsync - Failed to get authentication token");
                return EnableFCCOption.Unknown;
            }

            // We use the settings "fields" query parameter with the "formaConnectSettings" field to retrieve only the FormaConnect settings information. 
            var requestUri = $"/dm/v3/projects/{trimmedProjectId}/settings?fields[0]=formaConnectSettings";

            using var request = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, requestUri);
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", authToken);
            // Region is required because the service routes the request by this header.
            request.Headers.Add("x-ads-region", region);
            using var response = await _httpClient.SendAsync(request).ConfigureAwait(false);

            // Handle 401 errors by refreshing token and retrying once
            // Compare tokens after refresh: if unchanged, skip retry to avoid redundant requests.
            if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized && !isRetry )
            {
                _logger.LogInformation("GetFCCToggleStatusAsync - Received 401 Unauthorized, refreshing token and retrying.");

                var tokenBeforeRefresh = authToken;

                _tokenProvider.RefreshToken();
                var refreshedToken = await _tokenProvider.GetTokenAsync().ConfigureAwait(false);

                // Retrying with the same token would only repeat the 401, so an unchanged or empty
                // token ends with Unknown.
                if (string.IsNullOrEmpty(refreshedToken) || string.Equals(tokenBeforeRefresh, refreshedToken, StringComparison.Ordinal))
                {
                    _logger.LogWarning("GetFCCToggleStatusAsync - Token refresh did not produce a new token; skipping retry.");
                    return EnableFCCOption.Unknown;
                }
                return await SendRequestAsync(trimmedProjectId, region, isRetry: true).ConfigureAwait(false);
            }

            if (response.IsSuccessStatusCode)
            {
                // Parse the response and extract formaConnectSettings.enabled
                var responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                
                try
                {
                    // Parse the JSON response
                    using JsonDocument doc = JsonDocument.Parse(responseContent);
                    JsonElement root = doc.RootElement;
                    
                    // Safely access the enabled field, checking for data existence
                    if (root.TryGetProperty("formaConnectSettings", out var settings) &&
                        settings.TryGetProperty("enabled", out var enabledProperty) &&
                        (enabledProperty.ValueKind == JsonValueKind.True || enabledProperty.ValueKind == JsonValueKind.False))
                    {
                        // Extract the 'enabled' value from the formaConnectSettings object
                        return enabledProperty.GetBoolean() ? EnableFCCOption.Enabled : EnableFCCOption.Disabled;
                    }
                    
                    // If enabled field not found or invalid, return Unknown - this suggests an API design change or response format change
                    _logger.LogWarning("GetFCCToggleStatusAsync - Unexpected response format. Raw JSON: {0}", responseContent);
                    return EnableFCCOption.Unknown;
                }
                catch (JsonException ex)
                {
                    _logger.LogWarning($"GetFCCToggleStatusAsync - Failed to parse JSON response: {ex.Message}. Raw content: {responseContent}");
                    return EnableFCCOption.Unknown;
                }
            }

            // Every non-success status except a first 401, including a 401 on the retry, ends here
            // with Unknown after the body is logged.
            var errorContent = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            _logger.LogError($"GetFCCToggleStatusAsync - API request failed with status {response.StatusCode}: {errorContent}");

            return EnableFCCOption.Unknown;
        }

        /// <summary>
        /// Throws an ObjectDisposedException if the object has been disposed.
        /// </summary>
        private void ThrowIfDisposed()
        {
            if (_disposed)
                throw new ObjectDisposedException(nameof(FCCToggleOptionsFetcher));
        }

        /// <summary>
        /// Releases all resources used by the FCCToggleOptionsFetcher.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the FCCToggleOptionsFetcher and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only marks the instance disposed; the injected HttpClient is left to its owner.
            if (!_disposed && disposing)
            {
                _disposed = true;
            }
        }
    }
}
