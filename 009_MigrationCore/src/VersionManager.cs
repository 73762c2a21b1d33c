using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AdvanceSteel.ASSettings;
using Microsoft.Win32;
using System.Xml;

namespace MigrationCore
{
    /// <summary>
    /// Knows the supported older releases and the current one, and resolves their registry keys,
    /// data folders, support folders and database paths.
    /// </summary>
    public class VersionManager
    {

        List<Versions> allVersion;
        public VersionManager()
        {
            allVersion = new List<Versions>();

            // Releases are listed oldest first; GetAvailableVersions keeps this order.
            allVersion.Add(new Versions
            {
                Name = "Advance Steel 2020",
                ValidationRegistryItem = acadRegPath2020,
                Version = VersionsEnum.AutodeskAdvanceSteel2020,
                PathsRegistryKey = "DataPath",
                PathsRegistryItem = acadRegPath2020
            });
            allVersion.Add(new Versions
            {
                Name = "Advance Steel 2021",
                ValidationRegistryItem = acadRegPath2021,
                Version = VersionsEnum.AutodeskAdvanceSteel2021,
                PathsRegistryKey = "DataPath",
                PathsRegistryItem = acadRegPath2021
            });
            allVersion.Add(new Versions
            {
                Name = "Advance Steel 2022",
                ValidationRegistryItem = acadRegPath2022,
                Version = VersionsEnum.AutodeskAdvanceSteel2022,
                PathsRegistryKey = "DataPath",
                PathsRegistryItem = acadRegPath2022
            });
        }

        private static string UICustomizationFilePath
        {
            get => $"Steel\\Support\\Toolbars";
        }
        /// <summary>
        /// current version is hard code in a method.
        /// this method can be extended if every Advance Steel version has his own migration tool.
        /// </summary>
        public static Versions CurrentVersion
        {
            // Built anew on every read, so callers never share or change one instance.
            get
            {
                return new Versions
                {
                    Name = "Advance Steel 2023",
                    ValidationRegistryItem = acadRegPath2023,
                    Version = VersionsEnum.AutodeskAdvanceSteel2023,
                    PathsRegistryKey = "DataPath",
                    PathsRegistryItem = acadRegPath2023

                };
            }
        }

        /// <summary>
        /// Verify if acad is started.
        /// If acad is started the content should not be get from registry. In this case the content path should be get from current application path.
        /// </summary>
        /// <returns>True/false.</returns>
        public static bool IsACADStarted()
        {
            // Matches any running process named "acad", not only one started with this product.
            var acads = System.Diagnostics.Process.GetProcessesByName("acad");
            return acads.Length != 0;
        }

        public static bool DetectCurrentVersionKeys()
        {
            return DoesKeyExist(CurrentVersion.ValidationRegistryItem);
        }

        public List<Versions> GetAvailableVersions()
        {
            List<Versions> result = new List<Versions>();

            foreach(var item in allVersion)
            {
                // A release counts as installed only when its registry key exists under
                // HKEY_LOCAL_MACHINE.
                if (DoesKeyExist(item.ValidationRegistryItem))
                {
                    result.Add(item);
                }
            }
            return result;
        }

        private static bool DoesKeyExist(string key)
        {
            RegistryKey subKey = Registry.LocalMachine.OpenSubKey(key);
            if (subKey == null)
                return false;
            else
            {
                subKey.Close();
                return true;
            }
        }

        public static string GetMigrationLogPath(bool create = true)
        {
            var versionBasePath = GetBasePath(CurrentVersion);
            var logDir = "Migration Logs";
            var path = Path.Combine(versionBasePath, logDir);
            // Non-short-circuit & is used, but both sides are plain bools, so the result equals
            // &&.
            if (Directory.Exists(path) == false & create == true)
            {
                Directory.CreateDirectory(path);

            }
            return path;
        }

        public static string GetFilePath(SupportFileType type)
        {
            return GetFilePath(CurrentVersion, type);
        }

        public static string GetUICustomizationPath(Versions version)
        {
            var versionBasePath = GetBasePath(version);
            var path = Path.Combine(versionBasePath, UICustomizationFilePath);
            return path;
        }

        /// <summary>
        /// Unknown support types leave the relative part empty, so the base path itself is
        /// returned.
        /// </summary>
        public static string GetFilePath(Versions version, SupportFileType type)
        {
            //ADVANCE STEEL 2021-2022
            //the data is located under "C:\ProgramData\Autodesk\ApplicationPlugins\AdvanceSteel.XXXX{EN-US}"
            //For this reason we need to do extra operations
            var versionBasePath = GetBasePath(version);
            var path = "";
            // Every listed release shares one folder layout; any other version also gets the bare
            // base path.
            switch (version.Version)
            {
                case VersionsEnum.AutodeskAdvanceSteel2023:
                case VersionsEnum.AutodeskAdvanceSteel2022:
                case VersionsEnum.AutodeskAdvanceSteel2021:
                case VersionsEnum.AutodeskAdvanceSteel2020:
                    switch (type)
                    {
                        case SupportFileType.BoM:
                            path = "Shared\\Support\\BOMTemplates";
                            break;
                        case SupportFileType.Prototypes:
                            path = "Shared\\Support\\Prototypes";
                            break;
                        case SupportFileType.Symbols:
                            path = "Shared\\Support\\Symbols";
                            break;
                        case SupportFileType.Template:
                            path = "Shared\\Support\\Templates";
                            break;
                        case SupportFileType.TransformationFiles:
                            path = "Shared\\Support\\Transformations";
                            break;
                        case SupportFileType.ConnectionTemplate:
                            path = "Shared\\ConnectionTemplates";
                            break;
                        case SupportFileType.StandardPart:
                            path = "Shared\\StandardPartTemplate";
                            break;
                    }
                    break;
            }
            return Path.Combine(versionBasePath, path);
        }

        /// <summary>
        /// Older releases read their data folder from the registry and append the current content
        /// folder name; the current release comes from ASSettingsUtils.
        /// </summary>
        public static string GetBasePath(Versions version)
        {
            if (version.Version == VersionsEnum.AutodeskAdvanceSteel2020 || version.Version == VersionsEnum.AutodeskAdvanceSteel2021 ||
                    version.Version == VersionsEnum.AutodeskAdvanceSteel2022 )
            {
                //For 2021 -> 2022 we have this kind of folder C:\ProgramData\Autodesk\ApplicationPlugins\AdvanceSteel.2021{EN-US}
                //Therefore we need to check CountryId on sub there is stored the data path. So we need to update it with CountryID
                //Code is done like {EN-US} version can be {EN-GB}. When we ask for AutoCad instead of Advance Steel the folder is AdvanceSteel.2021
                return Registry.LocalMachine.OpenSubKey(version.PathsRegistryItem).GetValue(version.PathsRegistryKey).ToString() + GetContentFolder();
            }
            else
            {
                return ASSettingsUtils.AdvanceSteelDataPath;
            }
        }

        /// <summary>
        /// Returns the last segment of the current data path, e.g. "...\\AdvanceSteel.2023{EN-US}"
        /// gives "AdvanceSteel.2023{EN-US}".
        /// </summary>
        private static string GetContentFolder()
        {
            string value = ASSettingsUtils.AdvanceSteelDataPath;
            return value.Substring(value.LastIndexOf("\\") + 1);
        }

        /// <summary>
        /// Verify if Migration tool was started from Advance steel (with /as command line).
        /// This is necesary to be able to start from ribbon or from other applications
        /// In this case we need to avoid showing application UI
        /// </summary>
        /// <returns></returns>
        public static bool IsStartedFromAS()
        {
            Boolean result = false;
            string[] args = Environment.GetCommandLineArgs();
            foreach (String item in args)
            {
                // Matching ignores case, so "/AS" also counts.
                if (String.Compare(item, "/as", true)==0)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary> Get the current UI Language from command line  </summary> 
        /// <returns> Language from command line or default language if the language was not found in the command line  </returns>
        public static string GetCurrentUILanguage()
        {
            var defaultLanguage = "en-US";
            string[] args = Environment.GetCommandLineArgs();
            foreach (String item in args)
            {
                // Accepts a language with or without leading slashes, e.g. "/fr-FR" gives "fr-FR";
                // the first matching argument wins.
                var languageIndex = Array.IndexOf(languageArray, item.TrimStart(new[] { '/' }));
                if (languageIndex >= 0)
                {
                    defaultLanguage = languageArray[languageIndex];
                    break;
                }
            }
            return defaultLanguage;
        } 

        public static string GetDBPath(DBEnum dbtype)
        {
            return GetDBPath(dbtype, CurrentVersion);
        }

        /// <summary>
        /// Reads the Value of the DataSource named after dbtype in
        /// Configuration\\DatabaseConfiguration.xml; any failure, missing file included, returns
        /// null.
        /// </summary>
        public static string GetDBPath(DBEnum dbtype, Versions version)
        {
            var path = GetBasePath(version);

            try
            {
                //Get push back data from DatabaseConfiguration.xml
                string dbFilePath = Path.Combine(path, @"Configuration\DatabaseConfiguration.xml");

                string targetNodeValue = "";

                XmlDocument doc = new XmlDocument();
                // With no resolver set, external entities and DTDs in the file are not fetched.
                doc.XmlResolver = null;
                doc.Load(dbFilePath);
                foreach (XmlNode node in doc.GetElementsByTagName("DataSource"))
                {
                    bool found = false;
                    foreach (XmlAttribute nodeAttrib in node.Attributes)
                    {
                        if (nodeAttrib.Name == "Name")
                        {
                            if (nodeAttrib.Value == dbtype.ToString())
                            {
                                found = true;
                                break;
                            }
                        }
                    }

                    if (found)
                    {
                        foreach (XmlAttribute nodeAttrib in node.Attributes)
                        {
                            if (nodeAttrib.Name == "Value")
                            {
                                targetNodeValue = nodeAttrib.Value;
                                break;
                            }
                        }
                        break;
                    }
                }

                // If no DataSource matched, the empty value passes through and the result is the
                // base path itself.
                targetNodeValue = ExtractPath(path, targetNodeValue, version.Version);

                return targetNodeValue;
            }
            catch (System.Exception exc)
            {
                return null;
            }
        }

        /// <summary>
        /// Extrct DB path from configuration file.
        /// If the path is not rooted we will relate this with Ase.path and return the rooted patch
        /// </summary>
        /// <param name="basePath">Ase.path from config file</param>
        /// <param name="rawData">the DB value from configuration file</param>
        /// <param name="version">the version.(Advance Steel 2021 or Advance Steel 2022)</param>
        /// <returns>The final DB path</returns>
        private static string ExtractPath(string basePath, string rawData, VersionsEnum version)
        {

            string DBEXT = "";
            string result = "";
            switch (version)
            {
                case VersionsEnum.AutodeskAdvanceSteel2021:
                case VersionsEnum.AutodeskAdvanceSteel2022:
                case VersionsEnum.AutodeskAdvanceSteel2023:
                case VersionsEnum.AutodeskAdvanceSteel2020:
                    DBEXT = DatabaseHandler.GetDBExtension();
                    break;
            }

            // The value is read as ';'-separated pairs; the first one ending in the database
            // extension gives the part after its last '=', e.g. "Data Source=Db\\A.mdf" gives
            // "Db\\A.mdf".
            foreach (string item in rawData.Split(new[] { ';' }))
            {
                if (item.EndsWith(DBEXT))
                {
                    result = item.Split(new[] { '=' }).Last();
                    break;
                }
            }

            // Relative database paths are taken relative to the version's base path.
            if (!Path.IsPathRooted(result))
            {
                result = Path.Combine(basePath, result);
            }

            return result;
        }

        /// <summary>
        /// Any exception from the registry check is swallowed and reported as false.
        /// </summary>
        public static bool IsSameLanguage(Versions version)
        {
            var result = false;

            try
            {
                var doc = new XmlDocument();
                return GetVersionLanguage(version);
            }
            catch (System.Exception exc)
            {

            }

            return result;
        }

        public static bool GetVersionLanguage(Versions version)
        {
            // The language-specific key is the validation key with ":" and the last product
            // language ID appended.
            string registrkey = version.ValidationRegistryItem + ":" + ASSettingsUtils.GetLastProductLanguageId();
            if (Registry.LocalMachine.OpenSubKey(registrkey) == null)
            {
                return false;
            }

            return true;
        }

        private static readonly string acadRegPath2020 = "Software\\Autodesk\\AutoCAD\\R23.1\\ACAD-3026";
        private static readonly string acadRegPath2021 = "Software\\Autodesk\\AutoCAD\\R24.0\\ACAD-4126";
        private static readonly string acadRegPath2022 = "Software\\Autodesk\\AutoCAD\\R24.1\\ACAD-5126";
        private static readonly string acadRegPath2023 = "Software\\Autodesk\\AutoCAD\\R24.2\\ACAD-6126";
        /// <summary>
        /// Only these language tags are recognized by GetCurrentUILanguage; anything else falls
        /// back to en-US.
        /// </summary>
        private readonly static string[] languageArray = new string[] { "en-US", "fr-FR", "de-DE", "cs-CZ", "en-GB", "es-ES", "ru-RU", "pt-BR", "ro-RO", "pl-PL", "it-IT" };

    }
}
