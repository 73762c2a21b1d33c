// Stand-in for the document-management service's client: the connection to the desktop service, which is not running here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.DesktopConnector.API
{
    /// <summary>
    /// The desktop service cannot be had: every request that would go to it answers "not connected";
    /// no local path lies in its (absent) workspace.
    /// </summary>
    public class DesktopConnectorService : IDisposable
    {
        public const string NotConnectedMessage = "Not connected: the desktop connector service is not running.";

        public DesktopConnectorService() { }
        public DesktopConnectorService(IntPtr ownerWindow) { }

        private static T NotConnected<T>()
        {
            throw new DesktopConnectorNotRunningException(NotConnectedMessage);
        }

        public static IEnumerable<KeyValuePair<string, bool>> AreFilesInWorkspace(IEnumerable<string> paths)
        {
            return paths.Select(p => new KeyValuePair<string, bool>(p, false)).ToList();
        }

        public IEnumerable<Drive> GetDrives() { return NotConnected<IEnumerable<Drive>>(); }
        public IEnumerable<Item> GetChildFolders(ItemId parent) { return NotConnected<IEnumerable<Item>>(); }
        public IEnumerable<Item> GetFolderContents(ItemId folder) { return NotConnected<IEnumerable<Item>>(); }
        public IEnumerable<WorkspacePathToItemResult> GetItemsByWorkspacePaths(IEnumerable<string> paths) { return NotConnected<IEnumerable<WorkspacePathToItemResult>>(); }
        public IEnumerable<Item> GetItemsByRelativePaths(System.Guid driveId, IEnumerable<string> relativePaths) { return NotConnected<IEnumerable<Item>>(); }
        public PropertyValues GetProperties(IEnumerable<ItemId> ids, IEnumerable<string> names) { return NotConnected<PropertyValues>(); }
        public IEnumerable<PropertyDefinition> GetPropertyDefinitions(System.Guid driveId) { return NotConnected<IEnumerable<PropertyDefinition>>(); }
        public void Discover() { NotConnected<bool>(); }
        public Item GetOrCreateFolder(ItemId parent, string name) { return NotConnected<Item>(); }
        public bool CanAddFiles(ItemId folder, IEnumerable<string> files) { return NotConnected<bool>(); }
        public CommandResult AddFiles(ItemId folder, IEnumerable<string> files) { return NotConnected<CommandResult>(); }
        public CommandResult Download(IEnumerable<ItemId> ids) { return NotConnected<CommandResult>(); }
        public CommandResult SyncFiles(IEnumerable<ItemId> ids) { return NotConnected<CommandResult>(); }
        public CommandResult DeleteItems(IEnumerable<ItemId> ids) { return NotConnected<CommandResult>(); }
        public LockFileResult LockFile(ItemId id) { return NotConnected<LockFileResult>(); }
        public LockFileResult UnlockFile(ItemId id) { return NotConnected<LockFileResult>(); }
        public IEnumerable<PermanentIdToItemResult> GetItemsByPermanentIds(IEnumerable<string> permanentIds) { return NotConnected<IEnumerable<PermanentIdToItemResult>>(); }
        public IEnumerable<ItemIdToPermanentIdResult> GetPermanentIds(IEnumerable<ItemId> ids) { return NotConnected<IEnumerable<ItemIdToPermanentIdResult>>(); }
        public void FileClosedWithinRunningProcess(int processId, string path) { NotConnected<bool>(); }
        public IEnumerable<TranslationResult> TranslateItem(IEnumerable<TranslationItem> items) { return NotConnected<IEnumerable<TranslationResult>>(); }

        public void Dispose() { }
    }
}
