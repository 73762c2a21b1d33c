// Stand-in for the cloud configuration client library: RevitCloudClientSettingsWrapper, which loads config.json once and looks endpoints up by region and service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.Config.Client.Configuration;

namespace Autodesk.Revit.Config.Client
{
    public class RevitCloudClientSettingsWrapper
    {
        private static readonly JsonSerializerOptions s_json = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
        private readonly IRevitConfigSettingsAccessor m_accessor;
        private readonly ILogger m_logger;
        private readonly SemaphoreSlim m_loading = new SemaphoreSlim(1, 1);
        private CloudClientSettings m_settings;

        public RevitCloudClientSettingsWrapper(IRevitConfigSettingsAccessor accessor) : this(accessor, null)
        {
        }

        private RevitCloudClientSettingsWrapper(IRevitConfigSettingsAccessor accessor, ILogger logger)
        {
            m_accessor = accessor ?? throw new ArgumentNullException(nameof(accessor));
            m_logger = logger ?? (accessor as LoggingAccessor)?.Logger;
        }

        /// <summary>Reads config.json beside the client library (the debug mode that reads endpoints from a file).</summary>
        public static IRevitConfigSettingsAccessor CreateRevitConfigSettingsFileAccessor(ILogger logger) =>
            new LoggingAccessor(new RevitConfigSettingsFileAccessor(Path.Combine(Path.GetDirectoryName(typeof(RevitCloudClientSettingsWrapper).Assembly.Location) ?? AppContext.BaseDirectory, "config.json")), logger);

        /// <summary>Downloads config.json from the address.</summary>
        public static IRevitConfigSettingsAccessor CreateRevitConfigSettingsServiceAccessor(ILogger logger, Uri uri) =>
            new LoggingAccessor(new RevitConfigSettingsServiceAccessor(uri), logger);

        /// <summary>Whether config.json has been read and understood.</summary>
        public bool AcquiredRevitConfiguration() => m_settings != null;

        /// <summary>The service's endpoint in the region; throws when the configuration can't be had or has none.</summary>
        public async Task<EndpointElement> GetServiceEndpointAsync(string geoRegionName, string serviceName)
        {
            CloudClientSettings settings = await GetSettingsAsync().ConfigureAwait(false);
            Dictionary<string, EndpointElement> services = Find(settings.Regions, geoRegionName)
                ?? throw new KeyNotFoundException($"The cloud configuration has no region '{geoRegionName}'.");
            return Find(services, serviceName) ?? throw new KeyNotFoundException($"The cloud configuration has no service '{serviceName}' in region '{geoRegionName}'.");
        }

        public async Task<RevitConfiguration> GetRevitConfigurationAsync() => (await GetSettingsAsync().ConfigureAwait(false)).Revit;

        public async Task<EndpointElement> GetInsightServerEndpointAsync() =>
            (await GetSettingsAsync().ConfigureAwait(false)).Insight?.Server ?? throw new KeyNotFoundException("The cloud configuration has no insight server.");

        public async Task<EndpointElement> GetInsightHealthEndpointAsync() =>
            (await GetSettingsAsync().ConfigureAwait(false)).Insight?.Health ?? throw new KeyNotFoundException("The cloud configuration has no insight health endpoint.");

        public async Task<IEnumerable<EndpointElement>> GetInsightSupportURLsAsync() =>
            (await GetSettingsAsync().ConfigureAwait(false)).Insight?.SupportURLs ?? new List<EndpointElement>();

        public async Task<string> GetS3BucketRegionAsync(string geoRegionName) => (await GetS3BucketAsync(geoRegionName).ConfigureAwait(false)).Region;

        public async Task<string> GetS3BucketNameAsync(string geoRegionName) => (await GetS3BucketAsync(geoRegionName).ConfigureAwait(false)).Name;

        private async Task<S3BucketElement> GetS3BucketAsync(string geoRegionName) =>
            Find((await GetSettingsAsync().ConfigureAwait(false)).S3Buckets, geoRegionName)
                ?? throw new KeyNotFoundException($"The cloud configuration has no storage bucket for region '{geoRegionName}'.");

        private static T Find<T>(Dictionary<string, T> map, string key) where T : class =>
            key == null || map == null ? null : map.FirstOrDefault(e => string.Equals(e.Key, key, StringComparison.OrdinalIgnoreCase)).Value;

        /// <summary>Reads the configuration the first time it is asked for; a failed read is logged and tried again next time.</summary>
        private async Task<CloudClientSettings> GetSettingsAsync()
        {
            if (m_settings != null)
                return m_settings;
            await m_loading.WaitAsync().ConfigureAwait(false);
            try
            {
                if (m_settings == null)
                {
                    string text = await m_accessor.ReadAsync().ConfigureAwait(false);
                    CloudClientSettings settings = JsonSerializer.Deserialize<CloudClientSettings>(text, s_json)
                        ?? throw new InvalidDataException("The cloud configuration is empty.");
                    settings.Revit ??= new RevitConfiguration();
                    m_settings = settings;
                    m_logger?.LogMessage($"Cloud configuration read from {m_accessor.Source}.");
                }
                return m_settings;
            }
            catch (Exception e)
            {
                m_logger?.LogMessage($"Reading the cloud configuration from {m_accessor.Source} failed: {e}");
                throw;
            }
            finally
            {
                m_loading.Release();
            }
        }

        /// <summary>An accessor with the logger it was made with, which the wrapper reports to.</summary>
        private sealed class LoggingAccessor : IRevitConfigSettingsAccessor
        {
            private readonly IRevitConfigSettingsAccessor m_inner;

            public LoggingAccessor(IRevitConfigSettingsAccessor inner, ILogger logger)
            {
                m_inner = inner;
                Logger = logger;
            }

            public ILogger Logger { get; }

            public string Source => m_inner.Source;

            public Task<string> ReadAsync() => m_inner.ReadAsync();
        }
    }
}
