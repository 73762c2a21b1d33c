/*
 * Holds the highlight colors and transparencies for unchanged, added, modified and deleted
 * objects, starting from built-in defaults that a Settings.ini file can partly override.
 * Initialize looks for the ini file, first in the current working directory and then in the
 * executing assembly's folder, and then calls ConfigureColoringData, which reads the Lightbox
 * section through the Win32 GetPrivateProfileString call. The getters build Revit Color values
 * from the stored byte lists, so they reflect ini overrides only after Initialize has run. Only
 * the unchanged color and the two transparencies are read from the file; the added, modified and
 * deleted colors keep their defaults.
 */
namespace Autodesk.LightboxDB
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using Autodesk.Revit.DB;

    /// <summary>
    /// Helper class that reads Revit settings from  Settings.ini file
    /// </summary>
    public class DBConfigurationHelper
    {
        /// <summary>
        /// Created on the first read of Instance; the private constructor keeps callers from making
        /// other instances.
        /// </summary>
        private static DBConfigurationHelper _Instance;
        public static DBConfigurationHelper Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new DBConfigurationHelper();
                }
                return _Instance;
            }
        }

        public string AppPath { get; set; }
        /// <summary>
        /// Only a file name; Initialize combines it with a folder, and _iniFilePath stays null
        /// until then.
        /// </summary>
        private string _iniFile { get; set; } = "Settings.ini"; //default name
        private string _iniFilePath { get; set; }
        /// <summary>
        /// Each color list holds red, green and blue bytes in that order; a getter uses a list only
        /// when it has exactly three entries.
        /// </summary>
        private List<byte> _unchangedObjectsColorRGB = new List<byte>() { 192, 192, 192 };
        /// <summary>
        /// Stored as a fraction from 0.0 to 1.0, while the ini file gives a percentage, so an ini
        /// value of 70 becomes 0.7.
        /// </summary>
        private double _unchangedObjectsTransparency = 0.7;
        private double _changedObjectsTransparency = 0.01;
        private List<byte> _addedObjectsColorRGB = new List<byte>() { 150, 179, 69 };
        private List<byte> _modifiedObjectsColorRGB = new List<byte>() { 226, 161, 28 };
        private List<byte> _deletedObjectsColorRGB = new List<byte>() { 202, 72, 61 };

        #region Win32 API
        [DllImport("kernel32", CharSet = CharSet.Auto)]
        private static extern int GetPrivateProfileString(string section,
                                                            string key, string defaultValue,
                                                            StringBuilder result, int size,
                                                            string fileName);

        /// <summary>
        /// Buffer size in characters passed to GetPrivateProfileString; a longer ini value comes
        /// back cut to fit.
        /// </summary>
        private int stringBufferCapacity = 256;

        #endregion

        private DBConfigurationHelper()
        {
        }

        public Autodesk.Revit.DB.Color GetUnchangedObjectsColorRGB()
        {
            // Default gray, returned when the list does not hold exactly three bytes.
            Autodesk.Revit.DB.Color color = new Autodesk.Revit.DB.Color(192, 192, 192);
            if (_unchangedObjectsColorRGB.Count == 3)
            {
                byte red = _unchangedObjectsColorRGB[0];
                byte green = _unchangedObjectsColorRGB[1];
                byte blue = _unchangedObjectsColorRGB[2];
                color = new Autodesk.Revit.DB.Color(red, green, blue);
            }
            return color;
        }

        public double GetUnchangedObjectsTransparency()
        {
            return _unchangedObjectsTransparency;
        }

        public double GetChangedObjectsTransparency()
        {
            return _changedObjectsTransparency;
        }

        public Autodesk.Revit.DB.Color GetAddedObjectsColorRGB()
        {
            Autodesk.Revit.DB.Color color = new Autodesk.Revit.DB.Color(192, 192, 192);
            if (_addedObjectsColorRGB.Count == 3)
            {
                byte red = _addedObjectsColorRGB[0];
                byte green = _addedObjectsColorRGB[1];
                byte blue = _addedObjectsColorRGB[2];
                color = new Autodesk.Revit.DB.Color(red, green, blue);
            }
            return color;
        }

        public Autodesk.Revit.DB.Color GetModifiedObjectsColorRGB()
        {
            Autodesk.Revit.DB.Color color = new Autodesk.Revit.DB.Color(192, 192, 192);
            if (_addedObjectsColorRGB.Count == 3)
            {
                byte red = _modifiedObjectsColorRGB[0];
                byte green = _modifiedObjectsColorRGB[1];
                byte blue = _modifiedObjectsColorRGB[2];
                color = new Autodesk.Revit.DB.Color(red, green, blue);
            }
            return color;
        }

        public Autodesk.Revit.DB.Color GetDeletedObjectsColorRGB()
        {
            Autodesk.Revit.DB.Color color = new Autodesk.Revit.DB.Color(192, 192, 192);
            if (_addedObjectsColorRGB.Count == 3)
            {
                byte red = _deletedObjectsColorRGB[0];
                byte green = _deletedObjectsColorRGB[1];
                byte blue = _deletedObjectsColorRGB[2];
                color = new Autodesk.Revit.DB.Color(red, green, blue);
            }
            return color;
        }

        /// <summary>
        /// Initializes the configuration helper by parsing the INI file.
        /// </summary>
        public void Initialize()
        {
            try
            {
                // On the first call _iniFilePath is null and File.Exists returns false for null,
                // so the search begins in the current working directory; on later calls a path
                // that still exists is reused.
                if (!File.Exists(_iniFilePath))
                {
                    //Second try (current working directory)
                    string currFolderPath = Directory.GetCurrentDirectory();
                    _iniFilePath = Path.Combine(currFolderPath, _iniFile);
                }

                // Falls back to the folder of this assembly; the path is kept even when no file
                // exists there, and ConfigureColoringData then returns without changing anything.
                if (!File.Exists(_iniFilePath))
                {
                    //Third try Search for it in assembly directory!
                    string folderPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    _iniFilePath = Path.Combine(folderPath, _iniFile);
                }


                // Any exception during the search or the read is swallowed, so every value stays
                // at its default or its last loaded setting.
                ConfigureColoringData();
            }
            catch (Exception)
            {
            }
        }

        public void ConfigureColoringData()
        {
            // Without the file, all colors and transparencies keep their current values.
            if (!File.Exists(_iniFilePath))
            {
                return;
            }

            // Channels start at the default gray, so a missing or empty key keeps 192 for that
            // channel while the others can still change; setting only red to 255 gives 255, 192,
            // 192.
            byte red = 192; byte green = 192; byte blue = 192; bool validData = true;
            string strValue;
            if (GetString(_iniFilePath, "Lightbox", "UnchangedObjectsColorRGB_red", out strValue))
            {
                if (!string.IsNullOrEmpty(strValue))
                {
                    // Because && stops at the first false, a channel that fails to parse, such as
                    // "300" or "abc", skips parsing of the later channels and the whole color
                    // keeps its previous value.
                    validData = validData && byte.TryParse(strValue, out red);
                }
            }
            if (GetString(_iniFilePath, "Lightbox", "UnchangedObjectsColorRGB_green", out strValue))
            {
                if (!string.IsNullOrEmpty(strValue))
                {
                    validData = validData && byte.TryParse(strValue, out green);
                }
            }
            if (GetString(_iniFilePath, "Lightbox", "UnchangedObjectsColorRGB_blue", out strValue))
            {
                if (!string.IsNullOrEmpty(strValue))
                {
                    validData = validData && byte.TryParse(strValue, out blue);
                }
            }
            if (validData)
            {
                _unchangedObjectsColorRGB = new List<byte>() { red, green, blue };
            }

            string strTransparency;
            byte transparency;
            if (GetString(_iniFilePath, "Lightbox", "UnchangedObjectsTransparency", out strTransparency))
            {
                if (!string.IsNullOrEmpty(strTransparency))
                {
                    // Parsing as a byte accepts only 0 to 255: 0 to 100 becomes a fraction, so 35
                    // gives 0.35, 101 to 255 is clamped to 1.0, and negative or non-numeric text
                    // leaves the current value unchanged.
                    bool bParsingSuccess = byte.TryParse(strTransparency, out transparency);
                    if (bParsingSuccess)
                    {
                        if (transparency >= 0 && transparency <= 100)
                        {
                            _unchangedObjectsTransparency = transparency / 100.0;
                        }
                        else if (transparency > 100)
                        {
                            _unchangedObjectsTransparency = 1.0;
                        }
                        else //transparency < 0 -> this should not happen
                        {
                            _unchangedObjectsTransparency = 0.0;
                        }
                    }
                }
            }

            string strChangedObjectsTransparency;
            byte transparencyModified;
            if (GetString(_iniFilePath, "Lightbox", "ChangedObjectsTransparency", out strChangedObjectsTransparency))
            {
                if (!string.IsNullOrEmpty(strChangedObjectsTransparency))
                {
                    bool bParsingSuccess = byte.TryParse(strChangedObjectsTransparency, out transparencyModified);
                    if (bParsingSuccess)
                    {
                        if (transparencyModified >= 0 && transparencyModified <= 100)
                        {
                            // Same percentage rule as the unchanged transparency, here overriding
                            // the default of 0.01 for changed objects.
                            _changedObjectsTransparency = transparencyModified / 100.0;
                        }
                        else if (transparencyModified > 100)
                        {
                            _changedObjectsTransparency = 1.0;
                        }
                        else //transparencyModified < 0 -> this should not happen
                        {
                            _changedObjectsTransparency = 0.0;
                        }
                    }
                }
            }
        }

        #region IniFile


        private bool GetString(string filePath, string section, string key, out string ret)
        {
            if (!File.Exists(filePath))
            {
                ret = "";
                return false;
            }

            StringBuilder sb = new StringBuilder(stringBufferCapacity);
            // With a null default, a missing key yields an empty string and this method still
            // returns true, so callers test for empty text before parsing; the count of characters
            // returned by the Win32 call is not used.
            GetPrivateProfileString(section, key, null, sb, sb.Capacity, filePath);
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
    }

}
