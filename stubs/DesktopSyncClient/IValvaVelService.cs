// Stand-in for the desktop sync service's client proxies: the service contract.
using System;
using System.Threading.Tasks;

namespace ValvaVel.API.Proxies
{
    /// <summary>The service's operations, as the facade and the proxy share them.</summary>
    public interface IValvaVelService
    {
        void Discover();
        Task DiscoverAsync();
        void Exit();
        Task ExitAsync();
        DataSourceInstance[] GetDataSources(ExecutionContext executionContext);
        Task<DataSourceInstance[]> GetDataSourcesAsync(ExecutionContext executionContext);
        Item[] GetChildren(ExecutionContext executionContext, ItemId parentContainerId, ChildOptions childOptions);
        Task<Item[]> GetChildrenAsync(ExecutionContext executionContext, ItemId parentContainerId, ChildOptions childOptions);
        PropertyDefinition[] GetAvailablePropertyDefinitions(ExecutionContext context, Guid dataSourceInstanceId);
        Task<PropertyDefinition[]> GetAvailablePropertyDefinitionsAsync(ExecutionContext context, Guid dataSourceInstanceId);
        PropertyDefinition[] GetDefaultActivePropertyDefinitions(ExecutionContext executionContext, Guid dataSourceInstanceId);
        Task<PropertyDefinition[]> GetDefaultActivePropertyDefinitionsAsync(ExecutionContext executionContext, Guid dataSourceInstanceId);
        PropertyValues GetProperties(ExecutionContext executionContext, ItemId[] itemIds, string[] propertyDefinitionIds, PropertySettings settings);
        Task<PropertyValues> GetPropertiesAsync(ExecutionContext executionContext, ItemId[] itemIds, string[] propertyDefinitionIds, PropertySettings settings);
        Item[] GetItemsByPaths(ExecutionContext executionContext, Guid dataSourceInstanceId, string[] paths);
        Task<Item[]> GetItemsByPathsAsync(ExecutionContext executionContext, Guid dataSourceInstanceId, string[] paths);
        ItemWithPermanentId[] GetItemsByPermanentIds(ExecutionContext executionContext, string[] permanentIds);
        Task<ItemWithPermanentId[]> GetItemsByPermanentIdsAsync(ExecutionContext executionContext, string[] permanentIds);
        ItemIdWithPermanentId[] GetPermanentIds(ExecutionContext executionContext, ItemId[] itemIds);
        Task<ItemIdWithPermanentId[]> GetPermanentIdsAsync(ExecutionContext executionContext, ItemId[] itemIds);
        ItemWithWorkspace[] GetItemsByWorkspacePaths(ExecutionContext executionContext, string[] fullPathToWorkspaceItem);
        Task<ItemWithWorkspace[]> GetItemsByWorkspacePathsAsync(ExecutionContext executionContext, string[] fullPathToWorkspaceItem);
        void SyncOnNextOpen(ExecutionContext executionContext, ItemId[] itemsIdsToSync);
        Task SyncOnNextOpenAsync(ExecutionContext executionContext, ItemId[] itemsIdsToSync);
        CommandResult SyncFiles(ExecutionContext executionContext, ItemId[] itemIds);
        Task<CommandResult> SyncFilesAsync(ExecutionContext executionContext, ItemId[] itemIds);
        Command[] GetCommands(ExecutionContext executionContext, CommandContext commandContext);
        Task<Command[]> GetCommandsAsync(ExecutionContext executionContext, CommandContext commandContext);
        Command[] GetRootNodeCommands(ExecutionContext executionContext, CommandContext commandContext);
        Task<Command[]> GetRootNodeCommandsAsync(ExecutionContext executionContext, CommandContext commandContext);
        CommandResult ExecuteCommand(ExecutionContext executionContext, Command command, CommandContext commandContext);
        Task<CommandResult> ExecuteCommandAsync(ExecutionContext executionContext, Command command, CommandContext commandContext);
        DropEffect CanDropFilesOnContainer(ExecutionContext executionContext, DropEffect allowedDropEffect, ClipboardDataObject clipboardData, ItemId itemId);
        Task<DropEffect> CanDropFilesOnContainerAsync(ExecutionContext executionContext, DropEffect allowedDropEffect, ClipboardDataObject clipboardData, ItemId itemId);
        CommandResult DropFilesOnContainer(ExecutionContext executionContext, DropEffect allowedDropEffect, ClipboardDataObject clipboardData, ItemId container);
        Task<CommandResult> DropFilesOnContainerAsync(ExecutionContext executionContext, DropEffect allowedDropEffect, ClipboardDataObject clipboardData, ItemId container);
        void OpenItemFromData(ExecutionContext executionContext, ExternalDataObject dataObject);
        Task OpenItemFromDataAsync(ExecutionContext executionContext, ExternalDataObject dataObject);
        void FileClosedWithinRunningProcess(ExecutionContext executionContext, int processId, string closedFilePath);
        Task FileClosedWithinRunningProcessAsync(ExecutionContext executionContext, int processId, string closedFilePath);
        TranslationResult[] TranslateItem(ExecutionContext ctx, TranslationItem[] items);
        Task<TranslationResult[]> TranslateItemAsync(ExecutionContext ctx, TranslationItem[] items);
    }
}
