// Stand-in for the CAD host's data-model API: FormaConnectedClientOptions, the connected client's options in the host's config file (here the session's ini settings, section "FormaConnectedClient").
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.DB
{
    public static class FormaConnectedClientOptions
    {
        private const string Section = "FormaConnectedClient";

        /// <summary>Whether the option is on ("1" or "true").</summary>
        public static bool IsOptionSet(string option)
        {
            string value = Application.ReadRevitIniString(Section, option);
            return value == "1" || (bool.TryParse(value, out bool set) && set);
        }

        public static void SetRevitConfigFileValue(string option, bool value) => Application.IniSettings[(Section, option)] = value ? "1" : "0";
    }
}
