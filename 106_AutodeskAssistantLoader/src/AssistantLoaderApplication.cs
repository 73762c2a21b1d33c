/*
 * Finds the assistant add-in's folder at startup, loads its assembly into this loader's own load
 * context, and passes startup and shutdown on to every concrete IExternalApplication class inside
 * it. OnStartup sets m_AssistantInstallLocation first because LoadAssistantAddIn builds the
 * assembly path from that field. On an installed host the folder is searched through the ODIS SDK,
 * then the registry, then Program Files, and failed searches go out as analytics attributes. On
 * other hosts the loader's own folder is used. Problems become debug warnings rather than
 * exceptions.
 */
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

namespace Autodesk.Assistant.Loader
{
    public class AssistantLoaderApplication : IExternalApplication
    {
        /// <summary>
        /// Instances whose OnStartup returned without throwing, in the order they were started;
        /// UnloadAssistantAddIn walks it backwards and removes each entry once its OnShutdown has
        /// run.
        /// </summary>
        List<IExternalApplication> m_ExternalApplicationInstances = new List<IExternalApplication>();

        // Static const fields
        const string m_AssistantPLC = "RVTAIAS";
        /// <summary>
        /// Every search step treats a folder as valid only if this file sits directly in it.
        /// </summary>
        const string m_AssistantAddInAssemblyName = "Autodesk.Assistant.Application.dll";
        const string m_LanguageCode = "en-US";
        const string m_AssistantInstallFolderBaseName = "Revit Assistant";

        // ADP (Analytics Data Platform) related const fields.
        const string m_AIAssistantWaypoint = "Rvt.AIAssistant";
        /// <summary>
        /// Attribute keys used by ReportInstallationLocationSearchToADP: one per search step's
        /// error text, plus one for the final location.
        /// </summary>
        const string m_AIAssistantODISSDKErrorAttribute = "Rvt.Attr.ODISSDKError";
        const string m_AIAssistantRegistrySearchErrorAttribute = "Rvt.Attr.RegistrySearchError";
        const string m_AIAssistantLocalFolderSearchErrorAttribute = "Rvt.Attr.LocalFolderSearchError";
        const string m_AIAssistantLoadingLocationAttribute = "Rvt.Attr.LoadLocation";

        /// <summary>
        /// Set once in InitializeAssistantInstallLocation; stays null when no search step finds a
        /// folder or the search throws.
        /// </summary>
        private string m_AssistantInstallLocation = null;

        public Result OnShutdown(UIControlledApplication application)
        {
            // Add-in instances are shut down first, while the ODIS session is still open;
            // UnloadODISSDK only ends a session if one was created.
            UnloadAssistantAddIn(application);
            ODISManager.Instance.UnloadODISSDK();
            return Result.Succeeded;
        }

        public Result OnStartup(UIControlledApplication application)
        {
            // Must run before LoadAssistantAddIn, which derives the assembly path from the
            // location set here. Both methods turn problems into debug warnings, so startup always
            // reports Succeeded.
            InitializeAssistantInstallLocation(application);
            LoadAssistantAddIn(application);
            return Result.Succeeded;
        }

        static AssemblyLoadContext GetCurrentAssemblyLoadContext()
        {
            // Both registration and loading of the add-in go through this context, so the add-in
            // ends up in the same context as the loader.
            return AssemblyLoadContext.GetLoadContext(typeof(AssistantLoaderApplication).Assembly);
        }

        private string GetAssistantAddInAssemblyPath()
        {
            // With no location this combines an empty string, giving just the file name, which
            // File.Exists then checks against the process's current directory.
            return Path.Combine(m_AssistantInstallLocation ?? string.Empty, m_AssistantAddInAssemblyName);
        }

        private void InitializeAssistantInstallLocation(UIControlledApplication application)
        {
            try
            {
                // Installed hosts search for the separately installed add-in; any other host uses
                // the folder holding this loader's assembly, so the add-in DLL is expected next to
                // it.
                if (IsRealInstall())
                {
                    m_AssistantInstallLocation = GetInstallLocationForInstallBuild(application);
                }
                else
                {
                    m_AssistantInstallLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                }

                // Only the AddInLoadContext subtype exposes the settings used for registration;
                // any other context ends initialization here with the location already set, so
                // LoadAssistantAddIn still tries the load.
                var loadContext = GetCurrentAssemblyLoadContext() as AddInLoader.AddInLoadContext;
                if (loadContext is null)
                {
                    Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(
                        "Failed to get AddInLoadContext to register the folder with AIAssistant for assembly resolution.");
                    return;
                }

                string assistantAssemblyPath = GetAssistantAddInAssemblyPath();
                if (File.Exists(assistantAssemblyPath))
                {
                    // Registration happens here, before LoadAssistantAddIn loads the same path
                    // into this context.
                    loadContext.ContextSettings.RegisterAddInAssemblyForResolution(assistantAssemblyPath);
                }
                else
                {
                    Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(
                        "Failed to find the AIAssistant installation folder.");
                }
            }
            catch (Exception e)
            {
                // Any exception from the searches ends here, including registry errors other than
                // the two types ReadODISInstallationInfoFromRegistry catches; the location may
                // then stay null.
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(
                    "Exception while initializing AssistantLoaderApplication: " + e.Message);
            }
        }

        /// <summary>
        /// Tries three sources in order and returns the first valid folder, or null. Each step
        /// writes its error text to an out variable, and a null message marks a step that
        /// succeeded.
        /// </summary>
        private string GetInstallLocationForInstallBuild(UIControlledApplication application)
        {
            // Initialize ODIS SDK
            ODISManager.Instance.InitializeODISSDK(m_AssistantPLC, m_LanguageCode);

            // A successful ODIS lookup returns at once, and no analytics are sent.
            string location = GetInstallLocationFromODISSDK(out string errorMessageODISSDK);
            if ( !String.IsNullOrEmpty(location) )
            {
                return location;
            }

            Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(errorMessageODISSDK);

            // This placeholder remains when the local folder step never runs, which happens when
            // the registry step succeeds.
            string errorMessageLocalFolder = "<Not Executed>";

            // 2. Try registry
            string errorMessageRegistry = "<Not Executed>";
            // The out argument replaces the placeholder: it becomes null on success and error text
            // on failure.
            location = GetInstallLocationFromRegistry(out errorMessageRegistry);
            if (string.IsNullOrEmpty(location))
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(errorMessageRegistry);

                // 3. Try local folder
                location = GetInstallLocationFromLocalFolder(out errorMessageLocalFolder);
            }

            // Send the ADP data about the AIAssistant location search.
            if (!String.IsNullOrEmpty(errorMessageODISSDK) || 
                !String.IsNullOrEmpty(errorMessageRegistry) ||
                !String.IsNullOrEmpty(errorMessageLocalFolder))
            {
                // The ODIS message is always non-null by this point, so the report is always sent
                // here. Example: the registry succeeds, so the attributes carry the ODIS error,
                // <No Error> for the registry and <Not Executed> for the local folder.
                ReportInstallationLocationSearchToADP(
                    application.ControlledApplication,
                    errorMessageODISSDK,
                    errorMessageRegistry,
                    errorMessageLocalFolder);
            }

            // Null when all three steps fail.
            return location;
        }

        private void LoadAssistantAddIn(UIControlledApplication application)
        {
            try
            {
                string assemblyPath = GetAssistantAddInAssemblyPath();
                if (!File.Exists(assemblyPath))
                {
                    Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(
                        "Assistant add-in assembly not found at path: " + assemblyPath);
                    return;
                }

                AssemblyLoadContext loadContext = GetCurrentAssemblyLoadContext();
                // Loads into the same context that InitializeAssistantInstallLocation registered
                // the path with.
                Assembly assembly = loadContext.LoadFromAssemblyPath(assemblyPath);

                // Every concrete class implementing IExternalApplication is started, not just the
                // first. The query is lazy and is evaluated once by Any and again by the foreach.
                // If GetTypes throws, the outer catch turns it into a warning and nothing is
                // started.
                var typesToLoad = assembly.GetTypes()
                    .Where(t => typeof(IExternalApplication).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract);

                if ((typesToLoad is null) || !typesToLoad.Any())
                {
                    Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(
                        "No type implementing IExternalApplication found in assembly: " + assemblyPath);
                    return;
                }

                foreach (var type in typesToLoad)
                {
                    try
                    {
                        // CreateInstance needs a public parameterless constructor; a missing one
                        // throws and is caught below, so one bad type does not stop the rest.
                        if (Activator.CreateInstance(type) is IExternalApplication app)
                        {
                            app.OnStartup(application);
                            // Added only after OnStartup returns, whatever Result it gives; an
                            // instance whose OnStartup throws is not kept and gets no OnShutdown.
                            m_ExternalApplicationInstances.Add(app);
                        }
                        else
                        {
                            Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(
                                "Failed to create an instance of type: " + type.FullName + ", while loading an addin.");
                        }
                    }
                    catch (Exception ex)
                    {
                        Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(
                            "Exception while creating an instance of type: " + type.FullName + ", while loading an addin. Exception: " + ex.Message);
                    }
                }
            }
            catch (Exception e)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(
                    "Exception while loading assistant add-in. Exception: " + e.Message);
            }
        }

        private void UnloadAssistantAddIn(UIControlledApplication application)
        {
            if (m_ExternalApplicationInstances.Count == 0)
            {
                return;
            }

            // Walks backwards so shutdown runs in reverse startup order and RemoveAt does not
            // shift entries still to be visited.
            for (int i = m_ExternalApplicationInstances.Count - 1; i >= 0; i--)
            {
                try
                {
                    if (m_ExternalApplicationInstances[i] != null)
                    {
                        m_ExternalApplicationInstances[i].OnShutdown(application);
                    }

                    // Skipped when OnShutdown throws, so that instance stays in the list after
                    // this call.
                    m_ExternalApplicationInstances.RemoveAt(i);
                }
                catch (Exception ex)
                {

                    Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(
                        "Exception while unloading assistant add-in. Exception: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Sends one analytics event for the assistant waypoint, with each key/value pair as a
        /// component attribute. A null application returns silently; a null dictionary or an SDK
        /// failure is caught and written to the journal instead.
        /// </summary>
        public static void CollectADPData(
            Autodesk.Revit.ApplicationServices.ControlledApplication application,
            Dictionary<string, string> attributes)
        {
            if (application is null)
            {
                return;
            }

            try
            {
                // Scope and Type are flag sets combined with |, marking the event as an
                // application event carrying attributes and usage data.
                var componentData = new Autodesk.ADPDesktopSDK.Facets.Core
                {
                    Scope = Autodesk.ADPDesktopSDK.Facets.Core.ScopeEnum.ApplicationEvent |
                        Autodesk.ADPDesktopSDK.Facets.Core.ScopeEnum.Attributes |
                        Autodesk.ADPDesktopSDK.Facets.Core.ScopeEnum.UsageData,
                    Type = Autodesk.ADPDesktopSDK.Facets.Core.TypeEnum.Component |
                    Autodesk.ADPDesktopSDK.Facets.Core.TypeEnum.Usage
                };

                Autodesk.ADPDesktopSDK.Facets.Component componentFacet = componentData.Facet<Autodesk.ADPDesktopSDK.Facets.Component>();
                componentFacet.ComponentName = m_AIAssistantWaypoint;
                componentFacet.ComponentType = "waypoint";

                // Set attributes
                foreach (var attribute in attributes)
                {
                    componentFacet.SetComponentAttribute(attribute.Key, attribute.Value);
                }

                application.SendAdpData(componentData);
            }
            catch (Exception ex)
            {
                application.WriteJournalComment($"Collect ADP analytical data failed: {ex.Message}", true);
            }
        }

        public static bool IsRealInstall()
        {
            // Checks the host process's executable, not this assembly; a missing main module path
            // counts as a development host.
            string exePath = System.Diagnostics.Process.GetCurrentProcess()?.MainModule?.FileName;
            if (string.IsNullOrEmpty(exePath))
            {
                return false;
            }

            // If Identity.ini exists in the Revit folder, it's an installation.
            // Otherwise, it's a development environment.
            string directoryPath = Path.GetDirectoryName(exePath);
            string iniPath = Path.Combine(directoryPath, "Identity.ini");
            return File.Exists(iniPath);
        }

        private static bool ReadODISInstallationInfoFromRegistry(string revitVersion, out string installPath, out string version)
        {
            installPath = null;
            version = null;

            try
            {
                // Key under HKEY_LOCAL_MACHINE is InstallInfo, then the PLC, then the version
                // string from GetRevitVersion; a missing key returns false.
                string registryPath = $"SOFTWARE\\Autodesk\\InstallInfo\\{m_AssistantPLC}\\{revitVersion}";

                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(registryPath))
                {
                    if (key == null)
                    {
                        return false;
                    }

                    // The as cast turns a missing or non-string value into null; only InstallPath
                    // decides success, so Version may still be null.
                    installPath = key.GetValue("InstallPath") as string;
                    version = key.GetValue("Version") as string;

                    return !string.IsNullOrEmpty(installPath);
                }
            }
            catch (System.Security.SecurityException ex)
            {
                // Only security and I/O errors are handled here; other exceptions reach the
                // caller.
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn($"Access denied while reading ODIS installation from registry: {ex.Message}");
                return false;
            }
            catch (IOException ex)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn($"I/O error while reading ODIS installation from registry: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Check if a path is a valid AIAssistant installed location.
        /// </summary>
        private bool IsValidInstallLocation(string location)
        {
            return Directory.Exists(location) &&
                   File.Exists(Path.Combine(location, m_AssistantAddInAssemblyName));
        }

        /// <summary>
        /// AIAssistant installion location retrieval from SDK.
        /// </summary>
        /// <param name="errorMessage">Error message returned from the import API call.</param>
        /// <returns>Returns a non null/empty string (valid AIAssistant install folder path) if the search succeeds, otherwise null</returns>
        private string GetInstallLocationFromODISSDK(out string errorMessage)
        {
            errorMessage = null;
            Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgInfo("Attempting to get the AIAssistant installed location from ODIS SDK.");

            // Served from ODISManager's cache when present; null when InitializeODISSDK produced
            // no session.
            string location = ODISManager.Instance.GetInstallPath(m_AssistantPLC, m_LanguageCode);
            if (string.IsNullOrEmpty(location))
            {
                errorMessage = $"ODIS SDK failed to get the AIAssistant installed location.";
                return null;
            }

            // Each failing check gets its own message, so the analytics report shows which check
            // failed.
            if (!Directory.Exists(location))
            {
                errorMessage = @$"ODIS SDK returned an invalid AIAssistant installed location: {location}";
                return null;
            }

            if (!File.Exists(Path.Combine(location, m_AssistantAddInAssemblyName)))
            {
                errorMessage = @$"AIAssistant add-in assembly not found at path returned by ODIS SDK: {location}.";
                return null;
            }
            
            return location;
        }


        /// <summary>
        /// AIAssistant installation location retrieval from the registry
        /// </summary>
        /// <param name="errorMessage">Error message returned from the import API call.</param>
        /// <returns>Returns a non null/empty string (valid AIAssistant install folder path) if the search succeeds, otherwise null</returns>
        private string GetInstallLocationFromRegistry(out string errorMessage)
        {
            errorMessage = null;
            Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgInfo("Attempting to get the AIAssistant installed location from registry.");

            if (!ReadODISInstallationInfoFromRegistry(
                ODISManager.GetRevitVersion(), out string registryInstallPath, out string registryVersion))
            {
                errorMessage = "Failed to read the AIAssistant installed location from the registry.";
                return null;
            }

            // Verify the location is valid
            if (IsValidInstallLocation(registryInstallPath))
            {
                return registryInstallPath;
            }

            // If InstallPath in registry is not valid, try combining with Version
            if (!string.IsNullOrEmpty(registryVersion))
            {
                // Fallback for an InstallPath that names a parent folder: InstallPath base and
                // Version 1.2 give base\1.2, which must then hold the add-in DLL.
                string combinedPath = Path.Combine(registryInstallPath, registryVersion);
                if (IsValidInstallLocation(combinedPath))
                {
                    return combinedPath;
                }

                errorMessage = $"Registry search found invalid AIAssistant location. InstallPath: '{registryInstallPath}', Version: '{registryVersion}'.";
            }
            else
            {
                errorMessage = $"Registry search found an invalid AIAssistant installed location: '{registryInstallPath}'.";
            }

            return null;
        }


        /// <summary>
        /// AIAssistant installion location retrieval from the default local folder with version resolution.
        /// </summary>
        /// <param name="errorMessage">Error message returned from the import API call.</param>
        /// <returns>Returns a non null/empty string (valid AIAssistant install folder path) if the search succeeds, otherwise null</returns>
        private string GetInstallLocationFromLocalFolder(out string errorMessage)
        {
            errorMessage = null;
            Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgInfo("Attempting to get the AIAssistant installed location from local folder.");

            try
            {
                // Construct path: ProgramFiles\Autodesk\Revit Assistant YYYY
                string programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                string revitVersion = ODISManager.GetRevitVersion();
                // The folder name is the base name, a space, then the version string from
                // GetRevitVersion.
                string assistantBasePath = Path.Combine(programFiles, "Autodesk", m_AssistantInstallFolderBaseName + " " + revitVersion);

                if (!Directory.Exists(assistantBasePath))
                {
                    errorMessage = $"Local folder search did not find the AIAssistant folder at: {assistantBasePath}";
                    return null;
                }

                // Find subfolders that are valid versions
                Version highestVersion = null;
                string bestMatchPath = null;

                foreach (string subDir in Directory.GetDirectories(assistantBasePath))
                {
                    string subDirName = Path.GetFileName(subDir);
                    // Only subfolders whose names parse as System.Version and contain the add-in
                    // DLL count; a folder named logs is skipped.
                    if (Version.TryParse(subDirName, out Version ver) &&
                        File.Exists(Path.Combine(subDir, m_AssistantAddInAssemblyName)))
                    {
                        // Version compares numerically by component, so 1.10.0 beats 1.9.0 even
                        // though it sorts lower as text; on equal versions the folder enumerated
                        // first is kept.
                        if (highestVersion == null || ver > highestVersion)
                        {
                            highestVersion = ver;
                            bestMatchPath = subDir;
                        }
                    }
                }

                if (bestMatchPath == null)
                {
                    errorMessage = $"Local folder search found no valid AIAssistant version under: {assistantBasePath}";
                }

                // Null, with an error message set, when no subfolder matched.
                return bestMatchPath;
            }
            catch (Exception e)
            {
                errorMessage = $"Exception while searching for AIAssistant in local folder: {e.Message}";
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(errorMessage);
                return null;
            }
        }

        private void ReportInstallationLocationSearchToADP(
            Autodesk.Revit.ApplicationServices.ControlledApplication application,
            string errorMessageODISSDK,
            string errorMessageRegistry,
            string errorMessageLocalFolder)
        {
            // A null message means that step succeeded and becomes <No Error>; the <Not Executed>
            // placeholder passes through unchanged.
            var analyticalData = new Dictionary<string, string>
            {
                { m_AIAssistantODISSDKErrorAttribute, errorMessageODISSDK ?? "<No Error>" },
                { m_AIAssistantRegistrySearchErrorAttribute, errorMessageRegistry ?? "<No Error>" },
                { m_AIAssistantLocalFolderSearchErrorAttribute, errorMessageLocalFolder ?? "<No Error>" },
                { m_AIAssistantLoadingLocationAttribute, m_AssistantInstallLocation ?? "<Assistant is not found>" },
            };

            CollectADPData(application, analyticalData);
        }
    }
}
