/*
 * Publishes an open model with its database files and project folder to a BIM 360 folder through
 * the Desktop Connector service, and looks up, syncs, locks, deletes and polls the local state of
 * workspace items. Publishing happens in two steps. PublishToBim360 checks access, closes the
 * active document and stores the target item, the model path and a flag in Globals.
 * ResumePublishAfterDocClose later takes that item and path, uploads the model and database files,
 * then the rest of the project folder with those files excluded, and reopens the workspace copy.
 * Path helpers derive the project folder (model directory plus model name without extension) and
 * the database file paths from a model path. Most methods create a new DesktopConnectorService per
 * call and pass exceptions to ExceptionsHandler, returning a default instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using Autodesk.AdvanceSteel.InteropServices;

using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;

using Autodesk.DesktopConnector.API;

using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace ASBim360InteractionPlugin
{
    /// <summary>
    /// Result of SyncAndSetLockState: kNotInWorkspace when the paths are not all in the workspace,
    /// kFail on a failed sync, a failed lock or unlock, or an exception.
    /// </summary>
    public enum eActionResult
    {
        kSuccess,
        kFail,
        kNotInWorkspace
    }

    /// <summary>
    /// Returned by CheckFolderAccess; kNoAccess is its starting value, so a null argument, a
    /// non-Item argument, a refusal or an exception all end there.
    /// </summary>
    public enum eFolderAccess
    {
        kOk,
        kNoAccess,
        kProjectAlreadyExists
    }

    /// <summary>
    /// Kind of node wrapped by a Bim360Container; GetAccounts tags each account folder with
    /// kAccount.
    /// </summary>
    public enum eBim360ItemType
    {
        kAccount,
        kProject,
        kFolder,
        kUnknown
    }

    public enum eLockState
    {
        kLock,
        kUnlock
    }

    /// <summary>
    /// WaitForFilesLocalState compares these Description texts, read through
    /// Globals.GetEnumDescription, against the Desktop Connector "LocalState" property strings, so
    /// each text must match the service's wording exactly.
    /// </summary>
    public enum DCItemLocalState
    {
        [Description("New")]
        New,
        [Description("Stale")]
        Stale,
        [Description("Modified")]
        Modified,
        [Description("Cached")]
        Cached,
        [Description("Not cached")]
        NotCached,
        [Description("Error")]
        Error,
        [Description("Conflict")]
        Conflict,
        [Description("Not applicable")]
        NotApplicable,
        [Description("")]
        NonNewFolder
    }

    /// <summary>
    /// Possible outcomes of a service entitlement check.
    /// </summary>
    public enum ServiceEntitlement
    {
        Entitled,
        NotEntitled,
        ConnectionFailure,
        TokenExpired,
        OtherFailure
    }

    /// <summary>
    /// Stateless static helpers; the state they share (dialog handle, publish flag, item to
    /// publish, model path, publish-running flag) lives in Globals.
    /// </summary>
    public class Utils
    {
        /// <summary>
        /// Resumes the publish action after document is closed and adds the project files to BIM 360.
        /// </summary>
        /// <param name="currentItem">Folder where to upload the files.</param>
        /// <param name="modelPath">Project model path.</param>
        public static void ResumePublishAfterDocClose(Bim360Container currentItem, string modelPath)
        {
            try
            {
                // Does nothing when there is no target container or the model path is empty.
                if (currentItem != null && modelPath != "")
                {
                    // The model and database files are uploaded first so that their returned items
                    // can be mapped back to local paths and excluded when PublishProjectFiles
                    // walks the project folder.
                    IEnumerable<Item> publishedItems = PublishModelAndDatabaseFiles(currentItem.Item, modelPath);
                    PublishProjectFiles(currentItem.Item, modelPath, publishedItems);
                    
                    string workspacePath = "";
                    // Finds the uploaded model by its file name so the document can be reopened
                    // from its workspace location. The match is case-sensitive: C:\Proj\Tower.dwg
                    // matches an item named "Tower.dwg" but not "tower.dwg".
                    foreach (Item item in publishedItems)
                    {
                        if (item.Name.Equals(Path.GetFileName(modelPath)))
                        {
                            workspacePath = item.WorkspacePath;
                            break;
                        }
                    }
                    
                    // No matching item means the model was not among the created items, and this
                    // is shown as a sync error. Otherwise the workspace copy is opened with
                    // forReadOnly set to false.
                    if (string.IsNullOrEmpty(workspacePath))
                        System.Windows.Forms.MessageBox.Show(Globals.ErrorWhileSync, Globals.CollabForASPrompt, MessageBoxButtons.OK);
                    else
                        Application.DocumentManager.Open(workspacePath, false);
                }
            }
            catch (System.Exception ex)
            {
                ExceptionsHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Adds the project files to BIM 360. The document is closed and the publish resumes once it is closed.
        /// </summary>
        /// <param name="currentItem">Bim360Container</param>
        public static void PublishToBim360(Bim360Container currentItem)
        {
            try
            {
                if (currentItem == null)
                {
                    return;
                }

                // Both a refusal and a file with the same name already in the target give the same
                // prompt and stop the publish before the document is touched.
                eFolderAccess canUpload = CheckFolderAccess(currentItem.Item);

                if (!(canUpload == eFolderAccess.kOk))
                {
                    System.Windows.Forms.MessageBox.Show(Globals.CannotAccessFolderPrompt, Globals.CollabForASPrompt, MessageBoxButtons.OK);
                    return;
                }

                // The path is read before closing because the Document object is closed and
                // discarded in the next step.
                Document modelToPublish = Application.DocumentManager.MdiActiveDocument;
                string modelPath = modelToPublish.Name;

                // Close the document in order to use all the native publish mechanism provided by DC API
                DocumentExtension.CloseAndDiscard(modelToPublish);

                // These three values hand over to the resume step. They are set only after
                // CloseAndDiscard returns, so an exception there leaves them unchanged.
                Globals.PublishAfterDocClose = true;
                Globals.ItemToPublish = currentItem;
                Globals.ModelPath = modelPath;
            }
            catch (System.Exception ex)
            {
                ExceptionsHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Add model and database files of a BIM 360 project.
        /// </summary>
        /// <param name="uploadTo">Destination uploading point into BIM 360 workspace.</param>
        /// <param name="modelPath">Project model real path.</param>
        /// <returns>Enumerable of uploaded files in the project with the model.</returns>
        public static IEnumerable<Item> PublishModelAndDatabaseFiles(Item uploadTo, string modelPath)
        {
            // Null tells the caller that the upload failed, returned nothing, or threw.
            IEnumerable<Item> ret = null;
            List<string> strFilesToUpload = new List<string>();

            try
            {
                // The model path comes first in the upload list, followed by any existing .mdf and
                // _log.ldf files found next to it.
                strFilesToUpload.Add(modelPath);
                strFilesToUpload.AddRange(GetModelDatabaseFilesPaths(modelPath));

                // The recorded collaboration dialog handle is passed to the service when one
                // exists; otherwise the parameterless constructor is used.
                using (var dcs = Globals.CollaborationDialogHandle != IntPtr.Zero ? new DesktopConnectorService(Globals.CollaborationDialogHandle) : new DesktopConnectorService())
                {
                    CommandResult result = dcs.AddFiles(uploadTo.Id, strFilesToUpload);
                    
                    // A successful command that created no items still counts as failure and
                    // returns null. The using block disposes the service on this early return as
                    // well.
                    if (result != null && result.IsSuccess && result.ItemsCreated.Count() > 0)
                        ret = result.ItemsCreated;
                    else
                        return null;
                }
            }
            catch (System.Exception ex)
            {
                // After an exception ret is still null, so the caller sees the same result as a
                // failed upload.
                ExceptionsHandler.HandleException(ex);
            }

            return ret;
        }


        /// <summary>
        /// Add all the project files except model and database files. Files with extensions defined in Globals.AcceptedFilesForUpload are skipped.
        /// </summary>
        /// <param name="uploadTo">Folder where to upload the files.</param>
        /// <param name="modelPath">Project model path.</param>
        /// <param name="itemsAlreadyPublished">Enumerable of already published items (model and database files).</param>
        public static void PublishProjectFiles(Item uploadTo, string modelPath, IEnumerable<Item> itemsAlreadyPublished)
        {
            try
            {
                // The project folder sits beside the model and is named after it:
                // C:\Proj\Tower.dwg gives C:\Proj\Tower.
                string modelName = Path.GetFileNameWithoutExtension(modelPath);
                string projectFolderPath = Path.Combine(Path.GetDirectoryName(modelPath), modelName);

                // strPublishedItemFolders start with project folder path and end with item.WorkspacePath info
                var strPublishedItemFolders = itemsAlreadyPublished.Select(item => Path.GetFullPath( Path.Combine(Path.GetDirectoryName(modelPath), item.WorkspacePath.Replace(uploadTo.WorkspacePath+"\\", ""))) ).ToList();

                // Each already published item is mapped back to a local path by removing the
                // target folder's workspace path and a backslash from the item's workspace path,
                // then resolving the rest against the model's directory. For example,
                // W\Site\Tower.mdf with target W\Site becomes C:\Proj\Tower.mdf. The tree walk
                // then recreates the project folder under the upload target.
                AddFilesRecursive(uploadTo.Id, projectFolderPath, strPublishedItemFolders);
            }
            catch (System.Exception ex)
            {
                ExceptionsHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Mirrors a local directory tree under parentFolder. It gets or creates a folder named
        /// after dirPath, uploads that directory's top-level files that pass the filter and are not
        /// excluded, then recurses into each subdirectory with the new folder as parent. A path
        /// that does not exist does nothing. An exception in a nested call is caught there, so the
        /// remaining sibling directories are still processed.
        /// </summary>
        public static void AddFilesRecursive(ItemId parentFolder, string dirPath, IEnumerable<string> excludeFiles)
        {
            try
            {
                DirectoryInfo dir = new DirectoryInfo(dirPath);
                string dirName = dir.Name;

                if (Directory.Exists(dirPath))
                {

                    // Each level opens its own service and keeps it open while its subdirectories
                    // are processed, so a deep tree holds one instance per level.
                    using (var dcs = Globals.CollaborationDialogHandle != IntPtr.Zero ? new DesktopConnectorService(Globals.CollaborationDialogHandle) : new DesktopConnectorService())
                    {
                        Item newFolder = dcs.GetOrCreateFolder(parentFolder, dirName);

                        if (newFolder != null)
                        {

                            // A file is kept only when its name ends with none of the entries in
                            // Globals.AcceptedFilesForUpload, compared case-insensitively; an
                            // entry ".bak" drops both x.bak and x.BAK.
                            var filesInDir = Directory.GetFiles(dirPath, "*", SearchOption.TopDirectoryOnly).Where(file => Globals.AcceptedFilesForUpload.All(rejectedExt => !file.EndsWith(rejectedExt, StringComparison.OrdinalIgnoreCase))).ToList();

                            if (filesInDir != null && filesInDir.Count > 0)
                            {
                                // Except compares the full path strings with the default
                                // case-sensitive comparer and also removes duplicates, so excluded
                                // paths must match the form returned by Directory.GetFiles
                                // exactly.
                                var filesInDirClean = filesInDir.Except(excludeFiles).ToList();
                                if (filesInDirClean != null && filesInDirClean.Count > 0)
                                {
                                    dcs.AddFiles(newFolder.Id, filesInDirClean);
                                }
                            }

                            // Subdirectories are walked whether or not any file was uploaded at
                            // this level.
                            string[] dirs = Directory.GetDirectories(dirPath);
                            foreach (var dir2 in dirs)
                                AddFilesRecursive(newFolder.Id, dir2, excludeFiles);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                ExceptionsHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Returns a list with all the user's BIM 360 accounts.
        /// </summary>
        /// <returns>List of BIM 360 Container objects.</returns>
        public static List<Bim360Container> GetAccounts()
        {
            // An empty list is returned when there are no drives, no BIM Docs drive, or an
            // exception.
            List<Bim360Container> retList = new List<Bim360Container>();

            try
            {
                using (var dcs = new DesktopConnectorService())
                {
                    IEnumerable<Drive> drives = dcs.GetDrives();
                    Drive BIMDocsDrive = null;

                    if (drives.Count() > 0)
                    {
                        foreach (var drive in drives)
                        {
                            // The first drive whose type equals
                            // Globals.BIMDocsConnectorDataSourceType is used; its root's child
                            // folders are taken as the accounts.
                            if (Globals.BIMDocsConnectorDataSourceType.Equals(drive.DriveType))
                            {
                                BIMDocsDrive = drive;
                                break;
                            }
                        }

                        if (BIMDocsDrive != null)
                        {
                            var accounts = dcs.GetChildFolders(BIMDocsDrive.Root.Id);

                            foreach (var account in accounts)
                            {
                                var btnAccount = new Bim360Container(account, eBim360ItemType.kAccount);
                                retList.Add(btnAccount);
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                ExceptionsHandler.HandleException(ex);
            }

            return retList;
        }

        /// <summary>
        /// Checks the upload access on a given destination folder.
        /// </summary>
        /// <param name="folderToUploadTo">Destination object in BIM 360 structure.</param>
        /// <returns>eFolderAccess value.</returns>
        public static eFolderAccess CheckFolderAccess(object folderToUploadTo)
        {
            // Starts pessimistic; only an explicit permission grant raises it to kOk.
            eFolderAccess retValue = eFolderAccess.kNoAccess;

            if (folderToUploadTo != null)
            {
                Autodesk.DesktopConnector.API.Item folderItem = null;

                // Exact type comparison, so an object of a type derived from Item is not accepted
                // and the result stays kNoAccess.
                if (folderToUploadTo.GetType() == typeof(Autodesk.DesktopConnector.API.Item))
                {
                    folderItem = folderToUploadTo as Autodesk.DesktopConnector.API.Item;
                }

                if (folderItem != null)
                {
                    try
                    {
                        using (var dcs = new DesktopConnectorService())
                        {
                            // Both checks use the active document. The existence check looks for a
                            // file with the same name under the folder's relative path on the same
                            // drive: folder "Acct\Proj\Models" and document C:\Proj\Tower.dwg give
                            // "Acct\Proj\Models\Tower.dwg". CanAddFiles is asked only when nothing
                            // is found.
                            string[] sourceFiles = new string[] { Application.DocumentManager.MdiActiveDocument.Name };
                            string fileCheckExistName = Path.GetFileName(Application.DocumentManager.MdiActiveDocument.Name);
                            string[] sourceFile = new string[] { Path.Combine(folderItem.RelativePath, fileCheckExistName) };

                            var itemRes = dcs.GetItemsByRelativePaths(folderItem.DriveId, sourceFile);

                            if (itemRes != null && itemRes.Count() > 0)
                            {
                                retValue = eFolderAccess.kProjectAlreadyExists;
                            }
                            else if (dcs.CanAddFiles(folderItem.Id, sourceFiles))
                                retValue = eFolderAccess.kOk;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        ExceptionsHandler.HandleException(ex);
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// Syncs .upd files before opening the file.
        /// </summary>
        /// <param name="fileName">Target file path for syncing.</param>
        public static void SyncASRelatedFilesBeforeOpen(string fileName)
        {
            // sync should be done only if the ASC connector is entitled
            bool isASCEntitled = ConnectWebServices.HasServiceEntitlement("urn:autodesk.com:services:collabcivil3d");

            // When the user is not entitled, nothing is synced and the method simply returns.
            if (isASCEntitled)
            {
                // The .upd path is derived by changing the extension: C:\Proj\Tower.dwg gives
                // C:\Proj\Tower.upd. GetFileItems returns an empty list when that path does not
                // resolve, so nothing is synced.
                IEnumerable<Autodesk.DesktopConnector.API.Item> filesToSync = GetFileItems(new string[] { Path.ChangeExtension(fileName, "upd") });

                if (filesToSync != null && filesToSync.Count() > 0)
                    SyncFileItems(filesToSync);
            }
        }

        /// <summary>
        /// Returns at once on null or empty input. A sync that reports failure shows the sync error
        /// box. An exception from the sync call is reported with the sync error text by the inner
        /// catch, while the outer catch handles failures outside it, such as creating the service.
        /// </summary>
        public static void SyncFileItems(IEnumerable<Item> filesToSync)
        {
            try
            {
                if (filesToSync == null || !filesToSync.Any())
                    return;

                using (var dcs = new DesktopConnectorService())
                {
                    // Lazy projection; the ids are read only when SyncFiles enumerates them.
                    var itemIds = filesToSync.Select(item => item.Id);
                    try
                    {
                        if (!dcs.SyncFiles(itemIds).IsSuccess)
                            System.Windows.Forms.MessageBox.Show(Globals.ErrorWhileSync, Globals.CollabForASPrompt, MessageBoxButtons.OK);
                    }
                    catch (System.Exception ex)
                    {
                        ExceptionsHandler.HandleException(ex, Globals.ErrorWhileSync);
                    }
                }
            }
            catch (System.Exception ex)
            {
                ExceptionsHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Gets the associated model file path for this detail.
        /// </summary>
        /// <param name="strDetailPath">Path of the detail file.</param>
        /// <param name="strModelRelPath">The model relative path from detail to model.</param>
        /// <returns>Model path.</returns>
        public static string GetModelPathFromDetail(string strDetailPath, string strModelRelPath)
        {
            // Empty input, or a detail path with no directory part, returns "". For example,
            // C:\Proj\Details\D1.dwg with ..\Tower.dwg resolves to C:\Proj\Tower.dwg, because
            // GetFullPath collapses "..". An absolute strModelRelPath is returned as it is, since
            // Path.Combine keeps a rooted second argument.
            string strModelPath = "";

            if (string.IsNullOrEmpty(strDetailPath) || string.IsNullOrEmpty(strModelRelPath))
                return strModelPath;

            try
            {
                string strDetailDir = Path.GetDirectoryName(strDetailPath);

                if (!string.IsNullOrEmpty(strDetailDir))
                    strModelPath = Path.GetFullPath(Path.Combine(strDetailDir, strModelRelPath));
            }
            catch (System.Exception ex)
            {
                ExceptionsHandler.HandleException(ex);
            }

            return strModelPath;
        }

        /// <summary>
        /// Gets the associated DB descriptions file path.
        /// </summary>
        /// <param name="strModelPath">Path of the model file.</param>
        /// <returns>DB descriptions file path.</returns>
        public static string GetDbDescsPathFromModelPath(string strModelPath)
        {
            // The file lives in the project folder's Databases subfolder: C:\Proj\Tower.dwg gives
            // C:\Proj\Tower\Databases\dbDescs.db.
            string strDbDescFileName = "dbDescs.db";
            string strDbDescFilePath = "";

            if (string.IsNullOrEmpty(strModelPath))
                return strDbDescFilePath;

            try
            {
                string strProjectPath = GetProjectFolderPathFromModelPath(strModelPath);

                if (!string.IsNullOrEmpty(strProjectPath))
                    strDbDescFilePath = Path.Combine(strProjectPath, "Databases", strDbDescFileName);
            }
            catch (System.Exception ex)
            {
                ExceptionsHandler.HandleException(ex);
            }

            return strDbDescFilePath;
        }

        /// <summary>
        /// Gets associated project folder.
        /// </summary>
        /// <param name="strModelPath">Path of the model file.</param>
        /// <returns>Associated project folder option value.</returns>
        public static string GetProjectFolderPathFromModelPath(string strModelPath)
        {
            string strProjectPath = "";

            if (string.IsNullOrEmpty(strModelPath))
                return strProjectPath;

            try
            {
                // For a root path such as C:\, GetDirectoryName returns null, Path.Combine throws,
                // and the catch leaves the result as "".
                strProjectPath = Path.Combine(Path.GetDirectoryName(strModelPath), Path.GetFileNameWithoutExtension(strModelPath));
            }
            catch (System.Exception ex)
            {
                ExceptionsHandler.HandleException(ex);
            }

            return strProjectPath;
        }
        
        /// <summary>
        /// Gets model relative file items
        /// </summary>
        /// <param name="strModelPath">Model file path</param>
        /// <returns>List of DC items or empty list</returns>
        public static IEnumerable<Item> GetModelRelatedFileItems(string strModelPath)
        {
            // Collects the files inside every child folder of the model's project folder,
            // recursively. Files placed directly in the project folder are not included. An
            // unresolved folder or an exception yields an empty list.
            List<Item> retFileItems = new List<Item>();

            try
            {
                using (var dcs = new DesktopConnectorService())
                {
                    string strProjectPath = GetProjectFolderPathFromModelPath(strModelPath);

                    if (!string.IsNullOrEmpty(strProjectPath))
                    {
                        IEnumerable<WorkspacePathToItemResult> resProjFolderItem = dcs.GetItemsByWorkspacePaths(new string[] { strProjectPath });

                        // Continues only when the lookup returns exactly one result and that
                        // result has a resolved item.
                        if (resProjFolderItem.Count() == 1 && resProjFolderItem.First() != null && resProjFolderItem.First().Item != null)
                        {
                            foreach (var folder in dcs.GetChildFolders(resProjFolderItem.First().Item.Id))
                            {
                                // A folder named DSTV, in any case, is taken whole with no
                                // extension filter. Every other folder is limited to the
                                // extensions in Globals.AcceptedFilesForDownload.
                                var filterExt = string.Equals(folder.Name, "DSTV", StringComparison.OrdinalIgnoreCase) ? null : Globals.AcceptedFilesForDownload;
                                retFileItems.AddRange(GetAllFileItemsInFolder(folder.Id, filterExt));
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                ExceptionsHandler.HandleException(ex);
            }

            return retFileItems;
        }
        
        /// <summary>
        /// Gets detail relative file items
        /// </summary>
        /// <param name="strDetailPath">Detail file path</param>
        /// <param name="strModelRelPath">Relative path from detail</param>
        /// <returns>List of DC items or empty list</returns>
        public static IEnumerable<Item> GetDetailRelatedFileItems(string strDetailPath, string strModelRelPath)
        {
            // When the model path cannot be derived, the dbDescs path is empty as well, so both
            // are skipped and GetFileItems gets an empty list.
            List<string> retFilePaths = new List<string>();
            List<Item> retFileItems = new List<Item>();

            try
            {
                string strModelPath = GetModelPathFromDetail(strDetailPath, strModelRelPath);
                if (!string.IsNullOrEmpty(strModelPath))
                {
                    retFilePaths.Add(strModelPath); // Model path
                }

                string strDbDescPath = GetDbDescsPathFromModelPath(strModelPath);
                if (!string.IsNullOrEmpty(strDbDescPath))
                {
                    retFilePaths.Add(strDbDescPath); // dbDesc path
                }

                retFileItems.AddRange(GetFileItems(retFilePaths));
            }
            catch(System.Exception ex)
            {
                ExceptionsHandler.HandleException(ex);
            }

            return retFileItems;
        }

        

        /// <summary>
        /// Gets all the file items in a given folder and all its subfolders. A extensions filter list can be specified to return only the queried extensions.
        /// </summary>
        /// <param name="parentFolderId">Folder path.</param>
        /// <param name="filterByExt">Specifies also a filter by file extensions.</param>
        /// <returns>List of found files items in folder.</returns>
        private static IEnumerable<Item> GetAllFileItemsInFolder(ItemId parentFolderId, List<string> filterByExt = null)
        {
            // Only files are returned; folders are recursed into but never added themselves.
            List<Item> retFileItems = new List<Item>();

            try
            {
                using (var dcs = new DesktopConnectorService())
                {
                    foreach (var item in dcs.GetFolderContents(parentFolderId))
                    {
                        // The filter uses List.Contains on Path.GetExtension, which keeps the
                        // leading dot and is case-sensitive, so entries must look like ".nc" in
                        // the exact case used on the server.
                        if (item.IsFolder)
                        {
                            retFileItems.AddRange(GetAllFileItemsInFolder(item.Id, filterByExt));
                        }
                        else if ((filterByExt == null) || (filterByExt != null && filterByExt.Contains(Path.GetExtension(item.Name))))
                        {
                            retFileItems.Add(item);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                ExceptionsHandler.HandleException(ex);
            }

            return retFileItems;
        }

        /// <summary>
        /// Paths that fail to resolve are dropped without notice, so the result can be shorter than
        /// the input. An exception yields an empty list.
        /// </summary>
        public static IEnumerable<Item> GetFileItems(IEnumerable<string> files)
        {
            List<Item> retFileItems = new List<Item>();

            try
            {
                using (var dcs = new DesktopConnectorService())
                {
                    retFileItems = dcs.GetItemsByWorkspacePaths(files).Where(resItem => resItem != null && resItem.Result == Result.Success && resItem.Item != null).Select(resItem => resItem.Item).ToList();
                }
            }
            catch (System.Exception ex)
            {
                ExceptionsHandler.HandleException(ex);
            }

            return retFileItems;
        }
        /// <summary>
        /// Same lookup and filtering as GetFileItems but returns only ids; the list is
        /// materialised, so callers can enumerate it more than once.
        /// </summary>
        public static IEnumerable<ItemId> GetFilesItemIds(IEnumerable<string> files)
        {
            List<ItemId> retFileItems = new List<ItemId>();

            try
            {
                using (var dcs = new DesktopConnectorService())
                {
                    retFileItems = dcs.GetItemsByWorkspacePaths(files).Where(resItem => resItem != null && resItem.Result == Result.Success && resItem.Item != null).Select(resItem => resItem.Item.Id).ToList();
                }
            }
            catch (System.Exception ex)
            {
                ExceptionsHandler.HandleException(ex);
            }

            return retFileItems;
        }

        /// <summary>
        /// Empty input gives false. Non-empty input starts as true, and the workspace query runs
        /// only when every path is rooted; all returned flags must then be true.
        /// </summary>
        public static bool AreFilesInDCWorkspace(IEnumerable<string> strFilePaths)
        {
            bool isFileInWorkspace = strFilePaths.Count() != 0;

            try
            {
                if (isFileInWorkspace)
                {
                    bool areRootedPaths = strFilePaths.All(filePath => Path.IsPathRooted(filePath));

                    // all files are in Desktop Connector workspace
                    if (areRootedPaths)
                    {
                        isFileInWorkspace = DesktopConnectorService.AreFilesInWorkspace(strFilePaths).All(resObj => resObj.Value);
                    }
                }
            }
            catch (System.Exception ex)
            {
                ExceptionsHandler.HandleException(ex);
            }

            return isFileInWorkspace;
        }

        /// <summary>
        /// Stays PRESENT_NOT_IN_LOCAL_DRIVE when the lookup returns nothing, a result other than
        /// Success or FileNotFound, or when an exception occurs. A path outside the workspace gives
        /// PRESENT_NOT_ON_SERVER.
        /// </summary>
        public static IFileFunctionalities.eFilePresence CheckFilePresenceInDCWorkspace(string filePath)
        {
            IFileFunctionalities.eFilePresence response = IFileFunctionalities.eFilePresence.PRESENT_NOT_IN_LOCAL_DRIVE;

            try
            {
                using (var dcs = new DesktopConnectorService())
                {
                    string[] tempFilePath = new string[1] { filePath };
                    // The query is made for a single path, so its first entry is taken; an empty
                    // reply would make First throw and fall to the catch, which keeps the default.
                    bool isFileInWorkspace = DesktopConnectorService.AreFilesInWorkspace(tempFilePath).First().Value;

                    if(isFileInWorkspace)
                    {
                        var resItemId = dcs.GetItemsByWorkspacePaths(tempFilePath);

                        if(resItemId.Any())
                        {
                            var confWithItem = resItemId.First();

                            if (confWithItem != null && confWithItem.Result == Result.Success && confWithItem.Item != null)
                            {
                                // file is present both locally and on server
                                response = IFileFunctionalities.eFilePresence.PRESENT_LOCAL_AND_SERVER;
                            }

                            // possibility that file is present only in DC's workspace
                            if (confWithItem != null && confWithItem.Result == Result.FileNotFound)
                            {
                                response = IFileFunctionalities.eFilePresence.PRESENT_NOT_ON_SERVER;
                            }
                        }
                    }
                    else
                    {
                        response = IFileFunctionalities.eFilePresence.PRESENT_NOT_ON_SERVER;
                    }
                }
            }
            catch (System.Exception ex)
            {
                ExceptionsHandler.HandleException(ex);
            }

            return response;
        }

        /// <summary>
        /// Delete file from server from file path.
        /// </summary>
        /// <param name="filePath">File path to delete.</param>
        /// <returns>Success state.</returns>
        public static bool DeleteItemsFromFilePath(string filePath)
        {
            // False unless the delete command reports success; a path outside the workspace
            // returns false without calling the service.
            bool retSuccess = false;

            try
            {
                string[] filePaths = new string[1] { filePath };

                if (AreFilesInDCWorkspace(filePaths))
                {
                    // Only paths that resolve to items give ids; with none, the delete receives an
                    // empty set.
                    var itemIds = Utils.GetFilesItemIds(filePaths);

                    using (var dcs = new DesktopConnectorService())
                    {
                        retSuccess = dcs.DeleteItems(itemIds).IsSuccess;
                    }
                }
            }
            catch (System.Exception ex)
            {
                retSuccess = false;
                ExceptionsHandler.HandleException(ex);
            }

            return retSuccess;
        }

        /// <summary>
        /// Blocks the calling thread while SpinWait.SpinUntil polls GetLocalState until every
        /// returned state string equals the enum's description, or the timeout passes; the default
        /// 200000 ms is 200 seconds. An empty state list satisfies All, so the wait then ends at
        /// once with true.
        /// </summary>
        public static bool WaitForFilesLocalState(IEnumerable<string> files, DCItemLocalState state, double waitTimeout = 200000)
        {
            string strState = Globals.GetEnumDescription(state);

            bool fileSynced = SpinWait.SpinUntil(() =>
            {
                var states = GetLocalState(files);
                return states.All(locstate => locstate.Equals(strState));
            }, TimeSpan.FromMilliseconds(waitTimeout));

            return fileSynced;
        }

        /// <summary>
        /// Only items that resolve are queried, and their "LocalState" property values are returned
        /// as strings. An exception yields an empty sequence.
        /// </summary>
        public static IEnumerable<string> GetLocalState(IEnumerable<string> paths)
        {
            IEnumerable<string> states = new string[] { };
            try
            {
                using (var dcs = new DesktopConnectorService())
                {
                    IEnumerable<WorkspacePathToItemResult> results = dcs.GetItemsByWorkspacePaths(paths);
                    states = dcs.GetProperties(results.Where(wpToItem => wpToItem != null && wpToItem.Item != null).Select(obj => obj.Item.Id), new string[] { "LocalState" }).Values.Select(propObj => propObj.Value.ToString());
                }
            }
            catch (System.Exception ex)
            {
                ExceptionsHandler.HandleException(ex);
            }

            return states;
        }

        /// <summary>
        /// Sync files and try lock state change on them.
        /// </summary>
        /// <param name="strFilesPaths">Absolute paths of the files.</param>
        /// <param name="lockState">Lock state to set on the files.</param>
        /// <returns>eActionResult value.</returns>
        public static eActionResult SyncAndSetLockState(IEnumerable<string> strFilesPaths, eLockState lockState)
        {
            // When the user is not entitled, kSuccess is returned without syncing or locking.
            // Syncing is skipped while Globals.IsPublishCommandRunning is set and counts as
            // success. The loop stops at the first file whose lock or unlock result is not
            // Success; files already changed before it keep their new state. An empty id list also
            // returns kSuccess.
            try
            {
                // only Collaboration for Autocad Civil 3D supports BIM360 lock/unlock process
                bool bIsACCEntitled = ConnectWebServices.HasServiceEntitlement("urn:autodesk.com:services:collabcivil3d");

                if (bIsACCEntitled)
                {
                    if (!AreFilesInDCWorkspace(strFilesPaths))
                        return eActionResult.kNotInWorkspace;

                    // Materialised list, so enumerating it for the sync and again for the lock
                    // loop gives the same ids.
                    var itemIds = Utils.GetFilesItemIds(strFilesPaths);

                    using (var dcs = new DesktopConnectorService())
                    {
                        bool syncResult = true;
                        if (!Globals.IsPublishCommandRunning)
                        {
                            syncResult = dcs.SyncFiles(itemIds).IsSuccess;
                        }
                        if (syncResult)
                        {
                            foreach (var fileId in itemIds)
                            {
                                var lockResult = Autodesk.DesktopConnector.API.LockResult.None;

                                if (lockState.Equals(eLockState.kUnlock))
                                {
                                    lockResult = dcs.UnlockFile(fileId).Result;
                                }
                                else if (lockState.Equals(eLockState.kLock))
                                {
                                    lockResult = dcs.LockFile(fileId).Result;
                                }

                                if (lockResult != Autodesk.DesktopConnector.API.LockResult.Success)
                                {
                                    return eActionResult.kFail;
                                }
                            }
                        }
                        else
                        {
                            return eActionResult.kFail;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                ExceptionsHandler.HandleException(ex);
                return eActionResult.kFail;
            }

            return eActionResult.kSuccess;
        }

        /// <summary>
        /// Gets project associated database files path for a given project file.
        /// </summary>
        /// <param name="strModelPath">Project file path.</param>
        /// <returns>List of database files paths.</returns>
        public static List<string> GetModelDatabaseFilesPaths(string strModelPath)
        {
            // Looks beside the model for "<name>.mdf" and "<name>_log.ldf": C:\Proj\Tower.dwg
            // gives C:\Proj\Tower.mdf and C:\Proj\Tower_log.ldf. Only files that exist are added,
            // so the list may be empty.
            List<string> strFiles = new List<string>();

            try
            {
                string strMdfFile = Path.ChangeExtension(strModelPath, ".mdf");
                if (File.Exists(strMdfFile))
                    strFiles.Add(strMdfFile);

                string strLdfFile = Path.GetDirectoryName(strModelPath) + @"\" + Path.GetFileNameWithoutExtension(strModelPath) + @"_log.ldf";
                if (File.Exists(strLdfFile))
                    strFiles.Add(strLdfFile);
            }
            catch (System.Exception ex)
            {
                ExceptionsHandler.HandleException(ex);
            }

            return strFiles;
        }
    }
}
