// Stand-in for the steel host's translations library: prompt tables read from XML files, looked up by table and key.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Advance.AdvTranslations
{
    public static class Translations
    {
        static readonly Dictionary<string, Dictionary<string, string>> tables = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Loads a prompts file as the table named after the file (without extension): every element with an Id or Name attribute gives key → text. A missing or bad file adds nothing and returns false.</summary>
        public static bool AddResource(string path)
        {
            try
            {
                var table = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (XElement e in XDocument.Load(path).Descendants())
                {
                    string key = (string)e.Attribute("Id") ?? (string)e.Attribute("Name");
                    if (key != null) table[key] = (string)e.Attribute("Value") ?? e.Value;
                }
                lock (tables) tables[Path.GetFileNameWithoutExtension(path)] = table;
                return true;
            }
            catch (Exception) { return false; }
        }

        /// <summary>Gives the prompt of key in table; false (phrase untouched) when either is unknown.</summary>
        public static bool ReadPrompt(string table, string key, ref string phrase)
        {
            lock (tables)
            {
                if (table != null && key != null && tables.TryGetValue(table, out var t) && t.TryGetValue(key, out var text)) { phrase = text; return true; }
            }
            return false;
        }

        /// <summary>As ReadPrompt, with phrase set to defaultPhrase when the prompt is unknown.</summary>
        public static bool ReadPrompt(string table, string key, string defaultPhrase, ref string phrase)
        {
            if (ReadPrompt(table, key, ref phrase)) return true;
            phrase = defaultPhrase;
            return false;
        }
    }
}
