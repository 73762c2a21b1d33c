// Stand-in for the CAD platform's runtime API: the loader of the platform's native modules.
using System;
using System.Collections.Generic;
using System.IO;

namespace Autodesk.AutoCAD.Runtime.SystemObjects
{
    public static class DynamicLinker
    {
        private static readonly HashSet<string> s_loaded = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The language id of the product's installed language: English (United States) here.</summary>
        public static int ProductLcid => 1033;

        public static bool IsModuleLoaded(string moduleName)
        {
            return s_loaded.Contains(Path.GetFileName(moduleName));
        }

        /// <summary>Loads a module found beside the program or at the given path; a module that is not there fails.</summary>
        public static bool LoadModule(string fileName, bool printIt, bool asCmd)
        {
            string path = Path.IsPathRooted(fileName) ? fileName : Path.Combine(AppContext.BaseDirectory, fileName);
            if (!File.Exists(path)) throw new FileNotFoundException("Module not found: " + fileName, fileName);
            s_loaded.Add(Path.GetFileName(fileName));
            return true;
        }
    }
}
