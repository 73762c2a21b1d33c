// Stand-in for the steel host's utilities: drawing defaults set by name (an in-memory store).
using System.Collections.Generic;

namespace Autodesk.AdvanceSteel.Utils
{
    public static class DatabaseUtils
    {
        private static readonly Dictionary<string, object> s_defaults = new Dictionary<string, object>();

        public static void setDwgDataDefault(string name, int value) => s_defaults[name] = value;

        /// <summary>Reads a default into the value; the value stays as given when the default was never set.</summary>
        public static void getDwgDataDefault(string name, ref int value)
        {
            if (s_defaults.TryGetValue(name, out object v)) value = (int)v;
        }
    }
}
