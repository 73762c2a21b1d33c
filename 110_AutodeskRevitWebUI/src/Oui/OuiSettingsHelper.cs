/*
 * Reads string values from named configuration sections under "ouiSettings/", falling back to the
 * caller's default, and parses a section's HostEnv value into an OuiHostEnv.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;

namespace Autodesk.Revit.WebUI.Oui
{
   public static class OuiSettingsHelper
   {
      public static string GetOuiSetting(string sectionName, string key, string defaultValue)
      {
         if (ConfigurationManager.GetSection("ouiSettings/" + sectionName) is NameValueCollection section)
         {
            return section[key] ?? defaultValue;
         }
         return defaultValue;
      }

      public static OuiHostEnv? GetHostEnv(string settingsName)
      {
         if (!string.IsNullOrEmpty(settingsName))
         {
            string env = GetOuiSetting(settingsName, "HostEnv", string.Empty);
            // Parsing ignores case, and an empty or unrecognized value makes the method return
            // null instead of throwing.
            if (System.Enum.TryParse(env, true, out OuiHostEnv result))
            {
               return result;
            }
         }

         return null;
      }
   }
}
