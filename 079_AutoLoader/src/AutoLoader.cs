/*
 * Watches Revit's add-in folders for new .addin manifests and the bundle folders for new
 * PackageContents.xml files, and queues each new path in the shared static lists. It then raises
 * one external event so that Revit loads the queued paths on its own API thread. The watcher
 * callbacks run on other threads, so they only queue paths and signal the event. A bundle folder
 * that is missing at startup but whose parent exists is handled in two steps. A watcher on the
 * parent waits for the ApplicationPlugins folder to appear and then adds a recursive watcher
 * inside it. OnShutdown disposes every watcher and then the event.
 */
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.IO;
using Autodesk.ExchangeStore;

namespace AutoLoader
{
    internal class AutoLoader : IExternalApplication
    {
        /// <summary>
        /// Each of these stays null when its folder is missing at startup, and allUsersWatcher also
        /// stays null when the admin option is off; disposeWatcher accepts null.
        /// </summary>
        FileSystemWatcher currUserWatcher, allUsersWatcher, allUsersWatcherProgramFiles;
        /// <summary>
        /// Holds both bundle watchers and parent-folder watchers, including ones added later from
        /// event callbacks, so that shutdown can dispose them all.
        /// </summary>
        List<FileSystemWatcher> bundleWatchers = new List<FileSystemWatcher>();
        ExternalEvent eEvent = null;

        public Result OnStartup(UIControlledApplication uiControlledApplication)
        {
            // The event must exist before any watcher is enabled, because every Created handler
            // calls eEvent.Raise().
            eEvent = ExternalEvent.Create(FileWatcherEventHandler.Instance);

            // Pre-loaded addin watchers
            initWatcher(out currUserWatcher, uiControlledApplication.ControlledApplication.CurrentUserAddinsLocation);
            initWatcher(out allUsersWatcherProgramFiles, uiControlledApplication.ControlledApplication.AllUsersAddinsLocation);

            // The extra ProgramData watcher is created only when the admin setting is enabled.
            if (RevitAddInUtilty.Utility.AdminSettingsUtility.IsAdditionalOptionEnabled())
            {
                // The span overload of Path.Combine joins these parts; with version "2025" and
                // ProgramData as the common folder, the result is
                // ProgramData\Autodesk\Revit\Addins\2025.
                System.ReadOnlySpan<string> commonApplicationData =
                [
                     System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), 
                    "Autodesk", 
                    "Revit", 
                    "Addins", 
                    uiControlledApplication.ControlledApplication.VersionNumber
                ];
                string path = Path.Combine(commonApplicationData);

               initWatcher(out allUsersWatcher, path);
            }

             initBundleWatcher();

            return Result.Succeeded;
        }
        public Result OnShutdown(UIControlledApplication uiControlledApplication)
        {
            disposeWatcher(ref allUsersWatcher);
            disposeWatcher(ref currUserWatcher);
            disposeWatcher(ref allUsersWatcherProgramFiles);
            // Walking backward means RemoveAt(i) never shifts an index still to be visited, and
            // the list ends empty.
            for (int i = bundleWatchers.Count - 1; i >= 0; i--)
            {
                var watcher = bundleWatchers[i];
                bundleWatchers.RemoveAt(i);
                disposeWatcher(ref watcher);
            }

            eEvent?.Dispose();
            eEvent = null;

            return Result.Succeeded;
        }
        /// <summary>
        /// Passing by ref lets this method null the caller's field or local after disposing it.
        /// </summary>
        void disposeWatcher(ref FileSystemWatcher watcher)
        {
            watcher?.Dispose();
            watcher = null;
        }
        void initWatcher(out FileSystemWatcher watcher, string folderPath)
        {
            // For a missing folder the field is left null instead of throwing, and no parent
            // watcher is set up for it.
            if (!Directory.Exists(folderPath))
            {
                watcher = null;
                return;
            }
            watcher = new FileSystemWatcher(folderPath);
            // Only Created is subscribed, so an edit or rename of an existing manifest does not
            // queue a load.
            watcher.NotifyFilter = NotifyFilters.FileName;
            watcher.Filter = "*.addin";
            watcher.EnableRaisingEvents = true;
            watcher.Created += OnNewAddinFound;
        }
        void initBundleWatcher()
        {
            //All Users bundle path in Program Data folder, if it exist, then create watcher
            //if it isn't exist, then create a watcher on root folder of that All Users bundle path to monitor if the ApplicationPlugins is created, if yes, then create watcher on it
            checkDedicatedFolder(PackageContentsParser.GetDedicatedAllUserFolder(), PackageContentsParser.GetDedicatedAllUserParentFolder());

            //Current User bundle path in User's "Local App Data" folder, if it exist, then create watcher
            //if it isn't exist, then create a watcher on root folder of that Current User bundle path to monitor if the ApplicationPlugins is created, if yes, then create watcher on it
            checkDedicatedFolder(PackageContentsParser.GetDedicatedCurrUserFolder(), PackageContentsParser.GetDedicatedCurrUserParentFolder());

        }
        void checkDedicatedFolder(string bundleFolder, string bundleParentFolder)
        {
            // Any exception from the existence checks or the watcher setup is swallowed, so
            // startup goes on without that watcher.
            try
            {
                if (System.IO.Directory.Exists(bundleFolder))
                {
                    initBundleWatcher(bundleFolder);
                }
                else
                {
                    if (System.IO.Directory.Exists(bundleParentFolder))
                    {
                        initBundleParentFolderWatcher(bundleParentFolder);
                    }
                }
            }
            catch (System.Exception)
            {  
            }
        }
        void initBundleWatcher(string path)
        {
            FileSystemWatcher watcher = new FileSystemWatcher(path);
            watcher.NotifyFilter = NotifyFilters.FileName;
            watcher.Filter = "PackageContents.xml";
            // The recursive watch catches a manifest at any depth, such as
            // ApplicationPlugins\X.bundle\PackageContents.xml.
            watcher.IncludeSubdirectories = true;
            watcher.EnableRaisingEvents = true;
            watcher.Created += OnNewPackageContentsFound;
            bundleWatchers.Add(watcher);
        }
        void initBundleParentFolderWatcher(string path)
        {
            FileSystemWatcher watcher = new FileSystemWatcher(path);
            watcher.NotifyFilter = NotifyFilters.DirectoryName;
            watcher.Filter = "ApplicationPlugins";
            // This fires only when a directory named exactly ApplicationPlugins is created
            // directly in the parent. The parent watcher stays active, so if that folder is
            // recreated, another bundle watcher is added.
            watcher.IncludeSubdirectories = false;
            watcher.EnableRaisingEvents = true;
            watcher.Created += OnNewApplicationPluginsFolderFound;
            bundleWatchers.Add(watcher);
        }

        private void OnNewAddinFound(object source, FileSystemEventArgs e)
        {
            // Locking on the list keeps this Add from overlapping Execute, which enumerates and
            // clears the same list on Revit's thread. Several raises before Execute runs are
            // harmless, because Execute drains everything queued.
            lock (NewAddinPaths.s_instance)
            {
                NewAddinPaths.s_instance.Add(e.FullPath);
                eEvent.Raise();
            }
        }
        private void OnNewPackageContentsFound(object srouce, FileSystemEventArgs e)
        {
            lock (NewPackageContentsPaths.s_instance)
            {
                NewPackageContentsPaths.s_instance.Add(e.FullPath);
                eEvent.Raise();
            }
        }
        private void OnNewApplicationPluginsFolderFound(object source, FileSystemEventArgs e)
        {
            // From here on, watching switches from waiting for the folder to watching for
            // manifests inside it.
            initBundleWatcher(e.FullPath);
        }
    }
}
