// Stand-in for the fabrication configuration cloud client: FabricationCloudConfigurationClient, with no cloud service behind it: each service call fails as unreachable, listeners are kept but hear nothing.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Fabrication.Common.Entities.Config;
using Autodesk.Fabrication.Common.Entities.Config.Request;
using Autodesk.Fabrication.Common.Entities.Events;
using Autodesk.Fabrication.Common.Entities.FileTracking;
using Autodesk.Fabrication.Events.Client;
using Autodesk.Http;

namespace Autodesk.Revit.Fabrication.Cloud.Configuration.Client
{
    /// <summary>
    /// No request is sent: every service method returns a task that has already faulted with
    /// HttpRequestException, so the error shows only when the task is awaited or inspected.
    /// Subscriptions return a bare CancellationTokenSource. The listening methods only add ids to a
    /// set or remove them, and never call onEvent, getToken or onError. Dispose just empties that
    /// set.
    /// </summary>
    public class FabricationCloudConfigurationClient : IFabricationCloudConfigurationClient
    {
        private readonly RestClientOptions _options;
        private readonly HashSet<string> _listeners = new HashSet<string>();

        public FabricationCloudConfigurationClient(RestClientOptions options)
        {
            _options = options;
        }

        /// <summary>The configuration and user ids listened for.</summary>
        public IReadOnlyCollection<string> Listeners => _listeners;

        private Task<T> Unreachable<T>() =>
            Task.FromException<T>(new HttpRequestException($"The fabrication configuration service {_options?.Host?.Host} is not reachable."));

        public Task<IEnumerable<FabricationConfigurationInfo>> GetFabricationConfigurations() => Unreachable<IEnumerable<FabricationConfigurationInfo>>();
        public Task<FabricationConfigurationInfo> CreateConfiguration(CreateConfigRequest request) => Unreachable<FabricationConfigurationInfo>();
        public Task<bool> UploadFabricationConfiguration(UploadConfigRequest request, CancellationToken cancellationToken) => Unreachable<bool>();
        public Task<FabricationConfigurationInfo> NotifyFabricationConfigurationAvailable(NotifyConfigAvailableRequest request) => Unreachable<FabricationConfigurationInfo>();
        public Task<bool> DeleteConfiguration(string configId) => Unreachable<bool>();
        public Task<VersionInfo> DownloadFabricationConfiguration(DownloadConfigRequest request, CancellationToken cancellationToken) => Unreachable<VersionInfo>();
        public Task<VersionInfo> GetLatestVersionInfo(string configId) => Unreachable<VersionInfo>();
        public Task<IEnumerable<VersionInfo>> GetVersionHistory(string configId, uint sinceVersion) => Unreachable<IEnumerable<VersionInfo>>();
        public Task<VersionInfo> DownloadLatestVersions(string configId, uint currentVersion, string targetFolder) => Unreachable<VersionInfo>();

        /// <summary>No operation runs, so observers get no progress; disposing the subscription is all there is.</summary>
        public IDisposable SubscribeToConfigClientEvents(IObserver<FabricationConfigurationOperationStatus> observer) => new CancellationTokenSource();
        public IDisposable SubscribeToFileTrackingClientEvents(IObserver<FabricationConfigurationOperationStatus> observer) => new CancellationTokenSource();

        public void StartListeningForConfigEvents(List<string> configIds, Action<Event> onEvent, Func<string> getToken, Action<EventsListenerError> onError) => _listeners.UnionWith(configIds);
        public void StopListeningForConfigEvents(List<string> configIds) => _listeners.ExceptWith(configIds);
        public void StartListeningForUserEvents(string userId, Action<Event> onEvent, Func<string> getToken, Action<EventsListenerError> onError) => _listeners.Add(userId);
        public void StopListeningForUserEvents(string userId) => _listeners.Remove(userId);

        public void Dispose() => _listeners.Clear();
    }
}
