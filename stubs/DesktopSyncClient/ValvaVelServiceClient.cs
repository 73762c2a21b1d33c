// Stand-in for the desktop sync service's client proxies: the service proxy.
using System;
using System.ServiceModel;
using System.Threading.Tasks;

namespace ValvaVel.API.Proxies
{
    /// <summary>
    /// The proxy of the service that listens on a local named pipe. The service is not part of this
    /// build, so every operation fails as a proxy does when nothing listens: EndpointNotFoundException.
    /// </summary>
    public sealed class ValvaVelServiceClient : IValvaVelService, IDisposable
    {
        public static ValvaVelServiceClient CreateInstance() => new ValvaVelServiceClient();

        internal static EndpointNotFoundException NoService() => new EndpointNotFoundException("There was no endpoint listening for the desktop sync service.");

        public void Discover() => throw NoService();
        public Task DiscoverAsync() => throw NoService();
        public void Exit() => throw NoService();
        public Task ExitAsync() => throw NoService();
        public DataSourceInstance[] GetDataSources(ExecutionContext executionContext) => throw NoService();
        public Task<DataSourceInstance[]> GetDataSourcesAsync(ExecutionContext executionContext) => throw NoService();
        public Item[] GetChildren(ExecutionContext executionContext, ItemId parentContainerId, ChildOptions childOptions) => throw NoService();
        public Task<Item[]> GetChildrenAsync(ExecutionContext executionContext, ItemId parentContainerId, ChildOptions childOptions) => throw NoService();
        public PropertyDefinition[] GetAvailablePropertyDefinitions(ExecutionContext context, Guid dataSourceInstanceId) => throw NoService();
        public Task<PropertyDefinition[]> GetAvailablePropertyDefinitionsAsync(ExecutionContext context, Guid dataSourceInstanceId) => throw NoService();
        public PropertyDefinition[] GetDefaultActivePropertyDefinitions(ExecutionContext executionContext, Guid dataSourceInstanceId) => throw NoService();
        public Task<PropertyDefinition[]> GetDefaultActivePropertyDefinitionsAsync(ExecutionContext executionContext, Guid dataSourceInstanceId) => throw NoService();
        public PropertyValues GetProperties(ExecutionContext executionContext, ItemId[] itemIds, string[] propertyDefinitionIds, PropertySettings settings) => throw NoService();
        public Task<PropertyValues> GetPropertiesAsync(ExecutionContext executionContext, ItemId[] itemIds, string[] propertyDefinitionIds, PropertySettings settings) => throw NoService();
        public Item[] GetItemsByPaths(ExecutionContext executionContext, Guid dataSourceInstanceId, string[] paths) => throw NoService();
        public Task<Item[]> GetItemsByPathsAsync(ExecutionContext executionContext, Guid dataSourceInstanceId, string[] paths) => throw NoService();
        public ItemWithPermanentId[] GetItemsByPermanentIds(ExecutionContext executionContext, string[] permanentIds) => throw NoService();
        public Task<ItemWithPermanentId[]> GetItemsByPermanentIdsAsync(ExecutionContext executionContext, string[] permanentIds) => throw NoService();
        public ItemIdWithPermanentId[] GetPermanentIds(ExecutionContext executionContext, ItemId[] itemIds) => throw NoService();
        public Task<ItemIdWithPermanentId[]> GetPermanentIdsAsync(ExecutionContext executionContext, ItemId[] itemIds) => throw NoService();
        public ItemWithWorkspace[] GetItemsByWorkspacePaths(ExecutionContext executionContext, string[] fullPathToWorkspaceItem) => throw NoService();
        public Task<ItemWithWorkspace[]> GetItemsByWorkspacePathsAsync(ExecutionContext executionContext, string[] fullPathToWorkspaceItem) => throw NoService();
        public void SyncOnNextOpen(ExecutionContext executionContext, ItemId[] itemsIdsToSync) => throw NoService();
        public Task SyncOnNextOpenAsync(ExecutionContext executionContext, ItemId[] itemsIdsToSync) => throw NoService();
        public CommandResult SyncFiles(ExecutionContext executionContext, ItemId[] itemIds) => throw NoService();
        public Task<CommandResult> SyncFilesAsync(ExecutionContext executionContext, ItemId[] itemIds) => throw NoService();
        public Command[] GetCommands(ExecutionContext executionContext, CommandContext commandContext) => throw NoService();
        public Task<Command[]> GetCommandsAsync(ExecutionContext executionContext, CommandContext commandContext) => throw NoService();
        public Command[] GetRootNodeCommands(ExecutionContext executionContext, CommandContext commandContext) => throw NoService();
        public Task<Command[]> GetRootNodeCommandsAsync(ExecutionContext executionContext, CommandContext commandContext) => throw NoService();
        public CommandResult ExecuteCommand(ExecutionContext executionContext, Command command, CommandContext commandContext) => throw NoService();
        public Task<CommandResult> ExecuteCommandAsync(ExecutionContext executionContext, Command command, CommandContext commandContext) => throw NoService();
        public DropEffect CanDropFilesOnContainer(ExecutionContext executionContext, DropEffect allowedDropEffect, ClipboardDataObject clipboardData, ItemId itemId) => throw NoService();
        public Task<DropEffect> CanDropFilesOnContainerAsync(ExecutionContext executionContext, DropEffect allowedDropEffect, ClipboardDataObject clipboardData, ItemId itemId) => throw NoService();
        public CommandResult DropFilesOnContainer(ExecutionContext executionContext, DropEffect allowedDropEffect, ClipboardDataObject clipboardData, ItemId container) => throw NoService();
        public Task<CommandResult> DropFilesOnContainerAsync(ExecutionContext executionContext, DropEffect allowedDropEffect, ClipboardDataObject clipboardData, ItemId container) => throw NoService();
        public void OpenItemFromData(ExecutionContext executionContext, ExternalDataObject dataObject) => throw NoService();
        public Task OpenItemFromDataAsync(ExecutionContext executionContext, ExternalDataObject dataObject) => throw NoService();
        public void FileClosedWithinRunningProcess(ExecutionContext executionContext, int processId, string closedFilePath) => throw NoService();
        public Task FileClosedWithinRunningProcessAsync(ExecutionContext executionContext, int processId, string closedFilePath) => throw NoService();
        public TranslationResult[] TranslateItem(ExecutionContext ctx, TranslationItem[] items) => throw NoService();
        public Task<TranslationResult[]> TranslateItemAsync(ExecutionContext ctx, TranslationItem[] items) => throw NoService();

        public void Dispose()
        {
        }
    }
}
