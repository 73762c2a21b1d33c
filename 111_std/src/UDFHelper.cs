using System;


public static partial class UDFHelper
{
    /// <summary>
    /// Closes the handle held in th once and clears it, so a repeated shutdown call skips
    /// CloseHandle.
    /// </summary>
    public static void onBrowserShutdown()
    {
        unsafe
        {
            if (th != null)
            {
                W32.Win32Api.CloseHandle(th);
                // Clearing after closing keeps a later call from closing the same handle value
                // twice.
                th = null;
            }
        }
    }

    /// <summary>
    /// Starts a tasks to delete secondary session UDF (legacy)
    /// or secondary session UDF that was not explicitly deleted, because Revit crashed or was killed.
    /// </summary>
    private static void startToPurgeSecondarySessionUDF(bool fromPrimarySession)
    {
        // Folders are listed once, on the calling thread, and the list is handed to the worker
        // thread.
        var existingFolders = getExistingSecondarySessionUDF();
        // The primary session removes every secondary folder. Other sessions purge only when more
        // than s_PurgeSecondaryThreshold folders exist; 50 folders does nothing, 51 starts a
        // purge.
        if (fromPrimarySession)
            new System.Threading.Thread(deleteAllFoldersSync).Start(existingFolders);
        else if ((existingFolders?.Length ?? 0) > s_PurgeSecondaryThreshold)
            new System.Threading.Thread(deleteInactiveFolderSync).Start(existingFolders);
    }

    /// <summary>
    /// The path is rebuilt on every read as LocalApplicationData, then the company, product root
    /// and release names.
    /// </summary>
    private static string primarySessionUDF
    {
        get
        {
            var custDir = UIFrameworkServices.AutoNameService.getProductReleaseName();
            var productDir = UIFrameworkServices.AutoNameService.getProductRootName();
            var autodesk = UIFrameworkServices.AutoNameService.getAutodesk();
            return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), autodesk, productDir, custDir);
        }
    }

    /// <summary>
    /// Each process gets its own folder named after its decimal process id, for example
    /// ...\&lt;guid&gt;\1234 for PID 1234.
    /// </summary>
    private static string generateSecondarySessionUDF()
    {
        int proc = Environment.ProcessId;
        var sProc = proc.ToString();
        return System.IO.Path.Combine(secondarySessionUDFBase, sProc);
    }

    private static string secondarySessionSubFolderName
    {
        get
        {
            // This fixed GUID folder name groups all per-process folders under one base, so they
            // can be listed and purged together.
            var auid = "CC0778F2-011B-4284-B105-0009461644C5";
            return auid;
        }
    }

    /// <summary>
    /// Returns:
    ///     %LocalAppData%\($Company)\($ProductRoot)\($ProductRelease)\CC0778F2-011B-4284-B105-0009461644C5
    /// where the GUID is "auid" (UIUX-recommended AutoName ID).
    /// </summary>
    private static string secondarySessionUDFBase
    {
        get
        {
            string sub = secondarySessionSubFolderName;
            return System.IO.Path.Combine(primarySessionUDF, sub);
        }
    }

    /// <summary>
    /// Deletes folders of the previous sessions that are properly identified by their PID name, and for which the process does not exist anymore.
    /// </summary>
    private static void deleteInactiveFolderSync(object FoldersObj)
    {
        // The thread start argument must be a string array or null; any other type throws here,
        // outside the try.
        string[] Folders = (string[])FoldersObj;
        if (Folders != null)
        {
            // The process list is taken once per purge, so a process that starts during the loop
            // is not seen.
            var processes = System.Diagnostics.Process.GetProcesses();
            foreach (var Folder in Folders)
            {
                try
                {
                    var di = new System.IO.DirectoryInfo(Folder);
                    {
                        int proc = -1;
                        // Only folders whose name parses as an int are candidates; any other
                        // folder is always kept.
                        if (int.TryParse(di.Name, out proc))
                        {
                            bool IsProcessStillAlive = false;
                            foreach (var process in processes)
                            {
                                if (process.Id == proc)
                                {
                                    IsProcessStillAlive = true;
                                    break;
                                }
                            }
                            // A folder is deleted only if no running process has the matching id.
                            // A reused PID keeps an old folder alive.
                            if (!IsProcessStillAlive)
                                System.IO.Directory.Delete(Folder, true);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }

    /// <summary>
    /// Deletes all previous sessions UDF based on PID (plural), as a legacy behavior.
    /// </summary>
    private static void deleteAllFoldersSync(object FoldersObj)
    {
        // Deletes every folder in the list, including the folder of a still-running session.
        string[] Folders = (string[])FoldersObj;
        if (Folders != null)
        {
            foreach (var Folder in Folders)
            {
                try
                {
                    System.IO.Directory.Delete(Folder, true);
                }
                catch (Exception)
                {
                }
            }
        }
    }

    /// <summary>
    /// Number of leftover secondary folders tolerated before a non-primary session starts purging.
    /// </summary>
    private static int s_PurgeSecondaryThreshold = 50;
}
