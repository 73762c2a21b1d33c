/*
 * Starts the steel modelling engine inside the host process and keeps its shared SQL LocalDB
 * content databases up to date. It also opens, saves and closes the DWG databases behind each
 * steel attachment. The first read of Instance runs InitFramework once; that starts the DWG host,
 * calls PrepareAdvanceSteelDatabases under a machine-wide mutex (unpack newer content from a zip,
 * repair the LocalDB instance, test and migrate the databases), loads the engine, and creates
 * DefaultDb with its ASRealDWGEnabler. LoadDwg makes a database current through that enabler and
 * subscribes handlers. These record appended, modified, erased and transferred objects in the
 * shared ChangesFromExt and turn connection update failures into host warnings. Static class-type
 * filters decide which objects are tracked, and Stop disposes the singleton, which closes
 * DefaultDb and stops the DWG host.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Globalization;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;

using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.ASSettings;
using Autodesk.AdvanceSteel.ASRealDWGLoader;
using Autodesk.AdvanceSteel.Modeler;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.SqlLocalDB;
using Autodesk.AdvanceSteel.Modelling;

using Autodesk.SteelConnections.ASRvtModeler;
using Autodesk.SteelConnections.ASRvtFamilyMapping;

using Autodesk.Revit.DB.Steel;
using Autodesk.SteelConnectionsDB.Data;
using Autodesk.SteelConnectionsDB.Utils;

namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// Handles database service for dwg opened for Steel Connections.
    /// </summary>
    internal class SteelDwgServices : IDisposable
    {
        // Moved the object creation to begining
        // as once SteelHeart is instantiated and then steel_connections.dll is closed,
        // it results in stack overflow exception with no callstack.
        private static SteelDwgServices _has = new SteelDwgServices();
        /// <summary>
        /// Lazily built, cached filter used by IsUserRelevantObject: the base entity filter plus
        /// three extra rejected classes.
        /// </summary>
        private static Autodesk.AdvanceSteel.CADAccess.ClassTypeFilter _sFilter = null;
        /// <summary>
        /// Lazily built, cached filter that accepts only the additional worksharing dependency
        /// classes, with no base entity rules.
        /// </summary>
        private static Autodesk.AdvanceSteel.CADAccess.ClassTypeFilter _sFilterAdditional = null;
        /// <summary>
        /// Lazily built, cached filter used by IsAnyRelevantObject and all four database event
        /// handlers: the base entity filter with the worksharing dependency classes also accepted.
        /// </summary>
        private static Autodesk.AdvanceSteel.CADAccess.ClassTypeFilter _sFilterComplete = null;
        /// <summary>
        /// Named system mutex, so it is shared by every process on the machine that opens the same
        /// name, not only by this one.
        /// </summary>
        private Mutex _prepareDatabasesMutex = null;
        /// <summary>
        /// Set to true at the start of the first InitFramework call, so later Instance reads skip
        /// initialization even if that first attempt failed.
        /// </summary>
        private bool _bInitialized = false;
        /// <summary>
        /// True only while InitFramework is running its body; the assert at the top of
        /// InitFramework uses it to catch re-entry through Instance during startup.
        /// </summary>
        private bool _bDuringASInitialization = false;
        /// <summary>
        /// Created from DefaultDb in InitFramework; LoadDwg uses it to switch the current database
        /// and enable undo.
        /// </summary>
        private ASRealDWGEnabler _enabler = null;
        /// <summary>
        /// Module handle kept from InitializeRevitModeler's LoadLibrary call.
        /// </summary>
        private IntPtr _hDLL = IntPtr.Zero;
        /// <summary>
        /// Makes Dispose(bool) run its cleanup at most once, whether it is called from Dispose() or
        /// from the finalizer.
        /// </summary>
        private bool _disposedValue = false;

        #region DLLImports
        /// <summary>
        /// Native entry points bound by exported name; the first two are called while the engine
        /// starts, and SetupEnvironmentForRevit runs after the engine load in InitFramework.
        /// </summary>
        [DllImport("acdb26.dll", EntryPoint = "?acdbInitializeManagedLayer@@YAJXZ")]
        static extern int acdbInitializeManagedLayer();
        [DllImport("acdbmgd.dll", EntryPoint = "Initialize")]
        static extern int Initialize();
        [DllImport("Kernel32.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        static extern IntPtr LoadLibrary([MarshalAs(UnmanagedType.LPStr)]string lpFileName);
        [DllImport("Kernel32.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        static extern IntPtr GetProcAddress(IntPtr hModule, [MarshalAs(UnmanagedType.LPStr)]string lpProcName);
        [DllImport("acdb26.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr acdbSetDefaultAcGiContext(IntPtr context);
        [DllImport("ASRealDWGLoaderMgd.dll", EntryPoint = "SetupEnvironmentForRevit")]
        public static extern int SetupEnvironmentForRevit();
        #endregion

        /// <summary>
        /// Shared change log keyed by attachment ExtModelId; the database event handlers write to
        /// it and other code reads it through Changes.
        /// </summary>
        private ChangesFromExt _extChanges = new ChangesFromExt();

        /// <summary>
        /// Private so the static field above is the only instance; it only opens the mutex and does
        /// no engine work, which is deferred to the first Instance read.
        /// </summary>
        private SteelDwgServices()
        {
            // initiallyOwned is false, so creating or opening the mutex does not lock it;
            // PrepareAdvanceSteelDatabases takes it through LockMutex.
            _prepareDatabasesMutex = new Mutex(false, "Autodesk_Revit_SteelConnections_SHARED_Mutex_PrepareDatabases_{9A8D4C77-3C30-4AE3-B8BB-76293B5BFCE3}");
        }

        /// <summary>
        /// Each read calls InitFramework, which does its work only the first time; after Stop the
        /// field is null, so this returns null and skips initialization.
        /// </summary>
        public static SteelDwgServices Instance
        {
            get
            {
                if (_has != null)
                    _has.InitFramework();
                return _has;
            }
        }

        /// <summary>
        /// Disposes the singleton and clears the field; any later Instance read returns null and
        /// any later PrepareDatabases call would dereference a null field.
        /// </summary>
        public static void Stop()
        {
            if (_has != null)
            {
                _has.Dispose();
                _has = null;
            }
        }

        /// <summary>
        /// Database created in InitFramework after the engine loads; Dispose closes, destroys and
        /// releases it.
        /// </summary>
        internal Database DefaultDb { get; set; }
        internal ChangesFromExt Changes { get { return _extChanges; } }
        internal ASRealDWGEnabler Enabler { get { return _enabler; } }

        #region SteelInit
        /// <summary>
        /// Uses the static field directly instead of Instance, so it does not trigger
        /// InitFramework; InitFramework itself calls it while the initialized flag is already set.
        /// </summary>
        internal static void PrepareDatabases()
        {
            _has.PrepareAdvanceSteelDatabases();
        }

        /// <summary>
        /// Runs the one-time engine startup; the order matters because the databases must be
        /// prepared before managed components load, and DefaultDb and the enabler are created only
        /// after the native engine is set up.
        /// </summary>
        private void InitFramework()
        {
            SCAssert.Assert(!_bDuringASInitialization, "How did we end up here while initializing the AS Framework");
            // The flags are set before any work, so an exception anywhere below still leaves the
            // service marked as initialized and it is never retried in this process.
            if (_bInitialized == false)
            {                
                // Read once to decide timing; the primary-process check is repeated below where
                // warnings are shown.
                bool IsPrimaryApp = Autodesk.Revit.ApplicationServices.Application.IsPrimaryProcess();
                System.Diagnostics.Stopwatch startTimer = null;
                // The startup timer runs only in a non-primary process, where its result is turned
                // into MachinePerformanceFactor at the end of this method.
                if (!IsPrimaryApp)
                {
                    startTimer = System.Diagnostics.Stopwatch.StartNew();
                }
                _bInitialized = true;
                _bDuringASInitialization = true;

                try
                {
                    // Started first; Dispose stops it again only when the initialized flag is set.
                    ExtRevitDwgHost.StartExtRealDwg();

                    // Depending on a situation, this method may take a while, so call it now
                    HelperMethods.EnsureAddinEnvironmentSet();

                    // This inner try covers database preparation and engine loading; a failure
                    // here shows a warning in the primary process but still lets the later steps
                    // create DefaultDb and the enabler.
                    try
                    {  
                        // Takes the cross-process mutex and may unpack content and migrate SQL
                        // databases before any engine component opens them.
                        PrepareDatabases();
                        ApplicationUtilities.WriteJournalComment("Init AS: Databases prepared");
                        Autodesk.AdvanceSteel.ASServicesMgd.InitializeManagedComponents();
                        ApplicationUtilities.WriteJournalComment("Init AS: Managed components initialized");
                        // An issue during AdvanceSteel init caused culture changes.
                        // When invariant culture is lost, localization resources are not found during failure reports.
                        // Ensure the invariant one is restored.
                        CultureInfo startThreadCulture = System.Threading.Thread.CurrentThread.CurrentCulture.Clone() as CultureInfo;
                        // Both cultures are cloned just before the native managed-layer call so
                        // the values saved are the ones from before that call.
                        CultureInfo startThreadUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture.Clone() as CultureInfo; 
                        ApplicationUtilities.WriteJournalComment("DOTNET10TMP Init AS: Try acdbInitializeManagedLayer");
                        acdbInitializeManagedLayer();
                        ApplicationUtilities.WriteJournalComment("DOTNET10TMP Init AS: Done acdbInitializeManagedLayer");
                        System.Threading.Thread.CurrentThread.CurrentCulture = startThreadCulture;
                        System.Threading.Thread.CurrentThread.CurrentUICulture = startThreadUICulture;
#pragma warning disable CS0612
                        acdbSetDefaultAcGiContext(IntPtr.Zero);
                        Loader.LoadAdvanceSteel(false);
#pragma warning restore CS0612
                        // Hook Revit geometry creator instead of db one
                        _has.InitializeRevitModeler();
                        // verifies the user can model the construction of a given element
                        ActiveConstructionElement.setConstructionUpdateValidator(new SteelModelUpdateValidator());
                        // The steps from here to the end of the try (Revit modeler hook,
                        // construction validator, this feature visibility switch) run only if the
                        // engine load above did not throw.
                        Autodesk.AdvanceSteel.Utils.Utils.ForceOnFeaturesVisibility();

                        // The debug switch forces the inner catch path, so the warning dialog can
                        // be exercised without a real failure.
                        if (ApplicationUtilities.IsDebugModeEnabled("SteelConnectionsSimulateSteelInitFailure"))
                        {
                            throw new Exception("Simulate failure to initialize the Steel services to verify that user gets a warning.");
                        }
                    }
                    catch (Exception e)
                    {
                        ApplicationUtilities.WriteJournalComment("DOTNET10TMP exception while initializing AS Framework: " + e?.ToString());
                        // The dialog appears only in the primary process; in other processes the
                        // failure is only written to the journal.
                        if (Autodesk.Revit.ApplicationServices.Application.IsPrimaryProcess())
                        {
                            MessageBox.Show(Properties.Resources.RvtExtWarning_ASEngineFailedToLoad, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }


                    // Runs even when the inner block failed; an exception from here on goes to the
                    // outer catch instead.
                    SetupEnvironmentForRevit();

                    // The default database must exist before the enabler, which wraps it and is
                    // later used to switch to each attachment's database.
                    _has.DefaultDb = Database.CreateDatabase(true, true);
                    _has._enabler = new ASRealDWGEnabler(_has.DefaultDb);
                    AtomicElement.RegisterExternalResolver(new ExternalElementResolverImpl());

                    // The external debug-mode checker is registered only in the primary process.
                    bool bRegisterPlugin = Autodesk.Revit.ApplicationServices.Application.IsPrimaryProcess();
                    if (bRegisterPlugin)
                    {
                        Autodesk.AdvanceSteel.Utils.DebugModeManager.setExternalDebugModeChecker(new ExternalDebugModeManager());
                    }
                    
                    ThirdPartyConnectionsPathLoader.UpdateJointPathFromUserData();
                }
                catch (Exception e)
                {
                    // In the primary process the user sees the same warning as for the inner
                    // failure; elsewhere the exception is passed to the assert handler.
                    if (Autodesk.Revit.ApplicationServices.Application.IsPrimaryProcess())
                    {
                        MessageBox.Show(Properties.Resources.RvtExtWarning_ASEngineFailedToLoad, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        SCAssert.Assert(false, e);
                    }
                }

                // Turns startup time into a factor rounded up in 2-second steps with a floor of 1:
                // 4500 ms gives ceil(2.25) = 3, 2000 ms gives 1, and 0 ms gives 0, which is then
                // raised to 1.
                if (!IsPrimaryApp)
                {
                    startTimer.Stop();
                    SteelHeart.Instance.MachinePerformanceFactor = Math.Ceiling((double)startTimer.ElapsedMilliseconds / 2000);
                    if (SteelHeart.Instance.MachinePerformanceFactor < 1)
                        SteelHeart.Instance.MachinePerformanceFactor = 1;
                }

                // Cleared only after every step, so any Instance read made during startup trips
                // the assert at the top of this method.
                _bDuringASInitialization = false;
            }
        }
        #endregion

        #region Mutex
        /// <summary>
        /// Blocks until the named mutex is held, polling in 500 ms waits; callers must pair it with
        /// UnlockMutex, as PrepareAdvanceSteelDatabases does in a finally block.
        /// </summary>
        private void LockMutex()
        {
            try
            {
                bool bAcquired = false;
                // The loop only ends once WaitOne returns true; a timeout just starts another 500
                // ms wait.
                while (!bAcquired)
                {
                    try
                    {
                        // An exception from WaitOne is reported through the assert, and the loop
                        // keeps trying because the acquired flag stays false.
                        bAcquired = _prepareDatabasesMutex.WaitOne(500);
                    }
                    catch (System.Exception e)
                    {
                        _prepareDatabasesMutex.ReleaseMutex();
                        SCAssert.Assert(false, e);
                    }
                };
            }
            catch (System.Exception e)
            {
                SCAssert.Assert(false, e);
            }
        }

        /// <summary>
        /// Must be called by the thread that acquired the mutex in LockMutex.
        /// </summary>
        private void UnlockMutex()
        {
            _prepareDatabasesMutex.ReleaseMutex();
        }
        #endregion

        /// <summary>
        /// Returns the first line of the file with trailing spaces removed, or an empty string if
        /// the file does not exist or cannot be read.
        /// </summary>
        private string GetBuildNumber(string fullFilePath)
        {
            string result = "";
            try
            {
                if (System.IO.File.Exists(fullFilePath))
                {
                    using (System.IO.StreamReader file = new System.IO.StreamReader(fullFilePath))
                    {
                        // Only the first line counts, so "1234  " followed by more lines gives
                        // "1234"; an empty file makes ReadLine return null, and the exception is
                        // caught below, leaving the empty result.
                        result = file.ReadLine().TrimEnd(' ');
                    }
                }
            }
            catch (Exception ex)
            {
                SCAssert.Assert(false, ex);
            }

            return result;
        }

        /// <summary>
        /// Compares the build number next to the content depot with the one in the local data
        /// folder and, when they differ, replaces the local databases from the depot zip; then it
        /// checks the SQL instance and tests and migrates the databases.
        /// </summary>
        private void PrepareAdvanceSteelDatabases()
        {
            string szDirBackSlash = Path.DirectorySeparatorChar.ToString();
            char[] trimChars = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };

            // Both paths come from machine settings with trailing separators removed, so the file
            // names built below are joined with exactly one separator.
            string szDatabasePath = ASSettingsHandler.Instance.GetValue(ASSettingsUtils.ASSettingsPath_MachineEnvironment, "DataPath", "").ToString().TrimEnd(trimChars);
            string szDatabaseDepotZipPath = ASSettingsHandler.Instance.GetValue(ASSettingsUtils.ASSettingsPath_MachineEnvironment, "SteelConnectionsDataPath", "").ToString().TrimEnd(trimChars);

            // Zip file correct file name and path
            string lastSubfolder = szDatabaseDepotZipPath.Split(trimChars, StringSplitOptions.RemoveEmptyEntries).Last();
            // With a depot path of D:\Content\Pack, the last segment is Pack and the zip is
            // D:\Content\Pack\SteelConnections_Pack.zip; an empty setting leaves no segment, so
            // Last throws and the exception reaches InitFramework's catch.
            string szDatabaseDepotZipFullFileName = szDatabaseDepotZipPath + szDirBackSlash + "SteelConnections_" + lastSubfolder + ".zip";
            // This is the parent of the depot folder (D:\Content in the example), where the depot
            // build number file is expected.
            var grandparent = Directory.GetParent(szDatabaseDepotZipPath).FullName;

            string szContentBuildNumberFileName = "AS_ContentBuildNumber.txt";
            // The depot build number file sits in that parent folder, and the local copy sits
            // directly in the data folder, both with the same file name.
            string szDatabaseDepotBuildNumberFile = grandparent + szDirBackSlash + szContentBuildNumberFileName;
            string szDatabaseBuildNumberFile = szDatabasePath + szDirBackSlash + szContentBuildNumberFileName;
            string szDatabaseDepotBuildNumber = string.Empty;
            string szDatabaseBuildNumber = string.Empty;

            bool bFileExists = true;
            // Both build numbers are read only if the depot file exists; otherwise both stay empty
            // and the unpack step below is skipped.
            if (File.Exists(szDatabaseDepotBuildNumberFile))
            {
                szDatabaseDepotBuildNumber = GetBuildNumber(szDatabaseDepotBuildNumberFile);
                szDatabaseBuildNumber = GetBuildNumber(szDatabaseBuildNumberFile);
            }
            else
            {
                // With no depot build number file the content is treated as missing, which skips
                // both the unpack and the invalid-build-number report.
                bFileExists = false;               
                SCAssert.Assert(false, String.Format("Cannot find file {0} ! Steel Connections content might not be properly installed !", szDatabaseDepotBuildNumberFile));
            }

            // ensure that humanly triggered update and automatic unpack (based on build number change) from backed up database are executed one by one
            // not simultaniously from 2 different instances during aggregate load
            LockMutex();
            try
            {

            // The instance health check runs inside the lock, and a failed check skips the
            // connection tests and migration at the end.
            bool bSQLHealthCheckFailed = !CheckSQLInstance();
            bool bWaitingForAdminInput = false;

            // Unpack server DB
            if (bFileExists && !String.IsNullOrWhiteSpace(szDatabaseDepotBuildNumber))
            {
                // The local number is read again here because the first read happened before the
                // mutex was taken, and another process may have unpacked the content in the
                // meantime.
                if (!szDatabaseDepotBuildNumber.Equals(szDatabaseBuildNumber, StringComparison.InvariantCultureIgnoreCase))   // do the secondary refresh of build number to catch the change by update operation that happened after Revit was loaded
                {
                    try
                    {
                        // Read once more right before unpacking, so an instance that waited on the
                        // mutex sees the number another instance just wrote and skips the unpack.
                        szDatabaseBuildNumber = GetBuildNumber(szDatabaseBuildNumberFile);
                        if (!szDatabaseDepotBuildNumber.Equals(szDatabaseBuildNumber, StringComparison.InvariantCultureIgnoreCase)) // also the last try to refresh build number (to check if it was already refreshed by other instance)
                        {
                            ApplicationUtilities.WriteJournalComment(string.Format("Updating Steel Connections content from {0} to {1}", szDatabaseBuildNumber, szDatabaseDepotBuildNumber));

                            // Without the zip nothing is changed, and the flag set in the else
                            // branch stops the later database tests and migration.
                            if (File.Exists(szDatabaseDepotZipFullFileName))    // zip file exists, unpack
                            {
                                // Close and cleanup existing Sql database, if deques firewall running process
                                CleanUpExistingDataBases(szDatabasePath);

                                // Steel Database Unpack Zip file to root folder
                                string szMsg = string.Format("Unpack Steel Connections databases to {0}.", szDatabasePath);
                                ApplicationUtilities.WriteJournalComment(szMsg);
                                // Every zip entry is written under the data folder, keeping its
                                // relative path and overwriting existing files, including any
                                // files the cleanup could only detach and not delete.
                                using (var archive = System.IO.Compression.ZipFile.OpenRead(szDatabaseDepotZipFullFileName))
                                {
                                    foreach (var entry in archive.Entries)
                                    {
                                        entry.ExtractToFile(szDatabasePath + szDirBackSlash + entry.FullName, true);
                                    }
                                }

                                // The build number is copied only after all entries are extracted;
                                // if extraction throws, the numbers still differ and the next
                                // start tries the unpack again.
                                CopyFile(szDatabaseDepotBuildNumberFile, szDatabaseBuildNumberFile);
                            }
                            else
                            {
                                // Set both here and on an unpack exception, so the databases are
                                // neither tested nor migrated while their content is in doubt.
                                bWaitingForAdminInput = true;
                                SCAssert.Assert(false, String.Format("Cannot find {0}", szDatabaseDepotZipFullFileName));
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        SCAssert.Assert(false, "Database unpacking error", e);
                        bWaitingForAdminInput = true;
                    }
                }
            }
            else if(bFileExists)
            {
                // Reached when the depot file exists but its first line is blank or unreadable.
                SCAssert.Assert(false, String.Format("Invalid Steel Connections content build number {0} in {1}", szDatabaseDepotBuildNumber, szDatabaseDepotBuildNumberFile));
            }
            // verify / update databases
            if (!bSQLHealthCheckFailed && !bWaitingForAdminInput)
            {
                // Runs only when the SQL instance is healthy and no unpack step failed or lacked
                // its zip; the test runs before the update and patch passes.
                TestDatabaseConnections();
                ASRepository.Migration.DatabaseUpdater.Instance.UpdateAllASDatabases();
                // Sometimes MEP/STR Sets ID/Code could be corrupted after migration, have to verify them here again
                ASRepository.Migration.DatabaseUpdater.Instance.PatchAllASDatabases();
            }

            }
            finally
            {
                UnlockMutex();
            }
        }

        /// <summary>
        /// Frees the local database files before the unpack: for each log file it tries a plain
        /// delete, and if the files are in use it detaches the database from SQL first.
        /// </summary>
        private void CleanUpExistingDataBases(string strPath)
        {
            try
            {
                // Close and cleanup existing Sql database, if deques firewall running process
                string[] files = Directory.GetFiles(strPath, "*.ldf", SearchOption.TopDirectoryOnly);
                ASRepository.IDatabase db = ASRepository.DatabaseFactory.CreateDatabase();
                foreach (string szPathLdf in files)
                {
                    // The data file path is built by swapping the extension, so data.ldf pairs
                    // with data.mdf in the same folder.
                    string szPathMdf = szPathLdf.Replace(".ldf", ".mdf");
                    // If the log file is deleted, its data file is deleted too; if not, the
                    // database is probably still attached to SQL.
                    if (!DeleteFile(szPathLdf))    // if delete .ldf fails due to SQL process running, try to detach sql db
                    {
                        // A zero result means the detach worked; in that case the files are left
                        // in place for the unpack to overwrite.
                        int hr = db.DetachDatabase(new ASRepository.DbFile(szPathMdf), false);
                        // Any other result gets one more delete attempt on both files; failures
                        // are ignored because DeleteFile catches them.
                        if (hr != 0)  // if detach failed delete anyway (and very probably fail)
                        {
                            DeleteFile(szPathMdf);
                            DeleteFile(szPathLdf);
                        }
                    }
                    else
                    {
                        DeleteFile(szPathMdf);
                    }
                }
            }
            catch (Exception e)
            {
                SCAssert.Assert(false, "Database cleanup error", e);
            }
        }

        /// <summary>
        /// Tests each database in the list; a failure is retried once after detaching the database
        /// when its file exists. Diagnostics are collected for databases that still fail, and they
        /// are reported only when audit is enabled.
        /// </summary>
        internal void TestDatabaseConnections()
        {
            string szMsg = string.Format("Testing connection to Steel Connections databases...");
            ApplicationUtilities.WriteJournalComment(szMsg);

            bool bHealthy = true;
            StringBuilder sb = new StringBuilder();
            try
            {
                // The fixed set of databases checked on startup; each is tested in this order with
                // the same database object.
                List<ASRepository.eDatabase> lstDatabases = new List<ASRepository.eDatabase>
                {
                    ASRepository.eDatabase.ASExternalDatabase,
                    ASRepository.eDatabase.ASERPDatabase,
                    ASRepository.eDatabase.ASManufacturingDatabase,
                    ASRepository.eDatabase.ASStructuralMemberDatabase,
                    ASRepository.eDatabase.Ascon,
                    ASRepository.eDatabase.ASCustomConnections,
                    ASRepository.eDatabase.ASShape,
                    ASRepository.eDatabase.ASMaterial,
                    ASRepository.eDatabase.ASBoltsDatabase
                };

                ASRepository.IDatabase db = ASRepository.DatabaseFactory.CreateDatabase();
                foreach (ASRepository.eDatabase eDb in lstDatabases)
                {
                    string szError = "";

                    // A return of zero counts as a failed connection here; the error text comes
                    // back through szError.
                    if (db.TestConnection(eDb, ref szError) == 0)
                    {
                        sb.AppendLine($"Test connection exception 1 error for {eDb.ToString()} database: {szError}");
                        bool bRetry = false;
                        // The path from the database object decides between retry and report: a
                        // missing file is only logged, and no detach is tried.
                        string strPath = db.GetDatabasePath(eDb);
                        if (File.Exists(strPath))
                        {
                            // The retry flag marks the database as recovered; it is cleared again
                            // if the second test also fails.
                            bRetry = true;
                            int hr = db.DetachDatabase(new ASRepository.DbFile(strPath), false);
                            // The second test runs right after the detach, so a stale attachment
                            // that blocked the first test no longer stands in the way.
                            if (db.TestConnection(eDb, ref szError) == 0)
                            {
                                sb.AppendLine($"Test connection exception 2 error for {eDb.ToString()} database: {szError}");
                                bRetry = false;
                            }
                        }
                        else
                        {
                            sb.AppendLine($"Database connection error for {eDb.ToString()} could not find file here: {strPath}");
                        }

                        // dump diagnose info
                        if (!bRetry && SteelDwgSettingsManager.Instance.EnableAudit)
                        {
                            // Diagnose runs only for databases that stayed unreachable, and only
                            // with audit on; only a non-empty diagnosis marks the set as
                            // unhealthy.
                            string szConnection = ASRepository.DatabaseDiagnose.GetConnectionString(eDb);
                            if (!String.IsNullOrWhiteSpace(szConnection))
                            {
                                string szDiagnose = ASRepository.DatabaseDiagnose.Diagnose(szConnection);
                                if (!string.IsNullOrWhiteSpace(szDiagnose))
                                {
                                    sb.AppendLine($"Database connection error for {eDb.ToString()} database: {szDiagnose}");
                                    bHealthy = false;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                sb.AppendLine($"Database connections diagnose error: {ex.Message}");
                bHealthy = false;
            }
            // Collected messages, such as those for a database recovered on retry, are reported
            // only if something was marked unhealthy and audit is enabled.
            if (!bHealthy && SteelDwgSettingsManager.Instance.EnableAudit)
            {
                DumpSQLLogs();
                if(sb.Length > 0)
                    SCAssert.Assert(false, sb.ToString());
            }
        }

        /// <summary>
        /// Copies diagnostic logs into the current working directory: the LocalDB instance error
        /// log, the data folder's connection error log, and SQLLocalDB error entries from the
        /// Application event log. Every copy or read failure is swallowed.
        /// </summary>
        private void DumpSQLLogs()
        {
            string szErrorLogsFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string szDbInstanceRelativePath = @"Microsoft\Microsoft SQL Server Local DB\Instances";
            string instanceName = ASSettingsUtils.DefaultSQLServerLocalDbInstanceName;
            // Builds the instance error log path under local application data from the default
            // LocalDB instance name.
            string szErrLogPath = Path.Combine(szErrorLogsFolder, szDbInstanceRelativePath, instanceName, "error.log");

            string szWorkDir = Directory.GetCurrentDirectory();
            string szMsg = string.Format("Copying sql instance error log from \"{0}\" to \"{1}\\error.log\"", szErrLogPath, szWorkDir);
            ApplicationUtilities.WriteJournalComment("Cyborg: " + szMsg);
            try
            {
                // The destination is relative, so the copy lands in the process's current
                // directory, overwriting any older error.log.
                File.Copy(szErrLogPath, "error.log", true);
            }
            catch (Exception)
            {
            }

            // dump connection error logs            
            char[] trimChars = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            // The data folder is read again from settings here, in the same way as in
            // PrepareAdvanceSteelDatabases.
            string szDatabasePath = ASSettingsHandler.Instance.GetValue(ASSettingsUtils.ASSettingsPath_MachineEnvironment, "DataPath", "").ToString().TrimEnd(trimChars);
            string szConnectionErrorsPath = Path.Combine(szDatabasePath, "DatabaseConnectionErrors.log");
            if (File.Exists(szConnectionErrorsPath))
            {
                try
                {
                    ApplicationUtilities.WriteJournalComment("Copy DatabaseConnectionErrors.log");
                    File.Copy(szConnectionErrorsPath, "DatabaseConnectionErrors.log", true);
                }
                catch (Exception)
                {
                }
            }


            // dump tools event logs
            try
            {
                // Reads the whole Application log, keeps only error entries whose source contains
                // SQLLocalDB, and writes events.log only when at least one such entry exists.
                EventLog myLog = new EventLog("Application");
                string SQLLocalDBEventSource = "SQLLocalDB";
                ApplicationUtilities.WriteJournalComment("Preparing event logs");
                // Each kept entry is written as a time-and-source line, the message and a
                // separator line.
                var listError = myLog.Entries.Cast<EventLogEntry>()
                            .Where(x => x.Source.Contains(SQLLocalDBEventSource) && x.EntryType == EventLogEntryType.Error)
                            .Select(x => new { Source = x.Source, Message = x.Message, TimeGenerated = x.TimeGenerated }).ToList();
                if (listError.Count > 0)
                {
                    ApplicationUtilities.WriteJournalComment("Writing event logs");
                    using (TextWriter tw = new StreamWriter("events.log"))
                    {
                        foreach (var evt in listError)
                        {
                            tw.WriteLine(evt.TimeGenerated.ToString() + "; " + evt.Source);
                            tw.WriteLine(evt.Message);
                            tw.WriteLine("----------------------------------------------------");
                        }
                        tw.Close();
                    }
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Checks the default LocalDB instance, tries one repair if the check fails or throws, and
        /// returns whether the instance ended up healthy; any failure text is reported through the
        /// assert.
        /// </summary>
        internal bool CheckSQLInstance()
        {
            // 1 - check if instance can be automatically repaired                       
            string instanceName = ASSettingsUtils.DefaultSQLServerLocalDbInstanceName;

            string szMsg = string.Format("Checking SQL instance {0} health...", instanceName);
            ApplicationUtilities.WriteJournalComment(szMsg);
            // One manager object for the default instance is used for both the health check and
            // the repair.
            LocalDbInstanceManagerMgd dbInstMgr = new LocalDbInstanceManagerMgd(instanceName);
            var sb = new StringBuilder();
            bool bHealthy = false;
            try
            {
                // An exception here counts as unhealthy and its message is collected, so the
                // repair below is still tried.
                bHealthy = dbInstMgr.verifyInstanceHealth();
            }
            catch (Exception e)
            {
                bHealthy = false;
                sb.AppendLine("Failed to verify SQLLocalDb instance:" + e.Message);
            }
            // Repair is tried once; its result, or false if it throws, replaces the health value
            // returned by this method.
            if (!bHealthy)
            {
                szMsg = string.Format("SQL instance {0} is missing or is malfunctioning. Try to repair...", instanceName);
                ApplicationUtilities.WriteJournalComment(szMsg);

                try
                {
                    bHealthy = dbInstMgr.repairInstance();
                }
                catch (Exception e)
                {
                    bHealthy = false;
                    sb.AppendLine("Failed to repair SQLLocalDb instance" + e.Message);
                }
                szMsg = bHealthy ? "SQL instance was successfully repaired." : "SQL instance could not be repaired.";
                ApplicationUtilities.WriteJournalComment(szMsg);
            }
            // 2 - report the instance if it can't be automatically repaired
            if (!bHealthy)
            {
                if (SteelDwgSettingsManager.Instance.EnableAudit)
                {
                    DumpSQLLogs();
                }
                // The user-facing warning is put in front of any collected exception messages, so
                // it comes first in the assert text.
                sb.Insert(0, "SQLLocalDB instance is malfunctioning.\nExpect crashes when using steel functionalities in Revit.\n Please stop the current Revit session !");
            }

            if (sb.Length > 0)
            {
                SCAssert.Assert(false, sb.ToString());
            }

            // PrepareAdvanceSteelDatabases skips the connection tests and migration when this
            // returns false.
            return bHealthy;
        }

        /// <summary>
        /// Returns true only if File.Delete returned without throwing; errors are swallowed so
        /// callers can try fallbacks.
        /// </summary>
        private static bool DeleteFile(string strPath)
        {
            bool bSucceed = false;
            try
            {
                System.IO.File.Delete(strPath);
                bSucceed = true;
            }
            catch (Exception) { }
            return bSucceed;
        }

        /// <summary>
        /// Overwrites the destination even when it is marked read-only by clearing that attribute
        /// first; any failure goes to the assert and is not rethrown.
        /// </summary>
        private static void CopyFile(string strSourcePath, string strDestPath)
        {
            try
            {
                if (System.IO.File.Exists(strDestPath))
                {
                    // Only the read-only bit is cleared; all other attributes of the existing file
                    // are kept.
                    System.IO.FileAttributes attributes = System.IO.File.GetAttributes(strDestPath);
                    attributes &= ~System.IO.FileAttributes.ReadOnly;
                    System.IO.File.SetAttributes(strDestPath, attributes);
                }
                System.IO.File.Copy(strSourcePath, strDestPath, true);
            }
            catch (Exception e)
            {
                SCAssert.Assert(false, "Failed to copy " + strSourcePath, e);
            }
        }

        /// <summary>
        /// Loads the facet utility module and hooks the Revit geometry modeler factory into the
        /// engine, registering the factory only once per process.
        /// </summary>
        private void InitializeRevitModeler()
        {
            _hDLL = LoadLibrary("DscUtilFacet_ADESK.dll");
            // A negative ModelerType means the factory has not been registered yet; the id
            // returned by registration is kept so later calls skip it.
            if (RevitModeler.ModelerType < 0)
            {
                RevitModeler.ModelerType = Utilities.RegisterExternalModelerFactory(new RevitModelerFactory());
            }

            // The modeler type is set on every call, even when registration was skipped.
            Utilities.SetModelerType(1);
        }

        /// <summary>
        /// Opens an existing DWG file or creates a new database when the file is missing, attaches
        /// it to the given attachment, wires up change tracking and returns the project id stored
        /// in it; the result is empty if the open fails or throws, or if no current document
        /// exists.
        /// </summary>
        internal string LoadDwg(SteelAttDocument att, string strFullFilePath, string strExtModelId)
        {
            string prjId = "";

            bool bCreate = false;
            // A missing file is not an error: a new database is created and the open step is
            // skipped.
            if (!File.Exists(strFullFilePath))
            {
                bCreate = true;
            }

            try
            {
                Database db = Database.CreateDatabase(bCreate, true);
                // For a new database the open is skipped; for an existing file the database is
                // used only if Open succeeds.
                if (bCreate || (!bCreate && db.Open(strFullFilePath)))
                {
                    // Switching the enabler's current database must come before reading the
                    // current document, which is expected to reflect this database.
                    Enabler.SetCurrentDatabase(db);

                    Document asDoc = DocumentManager.GetCurrentDocument();
                    if (null != asDoc)
                    {
                        // prepare structure to hold all of the necessary info
                        att.ASDoc = asDoc;
                        asDoc.CurrentCADDatabase = db;
                        att.Db = asDoc.CurrentDatabase;
                        // Handlers are added on every successful load; each database event feeds
                        // the shared change log through its ExtModelId.
                        att.Db.ObjectAppended += OpDb_ObjectAppended;
                        att.Db.ObjectModified += OpDb_ObjectModified;
                        att.Db.ObjectErased += OpDb_ObjectErased;
                        att.Db.ObjectsTransferred += Db_ObjectsTransferred;
                        // These events are static, so the handlers fire for connection objects in
                        // any open database; each handler finds its attachment by database and
                        // ignores others.
                        UserAutoConstructionObject.UpdateFailed += UserAutoConstructionObject_Failed;
                        UserAutoConstructionObject.QueryFailed += UserAutoConstructionObject_QueryFailed;
                        UserAutoConstructionObject.BeginUpdate += UserAutoConstructionObject_BeginUpdate;

                        // make the sure the projectId is initialized
                        using (DocumentAccess docAcc = new DocumentAccess(asDoc, false))
                        {
                            // Runs inside a DocumentAccess so that the project id change is
                            // written when the access is committed below.
                            ProjectData prjData = ProjectDataManager.GetProjectData();
                            prjId = prjData.GetProjectId();
                            // Worked cases: stored "" with Revit id "R" gives "R"; both blank
                            // gives a new GUID; stored "A" with "R" gives "R"; stored "R" with "R"
                            // stays "R". The flag is forced to true below, so the result is
                            // written in every case.
                            bool bSetPrjId = false;
                            // if the generated one is blank, use what came from revit and if both are IsNullOrWhiteSpace
                            if (string.IsNullOrWhiteSpace(prjId) || string.IsNullOrWhiteSpace(strExtModelId))
                            {
                                // if the Revit link one is blank, generate one
                                if (string.IsNullOrWhiteSpace(strExtModelId))
                                {
                                    prjId = System.Guid.NewGuid().ToString();
                                }
                                else
                                {
                                    prjId = strExtModelId;
                                }
                                bSetPrjId = true;
                            }
                            else if (prjId != strExtModelId)
                            {
                                prjId = strExtModelId;
                                bSetPrjId = true;
                            }
                            // we always fall into this condition to set the Revit Id here, since '100% automated connections' do not call Revit link on these cases
                            bSetPrjId = true;
                            if (bSetPrjId)
                            {
                                prjData.SetProjectId(prjId);
                            }

                            docAcc.Commit();
                        }

                        // Undo is enabled only after the project id commit; a failure is reported
                        // but the load continues.
                        bool bUndoEnabled = _enabler.EnableUndo(db);
                        SCAssert.Assert(bUndoEnabled, "Failed to activate undo / redo for: " + strFullFilePath);

                        if (Autodesk.Revit.ApplicationServices.Application.IsPrimaryProcess())
                        {
                            // In the primary process the new database is saved to a temporary DWG
                            // right away, and the returned file object is disposed at once.
                            using (SafeSaveDwg(att))
                            {
                            }
                        }
                    }
                }
                else
                {
                    SCAssert.Assert(false, "Error opening dwg: " + strFullFilePath);
                }
            }
            catch (System.Exception e)
            {
                SCAssert.Assert(false, e);
            }

            // This is the id written into the project data, which callers can use to match the
            // database to its host model.
            return prjId;
        }

        /// <summary>
        /// Records a transfer of a relevant object as a handle change in the attachment's change
        /// set, keeping the new handle and the new object's unique id.
        /// </summary>
        private void Db_ObjectsTransferred(object source, ObjectsTransferredEventArgs args)
        {
            SteelHeart.Instance.ImAlive();
            Database db = args.Db;
            SteelAttDocument att = SteelModelManager.Instance.GetAttachments(db);
            if (att != null)
            {
                FilerObject oldObj = args.ObjOld;
                FilerObject newObj = args.ObjNew;
                // The relevance check uses the old object, and nothing is recorded if no change
                // set exists yet for this model id.
                if (IsAnyRelevantObject(oldObj))
                {
                    string strExtModelId = att.ExtModelId;
                    SteelModelChanges changedItems = Instance.Changes.GetChanges(strExtModelId);
                    if (changedItems != null)
                    {
                        changedItems.ItemTransferred(oldObj.Handle, newObj.Handle, newObj.GetUniqueId());
                    }
                }
            }
        }

        /// <summary>
        /// Saves Dwg database into temp file, so that Transaction runs as smoothly as possible
        /// Use return value as using block !
        /// </summary>
        internal static TemporaryFile SafeSaveDwg(SteelAttDocument att)
        {
            // Starts with a temporary file built from an empty path, so callers always get
            // something to dispose, even when the attachment is incomplete and nothing is saved.
            TemporaryFile tmpFile = new TemporaryFile("");
            // All three values are needed: the document and database to make current, and the
            // attachment itself.
            if (att != null && null != att.ASDoc && null != att.Db)
            {
                // save the document into temp location
                string strTmpDwg = Path.GetTempPath();
                // A new GUID name in the temp folder keeps concurrent saves from overwriting each
                // other.
                strTmpDwg = Path.Combine(strTmpDwg, System.Guid.NewGuid().ToString() + ".dwg");

                // Changing active document and database as saving is often delayed
                using (Document asActiveDoc = DocumentManager.GetCurrentDocument())
                {
                    // The active document's database is remembered so it can be restored once the
                    // save is done.
                    OpenDatabase tmpDb = null;
                    if (asActiveDoc != null)
                    {
                        tmpDb = asActiveDoc.CurrentDatabase;
                    }
                    // The attachment's document and database become current so that the working
                    // database below is the one to be copied.
                    DocumentManager.SetCurrentDocument(att.ASDoc);
                    att.ASDoc.CurrentDatabase = att.Db;

                    // Wblock returns a copy, so the attachment's live database is not changed by
                    // the save.
                    Autodesk.AutoCAD.DatabaseServices.Database acDbWork = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;

                    // Make a postponed copy as we should not change object 
                    // which is used to save attachments or might not have an attachment at all
                    using (Autodesk.AutoCAD.DatabaseServices.Database copyDb = acDbWork.Wblock())
                    {
                        // set the working database, as we will need it on next save, whereas currently
                        // it is initialized at sideeffect at (AdvaneSteel call) base.SaveAs method that we have to use.
                        Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase = copyDb;

                        // The temporary file object is replaced only after SaveAs returns; if
                        // SaveAs throws, no path is recorded and the exception leaves this method.
                        copyDb.SaveAs(strTmpDwg, Autodesk.AutoCAD.DatabaseServices.DwgVersion.AC1032);
                        tmpFile = new TemporaryFile(strTmpDwg);

                        // The code expects the current database after the save to be one it should
                        // close and destroy; if none is current, the assert is raised instead.
                        Database curDoc = DocumentManager.GetCurrentDatabase();
                        if (curDoc != null)
                        {
                            curDoc.CloseInput(true);
                            DocumentManager.DestroyDatabase(curDoc);
                        }
                        else
                        {
                            SCAssert.Assert(false, "temp copy database assumption fail");
                        }

                        // The previously active document is made current again, even when it is
                        // null, and its database is restored if it exists.
                        DocumentManager.SetCurrentDocument(asActiveDoc);
                        if (asActiveDoc != null)
                        {
                            asActiveDoc.CurrentDatabase = tmpDb;
                        }
                    }
                };
            }
            // The working database is left set to the copy, as the comment above the save
            // explains.
            return tmpFile;
        }

        /// <summary>
        /// Releases the attachment's DWG database and its custom connection template databases; the
        /// CAD database is taken from the wrapper before the wrapper is disposed, because it is
        /// used afterwards.
        /// </summary>
        internal void CloseDwg(SteelAttDocument att)
        {
            // Each call removes one subscription of each static connection event that LoadDwg
            // added.
            UserAutoConstructionObject.UpdateFailed -= UserAutoConstructionObject_Failed;
            UserAutoConstructionObject.QueryFailed -= UserAutoConstructionObject_QueryFailed;
            UserAutoConstructionObject.BeginUpdate -= UserAutoConstructionObject_BeginUpdate;
            // Runs only when a database is attached; afterwards both the database and the document
            // references are cleared, so a second call skips this block.
            if (null != att.Db)
            {
                Database db = att.Db.CADDatabase;
                att.Db.Dispose();
                db.CloseInput(true);
                DocumentManager.DestroyDatabase(db);
                db.ReleaseDatabase();
                att.Db = null;
                att.ASDoc = null;
            }

            // close all custom connections used in this Database!
            foreach (var guid in att.CustomConnectionTemplateUids.ToList())// copy list as toClose is modifing the original
                CustomConnectionUtils.cleanupDbAndFile(att, guid);
            // Every template id should have been removed from the list by the cleanup loop above.
            SCAssert.Assert(att.CustomConnectionTemplateUids.Count == 0, "There are custom connection template databases not closed!\nPossible memory leak.");
        }

        /// <summary>
        /// Records an erased relevant object as an erased item for the attachment's model, skipping
        /// objects with no unique id.
        /// </summary>
        private void OpDb_ObjectErased(object source, DatabaseEventArgs args)
        {
            SteelHeart.Instance.ImAlive();
            Database db = args.Db;
            SteelAttDocument att = SteelModelManager.Instance.GetAttachments(db);
            if (att != null)
            {
                FilerObject obj = args.Obj;
                if (IsAnyRelevantObject(obj))
                {
                    System.Guid guid = obj.GetUniqueId();
                    // An empty GUID means the object cannot be matched to an external element, so
                    // nothing is recorded.
                    if (System.Guid.Empty != guid)
                        _extChanges.AddErasedItem(this, att.ExtModelId, obj.Handle, guid);
                }
            }
        }

        /// <summary>
        /// Records a modified relevant object as a changed item for the attachment's model, with
        /// the same filter and empty-GUID rule as the erase handler.
        /// </summary>
        private void OpDb_ObjectModified(object source, DatabaseEventArgs args)
        {
            SteelHeart.Instance.ImAlive();
            Autodesk.AdvanceSteel.CADLink.Database.Database db = args.Db;
            SteelAttDocument att = SteelModelManager.Instance.GetAttachments(db);
            if (att != null)
            {
                FilerObject obj = args.Obj;
                if (IsAnyRelevantObject(obj))
                {
                    System.Guid guid = obj.GetUniqueId();
                    if (System.Guid.Empty != guid)
                        _extChanges.AddChangedItem(this, att.ExtModelId, obj.Handle, guid);
                }
            }
        }

        /// <summary>
        /// Records an appended relevant object as a new item for the attachment's model, with the
        /// same filter and empty-GUID rule.
        /// </summary>
        private void OpDb_ObjectAppended(object source, DatabaseEventArgs args)
        {
            SteelHeart.Instance.ImAlive();
            Autodesk.AdvanceSteel.CADLink.Database.Database db = args.Db;
            SteelAttDocument att = SteelModelManager.Instance.GetAttachments(db);
            if (att != null)
            {
                FilerObject obj = args.Obj;
                if (IsAnyRelevantObject(obj))
                {
                    System.Guid guid = obj.GetUniqueId();
                    if (System.Guid.Empty != guid)
                        _extChanges.AddNewItem(this, att.ExtModelId, obj.Handle, guid);
                }
            }
        }

        /// <summary>
        /// Clears warnings on the host element that owns a connection before the connection is
        /// rebuilt, so earlier failure warnings do not remain after a successful update.
        /// </summary>
        private void UserAutoConstructionObject_BeginUpdate(OpenDatabase db, ObjectId id)
        {
            SteelHeart.Instance.ImAlive();
            // get connection element from objectId
            SteelAttDocument att = SteelModelManager.Instance.GetAttachments(db.CADDatabase);
            if (att != null)
            {
                // The connection handle is mapped to its external GUID, then to its main element;
                // a GUID with no main element is used as it is.
                System.Guid guid = att.RevitLink.GetExtUniqueId(id.Handle);
                System.Guid subElementId = att.SubelementsInfo.GetMainElement(guid);
                if(System.Guid.Empty == subElementId)
                {
                    subElementId = guid;
                }
                // check whether not in Revit mode
                if (Autodesk.Revit.ApplicationServices.Application.IsPrimaryProcess())
                {
                    // In the primary process, warnings are cleared and flushed against the Revit
                    // element id when one exists; otherwise they are cleared by GUID only.
                    Autodesk.Revit.DB.ElementId revitId = att.RevitLink.GetRevitId(subElementId);
                    if (Autodesk.Revit.DB.ElementId.InvalidElementId != revitId)
                    {
                        RvtExtWarnings.ClearWarnings(att.RvtDoc, revitId);
                        RvtExtWarnings.FlushWarnings(att.RvtDoc, revitId);
                    }
                    else
                    {
                        RvtExtWarnings.ClearWarnings(att.RvtDoc, subElementId);
                    }
                }
                else
                {
                    RvtExtWarnings.ClearWarnings(att.RvtDoc, subElementId);
                }
            }
        }

        /// <summary>
        /// Posts a connection-failed warning on the host element that owns the failed connection,
        /// resolving the element in the same way as BeginUpdate.
        /// </summary>
        private void UserAutoConstructionObject_Failed(OpenDatabase db, ObjectId id)
        {
            SteelHeart.Instance.ImAlive();
            // get connection element from objectId
            SteelAttDocument att = SteelModelManager.Instance.GetAttachments(db.CADDatabase);
            if (att != null)
            {
                System.Guid guid = att.RevitLink.GetExtUniqueId(id.Handle);
                System.Guid subElementId = att.SubelementsInfo.GetMainElement(guid);
                if(System.Guid.Empty == subElementId)
                {
                    subElementId = guid;
                }
                // check whether not in Revit mode
                if (Autodesk.Revit.ApplicationServices.Application.IsPrimaryProcess())
                {
                    // The Revit element id is used when it resolves; otherwise, and in any
                    // non-primary process, the warning is posted by GUID.
                    Autodesk.Revit.DB.ElementId revitId = att.RevitLink.GetRevitId(subElementId);
                    if (Autodesk.Revit.DB.ElementId.InvalidElementId != revitId)
                    {
                        RvtExtWarnings.PostWarning(att.RvtDoc, revitId, RvtExtWarnings.ConnectionFailedWarning);
                    }
                    else
                    {
                        RvtExtWarnings.PostWarning(att.RvtDoc, subElementId, RvtExtWarnings.ConnectionFailedWarning);
                    }
                }
                else
                {
                   RvtExtWarnings.PostWarning(att.RvtDoc, subElementId, RvtExtWarnings.ConnectionFailedWarning);
                }
            }
        }

        /// <summary>
        /// A failed query is reported exactly as a failed update.
        /// </summary>
        private void UserAutoConstructionObject_QueryFailed(OpenDatabase db, ObjectId id)
        {
            SteelHeart.Instance.ImAlive();
            UserAutoConstructionObject_Failed(db, id);
        }

        #region ObjectFilters
        /// <summary>
        /// True when the object is not null and the user filter does not reject its type; any
        /// result other than rejected, not only accepted, counts as relevant.
        /// </summary>
        public static bool IsUserRelevantObject(Autodesk.AdvanceSteel.CADAccess.FilerObject fo)
        {
            bool bRelevant = (null != fo && (ClassTypeFilter.Filter_Result.fr_Rejected != GetFilterForRvtUserRelevantObjects().Filter(fo.Type())));
            return bRelevant;
        }
        /// <summary>
        /// Same test against the complete filter, which also lets the worksharing dependency
        /// classes through.
        /// </summary>
        public static bool IsAnyRelevantObject(Autodesk.AdvanceSteel.CADAccess.FilerObject fo)
        {
            bool bRelevant = (null != fo && (ClassTypeFilter.Filter_Result.fr_Rejected != GetFilterForAllRelevantObjectsInAllCases().Filter(fo.Type())));
            return bRelevant;
        }
        /// <summary>
        /// Builds a new filter on each call that accepts the three entity base classes and rejects
        /// the listed subclasses; the getters below build on it.
        /// </summary>
        private static Autodesk.AdvanceSteel.CADAccess.ClassTypeFilter GetBaseFilterForUserRelevantObjects()
        {
            Autodesk.AdvanceSteel.CADAccess.ClassTypeFilter retFilter = new Autodesk.AdvanceSteel.CADAccess.ClassTypeFilter();
            // we want to accept all entities...
            retFilter.AppendAcceptedBaseClass(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kEntity);
            retFilter.AppendAcceptedBaseClass(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kOrientedLimitedEntity);
            retFilter.AppendAcceptedBaseClass(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kOrientedVirtualEntityCR);
            // but we don`t like these acceptables... (new can_be_built type is added...)
            retFilter.AppendRejectedBaseClass(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kLimitedEntity);
            // The rejected classes are added after the accepted base classes; how overlaps are
            // decided is left to ClassTypeFilter.
            retFilter.AppendRejectedBaseClass(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kDictionary);
            retFilter.AppendRejectedBaseClass(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kUnoriented);
            retFilter.AppendRejectedBaseClass(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kUserRel);
            retFilter.AppendRejectedBaseClass(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kUserRel3);
            retFilter.AppendRejectedBaseClass(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kUserRel1);
            retFilter.AppendRejectedBaseClass(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kDetailable);
            retFilter.AppendRejectedBaseClass(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kSubALEntity);
            retFilter.AppendRejectedBaseClass(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kSubALEntCR);
            retFilter.AppendRejectedBaseClass(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kSubAVEntity);
            retFilter.AppendRejectedBaseClass(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kSubAVEntCR);
            retFilter.AppendRejectedBaseClass(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kVarOverrideable);
            retFilter.AppendRejectedBaseClass(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kVarOverrideableCR);
            retFilter.AppendRejectedBaseClass(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kDimStyleTreatable);
            retFilter.AppendRejectedBaseClass(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kDimStyleTreatable3);
            return retFilter;
        }
        /// <summary>
        /// Built on first call and then shared; callers get the cached instance, so changing it
        /// affects every later IsUserRelevantObject call.
        /// </summary>
        public static Autodesk.AdvanceSteel.CADAccess.ClassTypeFilter GetFilterForRvtUserRelevantObjects()
        {
            if (_sFilter == null)
            {
                _sFilter = GetBaseFilterForUserRelevantObjects();
                // in current case we don`t like these ...
                _sFilter.AppendRejectedBaseClass(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kXrefable);
                // With kXrefable and kStoreRelExtNoRefCount rejected here, this filter differs
                // from the complete filter, which accepts both.
                _sFilter.AppendRejectedBaseClass(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kFilterPrintObject);
                _sFilter.AppendRejectedBaseClass(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kStoreRelExtNoRefCount);
            }

            return _sFilter;
        }
        /// <summary>
        /// Adds the six worksharing dependency classes as accepted classes to the filter passed in,
        /// changing it in place; a null filter is ignored.
        /// </summary>
        public static  void EnhanceFilterForAdditionalWorksharingDependencies(Autodesk.AdvanceSteel.CADAccess.ClassTypeFilter filter)
        {
            if (filter != null)
            {
                // in current case we like this also...
                filter.AppendAcceptedBaseClass(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kRelRepositoryAble);
                // kXrefable and kStoreRelExtNoRefCount appear here as accepted and in the user
                // filter as rejected, which is the main difference between the two cached filters.
                filter.AppendAcceptedBaseClass(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kXrefable);
                filter.AppendAcceptedBaseClass(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kItemDefinition);
                filter.AppendAcceptedBaseClass(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kRelTemplateChild);
                filter.AppendAcceptedBaseClass(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kSubStoreOwningEntity);
                filter.AppendAcceptedBaseClass(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kStoreRelExtNoRefCount);
            }
        }
        /// <summary>
        /// Cached filter holding only the accepted dependency classes, built on first call.
        /// </summary>
        public static Autodesk.AdvanceSteel.CADAccess.ClassTypeFilter GetFilterForAdditionalWorksharingDependencies()
        {
            if(_sFilterAdditional == null)
            {
                _sFilterAdditional = new Autodesk.AdvanceSteel.CADAccess.ClassTypeFilter();
                // in current case we like this also...
                EnhanceFilterForAdditionalWorksharingDependencies(_sFilterAdditional);
            }
            return _sFilterAdditional;
        }
        /// <summary>
        /// Cached filter that the four database event handlers use through IsAnyRelevantObject;
        /// built once from the base filter plus the dependency classes.
        /// </summary>
        public static Autodesk.AdvanceSteel.CADAccess.ClassTypeFilter GetFilterForAllRelevantObjectsInAllCases()
        {
            if (_sFilterComplete == null)
            {
                // A fresh base filter is built here, so the complete filter and the user filter do
                // not share the same object.
                _sFilterComplete = GetBaseFilterForUserRelevantObjects();
                EnhanceFilterForAdditionalWorksharingDependencies(_sFilterComplete);
            }
            return _sFilterComplete;
        }
        #endregion

        /// <summary>
        /// Managed cleanup (mutex and DefaultDb) runs only when called from Dispose(); stopping the
        /// DWG host runs on both paths, including the finalizer, when initialization was started.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // Dispose managed state (managed objects).
                    if (_prepareDatabasesMutex != null)
                    {
                        _prepareDatabasesMutex.Dispose();
                        _prepareDatabasesMutex = null;
                    }
                    // DefaultDb is closed, destroyed in the document manager and released in that
                    // order, then cleared so it is not released twice.
                    if (DefaultDb != null)
                    {
                        DefaultDb.CloseInput(true);
                        DocumentManager.DestroyDatabase(DefaultDb);
                        DefaultDb.ReleaseDatabase();
                        DefaultDb = null;
                    }
                }

                // The host is stopped only if InitFramework ran, so a singleton that was never
                // read through Instance does not stop a host it never started.
                if (_bInitialized)
                {
                    ExtRevitDwgHost.StopExtRealDWG();
                }
            }

            // Set outside the check, so repeated calls leave it true and do nothing more.
            _disposedValue = true;
        }

        /// <summary>
        /// Runs only if Dispose() was never called, because Dispose() suppresses finalization.
        /// </summary>
        ~SteelDwgServices()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(false);
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            // Finalization is suppressed after cleanup so the host is not stopped a second time
            // from the finalizer.
            GC.SuppressFinalize(this);
        }
    }
}
