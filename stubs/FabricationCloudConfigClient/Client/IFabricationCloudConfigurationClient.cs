// Stand-in for the fabrication configuration cloud client: IFabricationCloudConfigurationClient, the calls the add-in makes on the cloud configurations.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Fabrication.Common.Entities.Config;
using Autodesk.Fabrication.Common.Entities.Config.Request;
using Autodesk.Fabrication.Common.Entities.Events;
using Autodesk.Fabrication.Common.Entities.FileTracking;
using Autodesk.Fabrication.Events.Client;

namespace Autodesk.Revit.Fabrication.Cloud.Configuration.Client
{
    public interface IFabricationCloudConfigurationClient : IDisposable
    {
        Task<IEnumerable<FabricationConfigurationInfo>> GetFabricationConfigurations();
        Task<FabricationConfigurationInfo> CreateConfiguration(CreateConfigRequest request);
        Task<bool> UploadFabricationConfiguration(UploadConfigRequest request, CancellationToken cancellationToken);
        Task<FabricationConfigurationInfo> NotifyFabricationConfigurationAvailable(NotifyConfigAvailableRequest request);
        Task<bool> DeleteConfiguration(string configId);
        Task<VersionInfo> DownloadFabricationConfiguration(DownloadConfigRequest request, CancellationToken cancellationToken);
        Task<VersionInfo> GetLatestVersionInfo(string configId);
        Task<IEnumerable<VersionInfo>> GetVersionHistory(string configId, uint sinceVersion);
        Task<VersionInfo> DownloadLatestVersions(string configId, uint currentVersion, string targetFolder);
        IDisposable SubscribeToConfigClientEvents(IObserver<FabricationConfigurationOperationStatus> observer);
        IDisposable SubscribeToFileTrackingClientEvents(IObserver<FabricationConfigurationOperationStatus> observer);
        void StartListeningForConfigEvents(List<string> configIds, Action<Event> onEvent, Func<string> getToken, Action<EventsListenerError> onError);
        void StopListeningForConfigEvents(List<string> configIds);
        void StartListeningForUserEvents(string userId, Action<Event> onEvent, Func<string> getToken, Action<EventsListenerError> onError);
        void StopListeningForUserEvents(string userId);
    }
}
