/*
 * Fetches Fabrication configurations from the cloud configuration client into a per-user folder
 * and keeps them current. Download runs in the background and reports progress through the OnNext
 * and OnError observer callbacks into the view's progress bar. It then marks most files read-only,
 * records the cloud id and version in SYNC.INFO and hands the folder to the view on the UI thread.
 * GetIsInSync, UpdateInSync and GetSyncDifferences compare the version stored in SYNC.INFO with
 * the cloud history, and Sync pulls newer files into a temporary folder before swapping them in.
 * The observer flags, the cancellation source and View are instance state shared by all of these
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FabricationPartBrowser;
using FabricationPartBrowser.Modules;
using FabSettings;
using Autodesk.Fabrication.Common.Entities.Config;
using Autodesk.Fabrication.Common.Entities.FileTracking;
using System.Threading;
using System.IO;
using FabricationPartBrowser.Properties;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.Fabrication.Cloud.Configuration.Client;
using Autodesk.Revit.Fabrication.Configuration.Services;
using Autodesk.Fabrication.Common.Entities.Config.Request;
using Autodesk.Http.JsonApi;
using Autodesk.Http;
using FabricationConfigurationInfo = Autodesk.Fabrication.Common.Entities.Config.FabricationConfigurationInfo;

namespace Autodesk.Revit.Fabrication.Configuration.ViewModel
{
    public class ConfigurationDownloader : IObserver<FabricationConfigurationOperationStatus>, IDisposable
    {
        /// <summary>
        /// Extensions that stay writable when a file sits directly in the download folder;
        /// FileInfo.Extension includes the leading dot, so these compare against it directly,
        /// ignoring case.
        /// </summary>
        private static string[] _writeableTopDirExtensions = { ".PRD", ".PMD"  };

        private   readonly IClientManagerService _clientManagerService;
        private   readonly IFabricationCloudConfigurationClient _cloudConfigClient;
        /// <summary>
        /// Created fresh by each Download, and only its token is passed to the download call; Sync
        /// passes no token, so CancelDownload has no effect on a running Sync.
        /// </summary>
        private   CancellationTokenSource _cancellationToken;
        private   FabricationConfigurationInfo _selectedConfig;
        private   ConfigurationEntry _syncEntry;
        private   FabricationConfigurationUserControl m_view;
        /// <summary>
        /// Outcome flags of the current Download, reset at its start and set by its own catch
        /// blocks or by OnError; Sync keeps its own local flag and never reads them.
        /// </summary>
        private   bool m_bFailure = false;
        private   bool m_bCancelled = false;
        /// <summary>
        /// True from the start of Download until its continuation runs; UpdateInSync uses it to
        /// still check entries that are not yet marked connected.
        /// </summary>
        private   bool m_bDownloading = false;
        /// <summary>
        /// Folder of the last successful Download; it stays null when the download failed or was
        /// cancelled, and FinishConnect receives that null.
        /// </summary>
        private   string m_fullpath;
        /// <summary>
        /// Whether the cancellation came from the user; OnError passes the current value back into
        /// CancelDownload, so an internal error does not overwrite it.
        /// </summary>
        private   bool m_bUserCancelled = false;

        /// <summary>
        /// Replaces copyTo with copyFrom, keeping the old copy as copyTo.old until the move
        /// succeeds, so a failed move restores the original. copyTo must already exist: otherwise
        /// SetAttributes throws, the outer catch reports false and nothing moves. Returns true only
        /// when the new file is in place; failures to reapply read-only or to delete the .old copy
        /// are ignored.
        /// </summary>
        private bool SafeMoveFile(string copyFrom, string copyTo, bool bSetReadOnly)
        {
            bool bCopyFailed = false;
            try
            {
                // A leftover .old from an earlier run is deleted first because File.Move throws
                // when the destination already exists.
                string tempPath = copyTo + ".old";
                // remove any previous copy
                if (File.Exists(tempPath))
                    File.Delete(tempPath);

                // Clearing the attributes lets the .old copy be deleted afterwards, since
                // File.Delete throws on a read-only file.
                File.SetAttributes(copyTo, FileAttributes.Normal);

                // rename existing file
                File.Move(copyTo, tempPath);

                try
                {
                    File.Move(copyFrom, copyTo);
                }
                catch (Exception)
                {
                    bCopyFailed = true;
                }
                if (!bCopyFailed)
                {
                    try
                    {
                        // Reapplies read-only when the replaced file had it, so a Sync keeps the
                        // attribute that Download set.
                        if (bSetReadOnly)
                        {
                            File.SetAttributes(copyTo, FileAttributes.ReadOnly);
                        }
                        File.Delete(tempPath);
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    // restore old file
                    try
                    {
                        // Puts the original back; copyFrom stays where it was, and in Sync the
                        // temporary folder cleanup removes it.
                        File.Move(tempPath, copyTo);
                    }
                    catch (Exception)
                    {
                    }
                }

            }
            catch (Exception)
            {
                // ignore it, we can skip copying it
                bCopyFailed = true;
            }
            return !bCopyFailed;
        }
        /// <summary>
        /// Deletes a directory tree depth-first, clearing attributes so read-only files can go, and
        /// keeps going past individual failures. Returns false if any file, subfolder or the folder
        /// itself could not be removed. target_dir must exist, because the GetFiles and
        /// GetDirectories calls sit outside any try and their exceptions propagate.
        /// </summary>
        public static bool SafeDeleteDirectory(string target_dir)
        {
            bool bFailed = false;
            string[] files = Directory.GetFiles(target_dir);
            string[] dirs = Directory.GetDirectories(target_dir);

            foreach (string file in files)
            {
                try
                {
                    File.SetAttributes(file, FileAttributes.Normal);
                    File.Delete(file);
                }
                catch (Exception)
                {
                    bFailed = true;
                }
            }

            foreach (string dir in dirs)
            {
                if (!SafeDeleteDirectory(dir))
                {
                    bFailed = true;
                }
            }

            try
            {
                // Non-recursive delete: it only succeeds when every entry above was removed,
                // otherwise it throws and the result becomes false.
                Directory.Delete(target_dir, false);
            }
            catch (Exception)
            {
                bFailed = true;
            }
            return !bFailed;
        }

        /// <summary>
        /// The cloud client is read once here and this reference is used by every later call;
        /// GetIsInSync checks it for null.
        /// </summary>
        public ConfigurationDownloader( IClientManagerService clientManagerService)
        {
            _clientManagerService = clientManagerService;
            _cloudConfigClient = _clientManagerService.CloudConfigClient;
        }

        /// <summary>
        /// Progress maximum stored on the view; with no view the getter reports 1 and the setter
        /// drops the value.
        /// </summary>
        public int TotalFiles
        {
            get
            {
                if (View == null)
                    return 1;
                else
                    return View.MaxProgressValue;
            }
            set
            {
                if (View != null)
                    View.MaxProgressValue = value;
            }
        }
        /// <summary>
        /// Progress position on the view; it reads 0 and ignores writes while no view is set.
        /// </summary>
        public int CurrentFile
        {
            get
            {
                if (View == null)
                    return 0;
                else
                    return View.CurrentProgressValue;
            }
            set
            {
                if (View != null)
                    View.CurrentProgressValue = value;
            }
        }

        internal FabricationConfigurationInfo SelectedConfig
        {
            get { return _selectedConfig; }
            set { _selectedConfig = value; }
        }

        internal ConfigurationEntry SyncEntry
        {
            get { return _syncEntry; }
            set { _syncEntry = value; }
        }

        internal FabricationConfigurationUserControl View
        {
            get { return m_view; }
            set { m_view = value; }
        }

        internal string DownloadPath
        {
            get { return m_fullpath; }
            set { m_fullpath = value; }
        }

        /// <summary>
        /// Progress callback from the client subscription; the total is cast to int and pushed to
        /// the view on whatever thread the client raises it, since no marshaling is done here.
        /// </summary>
        public void OnNext(FabricationConfigurationOperationStatus value)
        {
            TotalFiles = (int)value.TotalFiles;
            CurrentFile = value.CurrentFile;
        }

        /// <summary>
        /// Cancels the running Download and records the error kind: an OperationCanceledException
        /// counts as cancelled, anything else as a failure. Passing m_bUserCancelled keeps the
        /// user-cancel flag as it was.
        /// </summary>
        public void OnError(Exception error)
        {
            CancelDownload(m_bUserCancelled);
            if (error is OperationCanceledException)
            {
                m_bCancelled = true;
            }
            else
            {
                m_bFailure = true;
            }
        }

        public void OnCompleted()
        {
            // Do nothing.
        }

        /// <summary>
        /// Records who asked and signals the current token; before the first Download there is no
        /// source, and only the flag changes.
        /// </summary>
        internal void CancelDownload(bool userCancelled)
        {
            m_bUserCancelled = userCancelled;
            if (_cancellationToken != null)
            {
                _cancellationToken.Cancel();
            }
        }

        /// <summary>
        /// Returns whether path resolves to somewhere below folder after both are made absolute.
        /// The root gets exactly one trailing separator, so for folder C:\a\b the path C:\a\bc\x is
        /// rejected while C:\a\b\x passes. The folder itself, and any path GetFullPath cannot
        /// parse, give false. The comparison ignores case.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            try
            {
                string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Tries random names under the user temp path until one is used by neither a file nor a
        /// folder, then creates that folder; the caller owns it and must delete it.
        /// </summary>
        private string GetTempFolder()
        {
            string tempFolder;

            do
            {
                tempFolder = Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
            } while (Directory.Exists(tempFolder) || File.Exists(tempFolder));

            Directory.CreateDirectory(tempFolder);
            return tempFolder;
        }

        /// <summary>
        /// Root for all local configurations, LocalApplicationData\Autodesk\Fabrication; each
        /// configuration lives in a subfolder named after it.
        /// </summary>
        private string GetRootConfigFolder(bool createIt)
        {
            string assemblyLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Autodesk", "Fabrication");
            if (createIt && !Directory.Exists(assemblyLocation))
            {
                Directory.CreateDirectory(assemblyLocation);
            }
            return assemblyLocation;
        }

        /// <summary>
        /// Reads the synced version from the configuration's SYNC.INFO: the first line holds the
        /// cloud id and is skipped, and the second is the version. A line of 42 gives 42, a missing
        /// second line converts to 0, and a negative or non-numeric value throws. File.OpenText
        /// throws when SYNC.INFO does not exist, so callers rely on their own catch blocks.
        /// </summary>
        private uint GetConnectedVersion(string configName)
        {
            uint version = 0;

            string localPath = Path.Combine(GetRootConfigFolder(true), configName);
            string versionInfoPath = Path.Combine(localPath, "SYNC.INFO");
            System.IO.StreamReader file = File.OpenText(versionInfoPath);
            if (file != null)
            {
                string cloudId = file.ReadLine();
                string ver = file.ReadLine();
                file.Close();

                version = (uint)Convert.ToDecimal(ver);
            }

            return version;
        }

        /// <summary>
        /// Overwrites SYNC.INFO with the cloud id and the version, in the layout
        /// GetConnectedVersion reads. The subfolder must already exist, because File.CreateText
        /// does not create it. I/O errors throw, and the returned flag is false whenever the method
        /// returns.
        /// </summary>
        private bool SetConnectedVersion(FabricationConfigurationInfo config, uint version)
        {
            bool failed = false;

            string localPath = Path.Combine(GetRootConfigFolder(true), config.Name);
            string versionInfoPath = Path.Combine(localPath, "SYNC.INFO");
            System.IO.StreamWriter file = File.CreateText(versionInfoPath);
            if (file != null)
            {
                file.WriteLine(config.Id.ToString());
                file.WriteLine(version);
                file.Close();
            }

            return failed;
        }
        /// <summary>
        /// Fills entry.SyncDifferences with a readable list of the cloud changes after the stored
        /// version: one line per changed service or system template, followed by its named
        /// dependencies. It returns at once and the text arrives later from a background task; an
        /// entry already in sync is left alone.
        /// </summary>
        public void GetSyncDifferences(FabricationConfigurationUserControl view, ConfigurationEntry entry)
        {
            if ((entry == null) || !(entry.IsConnected))
                throw new Exception("Entry must be a connected configuration");
            if (entry.m_cloudInfo == null)
                throw new Exception("Entry is Offline");
            if (entry.IsInSync)
                return;

            ConfigurationEntry localEntry = entry;
            View = view;

            Task.Run(async () =>
            {
                string differences="";
                // Read outside the try, so a missing SYNC.INFO faults the task and SyncDifferences
                // is not set.
                uint currentVersion =  GetConnectedVersion(entry.m_cloudInfo.Name);

                IEnumerable<VersionInfo> dif = null;
                try
                {
                    // A failed history request is only logged; differences stays empty and the
                    // entry receives an empty string.
                    dif = await _cloudConfigClient.GetVersionHistory(localEntry.m_cloudInfo.Id, currentVersion).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine(ex.Message);
                }
                if (dif != null)
                {
                    // Ids already listed, kept per object type; when the history holds several
                    // versions of one object, only its first version is described.
                    IList<int> maps = new List<int>();
                    IList<int> systemTemplates = new List<int>();

                    foreach (VersionInfo info in dif)
                    {
                        string diffText = null;
                        int id = Convert.ToInt32(info.ObjectId);
                        bool processed = false;

                        // Any object type other than a mapping file or a system template throws
                        // inside the task, outside the try, so the whole list is dropped and
                        // SyncDifferences keeps its old value.
                        switch(info.ObjectType)
                        {
                            case Autodesk.Fabrication.Common.Entities.FabricationObjectType.MappingFile:
                                {
                                    if (maps.Contains(id) == false)
                                    {
                                        diffText = FabricationPartBrowser.Properties.Resources.StringService + " " + info.ObjectName;
                                        maps.Add (id);
                                    }
                                    else
                                    {
                                        processed = true;
                                    }
                                }
                                break;
                            case Autodesk.Fabrication.Common.Entities.FabricationObjectType.SystemTemplate:
                                {
                                    if (systemTemplates.Contains(id) == false)
                                    {
                                        diffText = FabricationPartBrowser.Properties.Resources.StringSystemTemplate + " " + info.ObjectName;
                                        systemTemplates.Add(id);
                                    }
                                    else
                                    {
                                        processed = true;
                                    }
                                }
                                break;
                            default:
                                {
                                    throw new Exception("Unexpected data type in GetSyncDifferences");
                                }
                        }

                        if (processed == false)
                        {
                            // Named dependencies are appended on an indented line, and entries
                            // without a name are skipped. For example, dependencies (group A, name
                            // X) and (no group, name Y) give "\n  -- A: X, Y"; the first flag puts
                            // commas only between named entries.
                            System.Collections.Generic.List<VersionDependency> deps = info.GetDependencies();
                            if ((deps != null) && (deps.Count > 0))
                            {
                                diffText += "\n  -- ";
                                bool first = true;

                                foreach(VersionDependency sub in deps)
                                {
                                    if (string.IsNullOrEmpty(sub.Name) == false)
                                    {
                                        if (first == false)
                                            diffText += ", ";
                                        if (string.IsNullOrEmpty(sub.Group) == false)
                                            diffText += sub.Group + ": ";
                                        diffText += sub.Name;

                                        first = false;
                                    }
                                }
                            }
                        }

                        // Skipped duplicates and empty text add nothing; each kept item starts
                        // with a newline, so a non-empty result begins with one.
                        if ((processed == false) && (string.IsNullOrWhiteSpace(diffText) == false))
                        {
                            differences += "\n" + diffText;
                        }
                    }
                }
                localEntry.SyncDifferences = differences;
            });
        }
        /// <summary>
        /// Asks the cloud for the latest version and compares it with SYNC.INFO, blocking the
        /// caller until done. It returns false on any error, including a missing SYNC.INFO or a
        /// response without a version. It returns true without asking when no cloud client exists.
        /// </summary>
        public bool GetIsInSync(Autodesk.Revit.DB.FabricationConfigurationInfo cfg)
        {
            if ((cfg == null) || (cfg.IsConnected == false) || string.IsNullOrWhiteSpace(cfg.CloudId))
                throw new Exception("Must be a valid connected configuration");

            if (_cloudConfigClient == null)
                return true;

            bool bIsInSync = false;

            Task.Run(async () =>
            {
                VersionInfo info = null;
                try
                {
                    info = await _cloudConfigClient.GetLatestVersionInfo(cfg.CloudId).ConfigureAwait(false);

                    if (info != null)
                    {
                        uint currentVersion =  GetConnectedVersion(cfg.Name);

                        // Only equality counts as in sync, so a local version higher than the
                        // cloud one also gives false.
                        if (currentVersion == info.Version.Value)
                        {
                            bIsInSync = true;
                        }
                        else
                        {
                            bIsInSync = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine(ex.Message);
                }
            }).Wait();

            return bIsInSync;
        }
        /// <summary>
        /// Makes the same comparison as GetIsInSync but stores the answer in entry.IsInSync, again
        /// blocking the caller. Errors are logged and leave IsInSync unchanged. An entry not yet
        /// marked connected is still checked while a Download is running.
        /// </summary>
        public void UpdateInSync(ConfigurationEntry entry)
        {
            if ((entry == null) || ((entry.IsConnected == false) && (m_bDownloading == false)))
                return;
            if (entry.m_cloudInfo == null)
                return;

            ConfigurationEntry LocalEntry = entry;

            Task.Run(async () =>
            {
                VersionInfo info = null;
                try
                {
                    info = await _cloudConfigClient.GetLatestVersionInfo(LocalEntry.m_cloudInfo.Id).ConfigureAwait(false);

                    if (info != null)
                    {
                        uint currentVersion =  GetConnectedVersion(LocalEntry.m_cloudInfo.Name);

                        if (currentVersion == info.Version.Value)
                        {
                            LocalEntry.IsInSync = true;
                        }
                        else
                        {
                            LocalEntry.IsInSync = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine(ex.Message);
                }
            }).Wait();
        }

        /// <summary>
        /// Blocks until the newer files are downloaded to a temporary folder and moved into the
        /// local configuration. SYNC.INFO is only advanced when every file moved, so a partial sync
        /// is retried next time. An exception inside the task is reported as a failure, and
        /// SyncEntry is cleared before the method returns.
        /// </summary>
        public bool Sync(FabricationConfigurationUserControl view, ConfigurationEntry entry)
        {
            // Captured by the task lambda; the Wait below makes its final value visible before the
            // return.
            bool bFailure = false;
            if ((entry == null) || (entry.IsConnected == false))
                throw new Exception("Entry must be a connected configuration");

            if (entry.m_cloudInfo == null)
                throw new Exception("Entry is Offline");
            // SyncEntry doubles as a busy flag: it is set below and cleared only after the task
            // completes, so a second call on this instance while one runs throws.
            if (SyncEntry != null)
                throw new Exception("Already Syncing");

            // An entry already in sync returns true without touching the view or SyncEntry.
            if (entry.IsInSync)
                return !bFailure;

            SyncEntry = entry;
            View = view;

            Task.Run(async () =>
            {
                string tempPath = null;
                try
                {
                tempPath = GetTempFolder();
                // Changes are requested relative to this version; if SYNC.INFO is missing, this
                // throws into the outer catch and the sync fails.
                uint currentVersion = GetConnectedVersion(SyncEntry.m_cloudInfo.Name);
                VersionInfo changes = null;

                System.IDisposable configSubscription = null;
                try
                {
                    // Subscribe to download operation status updates.
                    configSubscription = _cloudConfigClient.SubscribeToFileTrackingClientEvents(this);

                    // Start Sync'ing the config.
                    changes = await _cloudConfigClient.DownloadLatestVersions(SyncEntry.m_cloudInfo.Id, currentVersion, tempPath).ConfigureAwait(false);

                    // A null result is a failure, which also guarantees that changes is non-null
                    // in the loop below.
                    if (changes == null)
                        bFailure = true;
                }
                catch (Exception ex)
                {
                    bFailure = true;
                    System.Console.WriteLine(ex.Message);
                }
                finally
                {
                    // Always dispose of subscriptions.
                    if (configSubscription != null)
                    {
                        configSubscription.Dispose();
                    }
                }

                if (bFailure == false)
                {
                    // Files go under the folder named by m_configInfo, while SYNC.INFO is read and
                    // written under m_cloudInfo's name; both names must resolve to the same folder
                    // for the stored version to match the files.
                    string localPath = Path.Combine(GetRootConfigFolder(true), SyncEntry.m_configInfo.Name);

                    // add/update all the template folders
                    foreach (FileChangeMapping cfp in changes.FileChangeMappings)
                    {
                        string newFile = Path.Combine(tempPath, cfp.Filename);
                        string localFile = Path.Combine(localPath, cfp.Filename);
                        bool bSetReadOnly = false;

                        // A file name that resolves outside either folder, for example one
                        // climbing out with ..\, is not moved and fails the sync; the remaining
                        // files are still processed.
                        if (!IsInsideFolder(tempPath, newFile) || !IsInsideFolder(localPath, localFile))
                        {
                            bFailure = true;
                            continue;
                        }

                        // An existing read-only file keeps that attribute after it is replaced.
                        if (File.Exists(localFile))
                        {
                            FileInfo fi = new FileInfo(localFile);
                            if (fi != null)
                            {
                                if (fi.IsReadOnly)
                                    bSetReadOnly = true;
                            }
                        }
                        else
                        {
                            // A file that the local configuration does not have yet is moved in as it is.
                            try
                            {
                                Directory.CreateDirectory(Path.GetDirectoryName(localFile));
                                File.Move(newFile, localFile);
                            }
                            catch (Exception)
                            {
                                bFailure = true;
                            }
                            continue;
                        }
                        if (SafeMoveFile(newFile, localFile, bSetReadOnly) == false)
                            bFailure = true;
                    }
                    // Marking the entry in sync here lets a later Sync or GetSyncDifferences call
                    // return early.
                    if (bFailure == false)
                    {
                        SetConnectedVersion(SyncEntry.m_cloudInfo, changes.Version.Value);
                        SyncEntry.IsInSync = true;
                    }
                }

                }
                catch (Exception ex)
                {
                    bFailure = true;
                    System.Console.WriteLine(ex.Message);
                }
                finally
                {
                    // Runs on success and on failure; anything not moved in, including new files
                    // left behind by a failed SafeMoveFile, goes with the folder.
                    if (tempPath != null)
                        SafeDeleteDirectory(tempPath);
                }
            }).Wait();

            SyncEntry = null;

            return !bFailure;
        }
        /// <summary>
        /// Starts a background download of config into the local root and returns at once. The view
        /// hears the outcome through FinishConnect on the calling thread's synchronization context,
        /// which must exist because TaskScheduler.FromCurrentSynchronizationContext throws without
        /// one. All per-download state is reset first, so one instance can serve successive
        /// downloads.
        /// </summary>
        public void Download(FabricationConfigurationUserControl view, FabricationConfigurationInfo config)
        {
            View = view;
            SelectedConfig = config;
            DownloadPath = null;
            m_bFailure = false;
            m_bCancelled = false;
            m_bUserCancelled = false;
            m_bDownloading = true;

            // If we already have a cancellation token, then we need to dispose of it.
            if (_cancellationToken != null)
                _cancellationToken.Dispose();

            // Obtain a new cancelltion token for the download.
            _cancellationToken = new CancellationTokenSource();

            // Make sure somehow we didn't get a null configuration.
            if (SelectedConfig == null)
            {
                // With no configuration, the view is told at once, with no path and no user
                // cancel.
                View.FinishConnect(null, false);
                return;
            }

            // Download the configuration.
            Task.Run(async () =>
            {
                string downloadPath = GetRootConfigFolder(true);
                VersionInfo ver = null;

                if (m_bFailure == false && m_bCancelled == false)
                {
                    System.IDisposable downloadSubscription = null;
                    // The request names the root folder and the configuration name; DownloadPath
                    // below assumes the files land in a subfolder of that name.
                    DownloadConfigRequest downloadRequest = new DownloadConfigRequest(SelectedConfig.Id, SelectedConfig.MappingFileObjectId, downloadPath, SelectedConfig.Name);

                    try
                    {
                        // Subscribe to download operation status updates.
                        downloadSubscription =_cloudConfigClient.SubscribeToConfigClientEvents(this);

                        // Start downloading the config.
                        ver = await _cloudConfigClient.DownloadFabricationConfiguration(downloadRequest, _cancellationToken.Token).ConfigureAwait(false);
                    }
                    catch (OperationCanceledException)
                    {
                        // Cancellation through the token ends here; OnError may already have set
                        // the same flag.
                        m_bCancelled = true;
                    }
                    catch (Exception ex)
                    {
                        m_bFailure = true;
                        System.Console.WriteLine(ex.Message);
                    }
                    finally
                    {
                        // Always dispose of subscriptions.
                        if (downloadSubscription != null)
                        {
                            downloadSubscription.Dispose();
                        }
                    }

                    if (m_bFailure == false && m_bCancelled == false)
                    {
                        // Set before the remaining steps, so if SetConnectedVersion or AddCached
                        // throws, the task faults but FinishConnect still receives this path.
                        DownloadPath = Path.Combine(downloadPath, SelectedConfig.Name);

                        // make the downloaded files readonly
                        MakeDownloadedFilesReadOnly();

                        // The read-only pass above runs in its own task and is not awaited, so
                        // SYNC.INFO is written and the view notified while that pass may still be
                        // running.
                        ConfigurationDownloader loader = this;
                        // Records the downloaded version as the baseline for later sync checks.
                        loader.SetConnectedVersion(SelectedConfig, ver.Version.Value);

                        // update our config mapping
                        Autodesk.Revit.DB.FabricationConfigurationInfo.AddCached(SelectedConfig.Name , DownloadPath);
                    }
                }
            }).ContinueWith((System.Threading.Tasks.Task task) =>
            {
                // update state at this point we are not syncing anymore.
                m_bDownloading = false;

                // Runs after every outcome, including a faulted task; DownloadPath is null unless
                // the download got past its success check.
                View.FinishConnect(DownloadPath, m_bUserCancelled);
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Sets the read-only attribute on every file under DownloadPath except the ones
        /// IsWriteableFile keeps writable. The work is started on a separate task that nothing
        /// waits for, so any exception there, such as a missing map.ini, stays in that task.
        /// </summary>
        private void MakeDownloadedFilesReadOnly()
        {
            if (!Directory.Exists(DownloadPath))
                return;

            Task.Run(() =>
            {
                System.Collections.Generic.List<string> files = Directory.GetFiles(DownloadPath, "*.*", SearchOption.AllDirectories).ToList();
                string print96 = Path.Combine(DownloadPath, "print96.ini");
                string syncInfo = Path.Combine(DownloadPath, "sync.info");
                // Resolved once for the whole pass rather than once per file.
                string reportsDir = GetReportsDirectory();
                files.ForEach(file =>
                {
                    FileInfo finfo = new FileInfo(file);
                    bool isWriteable = IsWriteableFile(finfo, print96, syncInfo, reportsDir);
                    finfo.IsReadOnly = !isWriteable;
                });
            });
        }

        /// <summary>
        /// Finds the reports folder named in map.ini. The first line containing reports=, ignoring
        /// case, is lowercased, stripped of that key and made absolute under DownloadPath. For a
        /// line Reports=Reports\Custom the result is DownloadPath\reports\custom; with no such line
        /// or an empty value, it returns an empty string. File.ReadAllLines throws if map.ini is
        /// missing.
        /// </summary>
        private string GetReportsDirectory()
        {
            string map = Path.Combine(DownloadPath, "map.ini");
            string[] lines = File.ReadAllLines(map);
            string reportsLine = lines.FirstOrDefault(x => x.IndexOf("reports=", StringComparison.OrdinalIgnoreCase) >= 0);
            string reportsDir = string.Empty;
            if (!string.IsNullOrWhiteSpace(reportsLine))
            {
                string lower = reportsLine.ToLower();
                reportsDir = lower.Replace("reports=", "");
                if (!string.IsNullOrWhiteSpace(reportsDir))
                {
                    reportsDir = Path.Combine(DownloadPath, reportsDir);
                    reportsDir = Path.GetFullPath(reportsDir);
                }
            }
            return reportsDir;
        }

        /// <summary>
        /// A file stays writable when its folder path contains the reports folder anywhere, which
        /// also covers its subfolders. It also stays writable when it is print96.ini or sync.info,
        /// or when it sits directly in DownloadPath with a .PRD or .PMD extension. For example,
        /// DownloadPath\job.prd stays writable but DownloadPath\sub\job.prd becomes read-only.
        /// Names compare ignoring case, so the SYNC.INFO written by SetConnectedVersion matches.
        /// </summary>
        private bool IsWriteableFile(FileInfo fileInfo, string print96, string syncInfo, string reportsDir)
        {
            if (!string.IsNullOrWhiteSpace(reportsDir))
            {
                bool dirMatch = fileInfo.DirectoryName.IndexOf(reportsDir,StringComparison.OrdinalIgnoreCase) >= 0;
                if (dirMatch)
                {
                    return true;
                }
            }

            if (fileInfo.FullName.Equals(print96,StringComparison.OrdinalIgnoreCase)
                || fileInfo.FullName.Equals(syncInfo,StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (fileInfo.DirectoryName.Equals(DownloadPath,StringComparison.OrdinalIgnoreCase))
            {
                string writeable = _writeableTopDirExtensions.FirstOrDefault(extns => extns.Equals(fileInfo.Extension,StringComparison.OrdinalIgnoreCase));
                return writeable != null;
            }

            return false;
        }

        /// <summary>
        /// Releases only the cancellation source from the last Download.
        /// </summary>
        public void Dispose()
        {
            if (_cancellationToken != null)
            {
                _cancellationToken.Dispose();
            }
        }
    }
}
