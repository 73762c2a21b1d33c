// Stand-in for the steel host's settings handler (its registry-backed settings store): values under key paths, kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.AdvanceSteel.ASSettings
{
    public class ASSettingsHandler
    {
        public static ASSettingsHandler Instance { get; } = new ASSettingsHandler();

        // key path (no trailing separator, case-insensitive) → value name → value
        readonly Dictionary<string, Dictionary<string, object>> keys = new Dictionary<string, Dictionary<string, object>>(StringComparer.OrdinalIgnoreCase);

        static string Key(string path) => (path ?? "").TrimEnd('\\');

        /// <summary>The value stored under path and name, or null.</summary>
        public object GetValue(string path, string name)
        {
            lock (keys)
                return keys.TryGetValue(Key(path), out var values) && values.TryGetValue(name ?? "", out var v) ? v : null;
        }

        public object GetValue(string path, string name, object defaultValue) => GetValue(path, name) ?? defaultValue;

        /// <summary>Stores the value, creating the key and its parents.</summary>
        public void SetValue(string path, string name, object value)
        {
            lock (keys)
            {
                string key = Key(path);
                for (string k = key; k.Length > 0; k = k.Contains('\\') ? k.Substring(0, k.LastIndexOf('\\')) : "")
                    if (!keys.ContainsKey(k)) keys[k] = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                keys[key][name ?? ""] = value;
            }
        }

        /// <summary>The names of the direct sub-keys of path (empty when there are none).</summary>
        public List<string> GetAllChildKeyNames(string path)
        {
            string prefix = Key(path) + "\\";
            lock (keys)
                return keys.Keys.Where(k => k.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && k.IndexOf('\\', prefix.Length) < 0)
                                .Select(k => k.Substring(prefix.Length)).ToList();
        }
    }
}
