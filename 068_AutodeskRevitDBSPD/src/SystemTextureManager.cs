using System;
using System.Collections.Generic;
using System.IO;

namespace Autodesk.Revit.DB.SPD
{
    /// <summary>
    /// Finds texture files: in the system texture library (a "Textures" folder beside the exporter)
    /// and in the additional render appearance folders.
    /// </summary>
    internal static class SystemTextureManager
    {
        private static string s_systemTexturePath;

        /// <summary>The folders searched for a texture given by file name only.</summary>
        public static List<string> AdditionalPaths { get; } = new List<string>();

        public static string getSystemTexturePath()
        {
            if (s_systemTexturePath == null)
                s_systemTexturePath = Path.Combine(ExporterUtility.GetCurrentAssemblyDirectory(), "Textures");
            return s_systemTexturePath;
        }

        /// <summary>True when the file (the first of a '|' list) is in the library; internalPath is its path in it.</summary>
        public static bool isSystemTextureFile(string filePath, ref string internalPath)
        {
            string first = filePath.Split('|')[0];
            if (first.Length == 0 || Path.IsPathRooted(first))
                return false;
            if (!File.Exists(Path.Combine(getSystemTexturePath(), first)))
                return false;
            internalPath = first;
            return true;
        }

        /// <summary>True when a file of that name is in an additional folder; realPath is its "file://" path.</summary>
        public static bool fileExistsAtAddtionalPath(string filePath, ref string realPath)
        {
            string name = Path.GetFileName(filePath ?? string.Empty);
            if (name.Length == 0)
                return false;
            foreach (string folder in AdditionalPaths)
            {
                string candidate = Path.Combine(folder, name);
                if (File.Exists(candidate))
                {
                    realPath = "file://" + candidate;
                    return true;
                }
            }
            return false;
        }
    }
}
