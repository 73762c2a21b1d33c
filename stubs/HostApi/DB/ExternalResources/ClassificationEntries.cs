// Stand-in for the CAD host's data-model API: ClassificationEntries, reads a tab-separated assembly-code file (key, text, level, category).
namespace Autodesk.Revit.DB
{
    public static class ClassificationEntries
    {
        /// <summary>Same layout as a keynote file for the key and text; the parent is implied by the key's dotted prefix.</summary>
        public static bool LoadClassificationEntriesFromFile(string filePath, KeyBasedTreeEntriesLoadContent content)
        {
            if (!System.IO.File.Exists(filePath)) return false;
            foreach (string line in System.IO.File.ReadAllLines(filePath))
            {
                string[] parts = line.Split('\t');
                if (parts.Length < 2) continue;
                int dot = parts[0].LastIndexOf('.');
                content.AddEntry(parts[0], dot > 0 ? parts[0].Substring(0, dot) : "", parts[1]);
            }

            return true;
        }
    }
}
