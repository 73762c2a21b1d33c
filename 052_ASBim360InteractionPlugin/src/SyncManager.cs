/*
 * Keeps a per-model state table so that the related cloud files of opened models are synced one
 * model at a time. A new model starts syncing when nothing else is busy, and otherwise waits. When
 * a sync finishes, its entry becomes done, or is dropped if the model was closed in the meantime,
 * and a waiting model is started. Syncs may finish on a background task, so the table is shared
 * across threads under one lock.
 */
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.DesktopConnector.API;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ASBim360InteractionPlugin
{
    public class SyncManager
    {
        /// <summary>
        /// kModelClosedWhileSyncRunning keeps a closed model counted as busy until its running sync
        /// reports back.
        /// </summary>
        enum eCurrentAction { kSyncDone, kSyncInProgress, kWaitingForSync, kModelClosedWhileSyncRunning };
        /// <summary>
        /// Maps model path to its eCurrentAction; all access is guarded by _syncLock, since SyncFinished
        /// can be reached from a Task.Run thread.
        /// </summary>
        static Hashtable _modelsAndActions = new Hashtable();
        static readonly object _syncLock = new object();
        
        public static bool IsSyncInProgress()
        {
            lock (_syncLock)
            foreach (DictionaryEntry entry in _modelsAndActions)
            {
                if ((eCurrentAction)entry.Value == eCurrentAction.kSyncInProgress ||
                    (eCurrentAction)entry.Value == eCurrentAction.kModelClosedWhileSyncRunning)
                {
                    return true;
                }
            }

            return false;
        }

        static void RunNextPendingSync()
        {
            // Called only from SyncFinished while _syncLock is held. Hashtable order is
            // unspecified, so the model picked need not be the earliest added. Returning right
            // after the write keeps the enumerator from advancing over the changed table.
            foreach (DictionaryEntry entry in _modelsAndActions)
            {
                if ((eCurrentAction)entry.Value == eCurrentAction.kWaitingForSync)
                {
                    string strKey = (string)entry.Key;
                    _modelsAndActions[strKey] = eCurrentAction.kSyncInProgress;
                    SyncASRelatedFilesAfterOpen(strKey);
                    return;
                }
            }
        }

        public static void RemoveModelFromManager(string strModel)
        {
            lock (_syncLock)
            if (_modelsAndActions.ContainsKey(strModel))
            {
                // A model closed during its own sync keeps its entry, since SyncFinished needs
                // that entry to start the next waiting model.
                if ((eCurrentAction)_modelsAndActions[strModel] == eCurrentAction.kSyncInProgress)
                {
                    _modelsAndActions[strModel] = eCurrentAction.kModelClosedWhileSyncRunning;
                }
                else
                {
                    _modelsAndActions.Remove(strModel);
                }
            }
        }

        static void SyncFinished(string strModel)
        {
            lock (_syncLock)
            if (_modelsAndActions.ContainsKey(strModel))
            {
                if ((eCurrentAction)_modelsAndActions[strModel] == eCurrentAction.kModelClosedWhileSyncRunning)
                {
                    _modelsAndActions.Remove(strModel);
                }
                else
                {
                    // Done entries stay in the table, so AddModelToManager does not sync the same
                    // path again until RemoveModelFromManager drops it.
                    _modelsAndActions[strModel] = eCurrentAction.kSyncDone;
                }

                RunNextPendingSync();
            }
        }

        public static void AddModelToManager(string strModel)
        {
            // Monitor locks are reentrant, so the nested locks in IsSyncInProgress, and in
            // SyncFinished on the synchronous path, do not block this thread.
            lock (_syncLock)
            if (!_modelsAndActions.ContainsKey(strModel))
            {
                if (IsSyncInProgress())
                {
                    _modelsAndActions.Add(strModel, eCurrentAction.kWaitingForSync);
                }
                else
                {
                    _modelsAndActions.Add(strModel, eCurrentAction.kSyncInProgress);
                    SyncASRelatedFilesAfterOpen(strModel);
                }
            }
        }

        static void SyncASRelatedFilesAfterOpen(string strFilePath)
        {
            if (!ConnectWebServices.HasServiceEntitlement()) return;

            string currentDWG = string.Empty;
            // IsCurrentDWGDerived fills currentDWG by ref; for a derived drawing, the related
            // items are synced on the calling thread and SyncFinished runs before returning.
            bool bCurrentOpenedFileIsDWG = DwgManager.IsCurrentDWGDerived(ref currentDWG);

            if (bCurrentOpenedFileIsDWG)
            {
                Utils.SyncFileItems(Utils.GetDetailRelatedFileItems(strFilePath, currentDWG));
                SyncFinished(strFilePath);

                return;
            }

            // Other models are handled on a thread-pool task, so the caller returns at once and
            // SyncFinished is reached later from that thread.
            Task.Run(() =>
            {
                try
                {
                    string modelDir = Utils.GetProjectFolderPathFromModelPath(strFilePath);
                    if (!string.IsNullOrEmpty(modelDir))
                    {
                        using (DesktopConnectorService conn = new DesktopConnectorService())
                        {
                            var projectItems = conn.GetItemsByWorkspacePaths(new[] { modelDir });

                            // Downloads only when the workspace lookup yields exactly one item
                            // with a non-null Item; otherwise nothing is downloaded, but the sync
                            // still counts as finished.
                            if (projectItems.Count() == 1
                                && projectItems.First() != null
                                && projectItems.First().Item != null)
                            {
                                //Download child elements.
                                foreach (var childItem in
                                    conn.GetChildFolders(projectItems.First().Item.Id))
                                {
                                    // Each child folder is downloaded in its own call and try
                                    // block, so one failure shows its message and the remaining
                                    // children are still tried.
                                    try
                                    {
                                        var itemIdList = new List<ItemId>();

                                        itemIdList.Add(childItem.Id);
                                        conn.Download(itemIdList);

                                    }
                                    catch (Exception ex)
                                    {
                                        System.Windows.Forms.MessageBox.Show(ex.Message);
                                    }
                                }
                            }
                        }
                    }

                    SyncFinished(strFilePath);
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                    // SyncFinished also runs on the error path, so a failed sync still releases
                    // the queue.
                    SyncFinished(strFilePath);
                }
            });
        }
    }

}
