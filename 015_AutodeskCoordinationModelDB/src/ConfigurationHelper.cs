/*
 * Lazily creates one shared object that reads the cloud model page path from the running
 * executable's own .config file. Callers must call Initialize before reading PagePath; it reads
 * the file only on its first call, and if reading fails, PagePath stays null.
 */
using System;
using System.Configuration;
using System.Diagnostics;

namespace Autodesk.CoordinationModelDB
{
    public class ConfigurationHelper
    {
        /// <summary>
        /// Singleton 
        /// </summary>
        private static ConfigurationHelper _Instance = null;

        /// <summary>
        /// Singleton
        /// </summary>
        public static ConfigurationHelper Instance
        {
            get
            {
                if (ConfigurationHelper._Instance == null)
                {
                    ConfigurationHelper._Instance = new ConfigurationHelper();
                }
                return ConfigurationHelper._Instance;
            }
        }

        private bool _bInitialized = false;

        /// <summary>
        /// The relative combination path of the cloud model page.
        /// </summary>
        public string PagePath { get; internal set; }

        /// <summary>
        /// Constructor
        /// </summary>
        private ConfigurationHelper()
        {
        }

        /// <summary>
        /// The initialization, read configuration files, change member variables.
        /// </summary>
        public void Initialize()
        {
            if (!_bInitialized)
            {
                try
                {
                    // The path follows the host process, not this assembly: a main module Host.exe
                    // gives Host.exe.config.
                    string strFilePath = Process.GetCurrentProcess().MainModule.FileName + ".config";
                    ExeConfigurationFileMap FileMap = new ExeConfigurationFileMap();
                    FileMap.ExeConfigFilename = strFilePath;
                    Configuration config = ConfigurationManager.OpenMappedExeConfiguration(FileMap, ConfigurationUserLevel.None);
                    // If the key is missing, the indexer returns null, so reading Value throws and
                    // the catch below handles it.
                    string strPagePath = config.AppSettings.Settings["CloudCoordinationModelPagePath"].Value;
                    // An empty value leaves PagePath unchanged.
                    if (!string.IsNullOrEmpty(strPagePath))
                    {
                        this.PagePath = strPagePath;
                    }
                }
                catch (Exception)
                {
                    //Do not pop-up warning.
                }
                // This flag is set even after a failure, so later calls never retry reading the
                // file.
                _bInitialized = true;
            }
        }
    }
}
