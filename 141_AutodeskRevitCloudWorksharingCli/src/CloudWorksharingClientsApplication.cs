using Autodesk.C4R.Model.Client;
using Autodesk.C4R.Versioning.Client;
using Autodesk.Gateway.Client.Analytics;
using Autodesk.Gateway.Client.Feature;
using Autodesk.Gateway.Client.Forge;
using Autodesk.Gateway.Client.Notification;
using Autodesk.Management.Client;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.CloudWorksharing.Clients.Gateway;
using Autodesk.Revit.CloudWorksharing.Clients.Management;
using Autodesk.Revit.CloudWorksharing.Clients.Model;
using Autodesk.Revit.CloudWorksharing.Clients.Shared;
using Autodesk.Revit.CloudWorksharing.Clients.Versioning;
using Autodesk.Revit.CloudWorksharing.Shared;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Services;

namespace Autodesk.Revit.CloudWorksharing.Clients
{
    /// <summary>
    /// Implementing IExternalDBApplication makes the host call OnStartup and OnShutdown with its
    /// ControlledApplication. The class keeps no state of its own between those calls.
    /// </summary>
    public class CloudWorksharingClientsApplication : IExternalDBApplication
    {
        /// <summary>
        /// Subscribe to event(s) before other plugins are loaded.
        /// </summary>
        public ExternalDBApplicationResult OnStartup(ControlledApplication application) 
        {
            // Only the subscription happens here. The handler does not run until the host raises
            // ExtendedApiToConfigure, and returning Succeeded tells the host that startup went
            // through.
            application.ExtendedApiToConfigure += ConfigureExtendedApi;
            return ExternalDBApplicationResult.Succeeded;
        }

        public ExternalDBApplicationResult OnShutdown(ControlledApplication application) 
        {
            // There is nothing to release, because the application holds no resources, so shutdown
            // only reports success.
            return ExternalDBApplicationResult.Succeeded;
        }

        /// <summary>
        /// Configure the dependency injection container to provide the services to be accessed via ExtendedApi.
        /// </summary>
        private void ConfigureExtendedApi(object sender, ExtendedApiToConfigureEventArgs args)
        {
            // Every step receives the event's sender and casts it to Application. The args value
            // is passed along, but none of the steps reads it.
            ConfigureShared(sender, args);
            ConfigureGatewayClients(sender, args);
            ConfigureManagementClients(sender, args);
            ConfigureModelClients(sender, args);
            ConfigureVersioningClients(sender, args);
        }

        /// <summary>
        /// Configures shared services across all client providers.
        /// </summary>
        private void ConfigureShared(object sender, ExtendedApiToConfigureEventArgs args) 
        {
            (sender as Application).AddInternalExtendedApiService<Microsoft.Extensions.Logging.ILogger, ClientPipelineJournalLogger>();
            (sender as Application).AddInternalExtendedApiService<ICloudWorksharingJournalLogger, CloudWorksharingJournalLogger>();
            (sender as Application).AddInternalExtendedApiService<IUserInfoProvider, UserInfoProvider>(new UserInfoProvider(sender as Application));
            (sender as Application).AddInternalExtendedApiService<IProductInfoProvider, ProductInfoProvider>();
        }

        /// <summary>
        /// Configures the gateway service clients.
        /// </summary>
        private void ConfigureGatewayClients(object sender, ExtendedApiToConfigureEventArgs args)
        {
            (sender as Application).AddInternalExtendedApiService<Gateway.UPIUtilitySCH, Gateway.UPIUtilitySCH>();
            (sender as Application).AddInternalExtendedApiService<Gateway.GatewayRequestHeadersProvider, Gateway.GatewayRequestHeadersProvider>();
            (sender as Application).AddInternalExtendedApiService<ICloudWorksharingClientProvider<IAnalyticsClient>, AnalyticsClientProvider>();
            (sender as Application).AddInternalExtendedApiService<ICloudWorksharingClientProvider<IFeatureFlagsClient>, FeatureFlagsClientProvider>();
            (sender as Application).AddInternalExtendedApiService<ICloudWorksharingClientProvider<IForgeDmClient>, ForgeDmClientProvider>();
            (sender as Application).AddInternalExtendedApiService<ICloudWorksharingClientProvider<INotificationClient>, NotificationClientProvider>();
        }

        /// <summary>
        /// Configures the model management service clients.
        /// </summary>
        private void ConfigureManagementClients(object sender, ExtendedApiToConfigureEventArgs args)
        {
            (sender as Application).AddInternalExtendedApiService<ICloudWorksharingClientProvider<IManagementClient>, ManagementClientProvider>();
        }

        /// <summary>
        /// Configures the model service clients.
        /// </summary>
        private void ConfigureModelClients(object sender, ExtendedApiToConfigureEventArgs args)
        {
            (sender as Application).AddInternalExtendedApiService<ICloudWorksharingClientProvider<IModelDataClient>, ModelDataClientProvider>();
            (sender as Application).AddInternalExtendedApiService<ICloudWorksharingClientProvider<IModelPermissionClient>, ModelPermissionsClientProvider>();
            (sender as Application).AddInternalExtendedApiService<ICloudWorksharingClientProvider<IModelsDataClient>, ModelsClientProvider>();
            (sender as Application).AddInternalExtendedApiService<ICloudWorksharingClientProvider<ISyncQueueClient>, ModelSyncQueueClientProvider>();
        }

        /// <summary>
        /// Configures the versioning service clients.
        /// </summary>
        private void ConfigureVersioningClients(object sender, ExtendedApiToConfigureEventArgs args)
        {
            (sender as Application).AddInternalExtendedApiService<ICloudWorksharingClientProvider<IVersioningClient>, VersioningClientProvider>();
        }
    }
}
