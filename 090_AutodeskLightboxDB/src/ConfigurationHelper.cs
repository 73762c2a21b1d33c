using System;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

namespace Autodesk.LightboxDB
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// Helper class that reads Revit settings from Revit.ini file
    /// </summary>
    public class ConfigurationHelper
    {
		/// <summary>
		/// Looked up only next to revit.exe (see Initialize).
		/// </summary>
		private const string _revitIni = "Revit.ini";

		private string _rulesXMLFileName = ""; // used when rules data file is not to be found on the same workspace with addin dlls
        private string _rulesXMLFilePath = "";

        /// <summary>
        ///      Gets the rules data file name (when not found on the workspace with the addin dlls (acaddin/rxaddin))
        /// </summary>
        public string RuleXmlFileName
        {
            get { return _rulesXMLFileName; }
        }

		/// <summary>
		///      Gets the rules data file path (when not found on the workspace with the addin dlls (acaddin/rxaddin))
		/// </summary>
		public string RuleXmlFilePath
		{
			get { return _rulesXMLFilePath; }
		}

        /// <summary>
        ///     Member data.
        /// </summary>
        private static ConfigurationHelper _Instance = null;

        /// <summary>
        ///     Gets the singleton instance.
        /// </summary>
        public static ConfigurationHelper Instance
        {
            get
            {
                // Created lazily without locking.
                if (_Instance == null)
                {
                    _Instance = new ConfigurationHelper();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Maps Revit UI languages to culture codes. A language not listed has no entry, so lookups
        /// must handle a missing key.
        /// </summary>
        public static Dictionary<LanguageType, string> SupportedLanguages = new Dictionary<LanguageType, string>()
        {
        { LanguageType.English_USA, "en" },
        { LanguageType.English_GB, "en-gb" },
        { LanguageType.German, "de" },
        { LanguageType.French, "fr"},
        { LanguageType.Polish, "pl"},
        { LanguageType.Italian, "it"},
        { LanguageType.Spanish, "es"},
        { LanguageType.Brazilian_Portuguese, "pt-br"},
        { LanguageType.Russian, "ru"},
        { LanguageType.Czech, "cs"},
        { LanguageType.Japanese, "ja"},
        { LanguageType.Chinese_Simplified, "zh-hans"},
        { LanguageType.Chinese_Traditional, "zh-hant"},
        { LanguageType.Korean, "ko"},
        { LanguageType.Dutch, "nl"},
        { LanguageType.Hungarian, "hu"}
        };

        /// <summary>
        /// Gets directory path by analizing current assembly's location.
        /// </summary>
        public string AppPath { get; set; }

        /// <summary>
        /// Gets or sets the reference to Revit application.
        /// </summary>
        /// <value>
        /// The reference to Revit application.
        /// </value>
        public ControlledApplication RvtApp { get; set; }

		#region Win32 API


		[DllImport("kernel32", CharSet = CharSet.Auto)]
		private static extern int GetPrivateProfileString(string section,
															string key, string defaultValue,
															StringBuilder result, int size,
															string fileName);

		/// <summary>
		/// GetPrivateProfileString truncates values to fit the buffer, including its terminating
		/// null, so at most 255 characters are read.
		/// </summary>
		private int stringBufferCapacity = 256;

		#endregion

		/// <summary>
		///     This is a singleton object so we protect the constructor.
		/// </summary>
		private ConfigurationHelper()
        {
        }

        /// <summary>
        /// Initializes the configuration helper by reading the Revit configuration file.
        /// </summary>
        public void Initialize()
        {
            // Runs only once. The flag is set even when reading failed, so a later call does not
            // retry.
            if (!_bInitialized)
            {
                try
                {
                    string revitPath = Process.GetCurrentProcess().MainModule.FileName;
                    string name = System.IO.Path.GetFileName(revitPath);
                    // Ini settings are read only when the host process is revit.exe (compared
                    // case-insensitively). Otherwise the rule file path and name stay empty.
                    if (name.ToLower() == "revit.exe")
                    {
                        AppPath = System.IO.Path.GetDirectoryName(revitPath);
                        if (!string.IsNullOrEmpty(AppPath))
                        {
							try
							{

								_revitIniFilePath = Path.Combine(AppPath, _revitIni);

								string strPath = null;
								// An ini value replaces the empty default only when it is
								// non-empty.
								if (GetString("Lightbox", "RulesFilePath", out strPath))
                                {
									if (!string.IsNullOrEmpty(strPath))
										_rulesXMLFilePath = strPath;
								}

								string strFile = null;
								if (GetString("Lightbox", "RulesFileName", out strFile))
								{
									if (!string.IsNullOrEmpty(strFile))
										_rulesXMLFileName = strFile;
								}


								// Example: path "C:\Rules" and name "R.xml" give "C:\Rules\R.xml".
								// With both empty, the combined path is empty, File.Exists is
								// false, and the fallbacks below apply.
								string xmlFilePath = Path.Combine(_rulesXMLFilePath, _rulesXMLFileName);
								if (!File.Exists(xmlFilePath))
								{
									// Second try (current working directory)
									_rulesXMLFilePath = Directory.GetCurrentDirectory();
									_rulesXMLFileName = "LightBoxRulesData.xml";

									xmlFilePath = Path.Combine(_rulesXMLFilePath, _rulesXMLFileName);
									// The assembly folder is used without checking that the file
									// exists there.
									if (!File.Exists(xmlFilePath))
									{
										// Third try // Search for it in assembly directory!
                                        // Note : Assumes LightboxRuleGen.dll is with LightboxDB.dll dll             
										_rulesXMLFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
										_rulesXMLFileName = "LightBoxRulesData.xml";
									}
								}

							}
							catch (Exception ex)
							{
								Application.PostInHouseDbgWarn(ex.Message, "Dana Whitfield", "2021/07/26", 103);
							}
						}
						else
						{
							Application.PostInHouseDbgWarn("Invalid path for configuration file!", "Dana Whitfield", "2021/07/26", 108);
						}
                    }
                }
                catch (Exception)
                {
				    Application.PostInHouseDbgWarn("Error while trying to read Lightbox settings from Revit.exe.config !", "Dana Whitfield", "May 2022", 114);
                }
                _bInitialized = true;
            }
        }

        #region IniFile
		private string _revitIniFilePath;

		/// <summary>
		/// Reads a string value from the Revit.ini file.
		/// </summary>
		/// <param name="section">The ini section.</param>
		/// <param name="key">The key within the section.</param>
		/// <param name="ret">The value read.</param>
		/// <returns>true if the ini file exists and the value was read.</returns>
		private bool GetString(string section, string key, out string ret)
		{
			// Returns false only when the ini file is missing. A missing key returns true with an
			// empty string, which is why callers test for empty.
			if(!File.Exists(_revitIniFilePath))
			{ 
				ret = "";
				return false;
			}

			StringBuilder sb = new StringBuilder(stringBufferCapacity);
			GetPrivateProfileString(section, key, null, sb, sb.Capacity, _revitIniFilePath);
			try
			{
				ret = sb.ToString();
			}
			catch (Exception)
			{
				ret = "";
				return false;
			}

			return true;
		}


		#endregion
	
		bool _bInitialized = false;
    }
}
