using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using Autodesk.Revit.ApplicationServices;

namespace ModelBrowser
{
    /// <summary>
    /// The session's recent files (its "Recent File List" settings File1, File2, ...) with the
    /// files the user pinned first.
    /// </summary>
    public static class RecentFilesUtil
    {
        private const int MaxRecentFiles = 20;
        private static readonly HashSet<string> s_pinned = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);

        /// <summary>Grouped, a map from "Cloud"/"Local" to its files; otherwise one list.</summary>
        public static object GetAllRecentFiles(Dispatcher dispatcher, bool byGroup)
        {
            var files = new List<RevitFileInfo>();
            for (int i = 1; i <= MaxRecentFiles; i++)
            {
                string path = Application.ReadRevitIniString("Recent File List", "File" + i);
                if (string.IsNullOrEmpty(path))
                    break;
                files.Add(new RevitFileInfo { Name = Path.GetFileName(path), Path = path, IsPinned = s_pinned.Contains(path) });
            }
            // Pinned files come first; otherwise the list keeps its order, most recent first.
            files = files.OrderByDescending(f => f.IsPinned).ToList();
            if (!byGroup)
                return files;
            return files.GroupBy(f => f.Group).ToDictionary(g => g.Key, g => g.ToList());
        }

        public static void TogglePin(string name)
        {
            if (string.IsNullOrEmpty(name))
                return;
            if (!s_pinned.Remove(name))
                s_pinned.Add(name);
        }
    }
}
