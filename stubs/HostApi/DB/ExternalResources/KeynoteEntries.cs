// Stand-in for the CAD host's data-model API: KeynoteEntries, reads a tab-separated keynote file (key, text, parent key).
using System.IO;

namespace Autodesk.Revit.DB
{
    public static class KeynoteEntries
    {
        public static bool LoadKeynoteEntriesFromFile(string filePath, KeyBasedTreeEntriesLoadContent content)
        {
            if (!File.Exists(filePath)) return false;
            foreach (string line in File.ReadAllLines(filePath))
            {
                string[] parts = line.Split('\t');
                if (parts.Length < 2 || line.StartsWith("#")) continue;
                content.AddEntry(parts[0], parts.Length > 2 ? parts[2] : "", parts[1]);
            }

            return true;
        }
    }
}
