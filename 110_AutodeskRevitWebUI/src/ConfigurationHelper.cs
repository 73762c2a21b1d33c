using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Configuration;
using System;

namespace Autodesk.Revit.WebUI
{
   public class ConfigurationHelper
   {
      /// <summary>
      /// Created lazily with no locking, so two threads reaching it first could each build and
      /// initialize an instance.
      /// </summary>
      private static ConfigurationHelper _Instance = null;

      /// <summary>
      /// Host configuration settings for web UI
      /// </summary>
      public KeyValueConfigurationCollection Settings { get; internal set; }

      /// <summary>
      /// Singleton of ConfigurationHelper for caching its configuration settings
      /// </summary>
      public static ConfigurationHelper Instance
      {
         // Singleton
         get
         {
            if (_Instance == null)
            {
               _Instance = new ConfigurationHelper();
               _Instance.Initialize();
            }
            return _Instance;
         }
      }

      /// <summary>
      /// Constructor
      /// </summary>
      private ConfigurationHelper()
      {
      }

      /// <summary>
      /// Initializes the cache for web UI host configuration settings
      /// </summary>
      private void Initialize()
      {
         // Lookup the WebUI keys within the config file of the host
         var pathToHostExe = Process.GetCurrentProcess().MainModule.FileName;
         // The match on the file name ignores case; on any other host Settings stays null and
         // every lookup reports no value.
         var hostName = Path.GetFileName(pathToHostExe);

         if (hostName.ToLower() == "revit.exe")
         {
            var revitConfigPath = pathToHostExe + ".config";
            if (File.Exists(revitConfigPath))
            {
               ExeConfigurationFileMap configFileMap = new ExeConfigurationFileMap();
               configFileMap.ExeConfigFilename = revitConfigPath;

               // ConfigurationUserLevel.None reads only the machine-level file beside the
               // executable, with no per-user overrides.
               Configuration config = ConfigurationManager.OpenMappedExeConfiguration(configFileMap, ConfigurationUserLevel.None);
               Settings = config.AppSettings.Settings;
            }
         }
      }

      /// <summary>
      /// Gets the string value of a key in the config file of the client application containing the WebUI
      /// as well as validates and fully resolves the value of a config key to a fully rooted Uri or absolute file path.
      /// </summary>
      /// <param name="key">The key for which to retrieve the config value.</param>
      /// <param name="urlOrFullPath">Outputs the value of the url or absolute file path stored in the key</param>
      /// <returns>Returns true if the value was successfully retrieved, nonempty, parsed as a url or absolute file path, and resolved to a string value given the runtime context</returns>
      public static bool TryGetUrlOrFullPath(string key, out string urlOrFullPath)
      {
         urlOrFullPath = null;

         // A key that is absent leaves the output null, so the method returns false.
         if (Instance.Settings != null && Instance.Settings.AllKeys.Contains(key))
         {
            urlOrFullPath = Instance.Settings[key]?.Value;

            try
            {
               // A value that is neither an absolute URI nor a rooted path is taken as relative to
               // the host's folder, e.g. "web\index.html" becomes "<exe folder>\web\index.html".
               if (!Uri.IsWellFormedUriString(urlOrFullPath, UriKind.Absolute) &&
                    !Path.IsPathRooted(urlOrFullPath))
               {
                  var pathToHostExe = Process.GetCurrentProcess().MainModule.FileName;
                  var hostName = Path.GetFileName(pathToHostExe);

                  // Other hosts keep the relative value unresolved and still return true.
                  if (0 == string.Compare("Revit.exe", hostName, true))
                  {
                     var curPath = Path.GetDirectoryName(pathToHostExe);
                     urlOrFullPath = Path.GetFullPath(urlOrFullPath, curPath);
                  }
               }
            }
            catch (Exception)
            {
               // A malformed path makes the resolution throw; the method then reports failure and
               // gives no partial value.
               urlOrFullPath = null;
            }
         }

         // An empty but present value still returns true, since only null counts as failure.
         return urlOrFullPath != null;
      }

   }
}
