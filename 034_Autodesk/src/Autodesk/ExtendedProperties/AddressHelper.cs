using System;
using System.IO;
using System.Reflection;

namespace Autodesk.ExtendedProperties
{
    /// <summary>
    /// Builds the address the embedded browser loads; the dialog also uses it as an allowed
    /// navigation prefix.
    /// </summary>
    internal static class AddressHelper
    {
        /// <summary>
        /// Return the folder where this plugin assembly lives.
        /// </summary>
        /// <returns></returns>
        public static string GetAssemblyFolder()
        {
            // Handle using the Windows global resource folder rather than from the add-in folder.
            string filePath = Uri.UnescapeDataString(new UriBuilder(Assembly.GetExecutingAssembly().Location).Path);
            return Path.GetDirectoryName(filePath);
        }

        /// <summary>
        /// Get the base URL.
        /// This will be a local server URL when the local server flag is enabled.
        /// Otherwise, it will be a local path of the form: [PluginFolder]\resource\
        /// </summary>
        /// <returns>A URL pointing to the root folder of the client.</returns>
        public static string GetBaseUrl()
        {
            // return resource folder directly when not  enabling the local testing server  
            if (!IsLocalServerEnabled())
            {
                // The trailing separator matters because GetHomePageUrl appends "index.html"
                // directly; without it the file name would merge into the folder name.
                return Path.Combine(GetAssemblyFolder() ?? "", "resource\\");
            }
            return "http://localhost:3000/";
        }

        /// <summary>
        /// Construct the server destination URL.
        /// </summary>
        /// <returns>A URL pointing to the server webpage.</returns>
        public static string GetHomePageUrl()
        {
            // The local server serves its own root page, so no file name is appended there.
            if (IsLocalServerEnabled())
            {
                return GetBaseUrl();
            }

            return GetBaseUrl() + "index.html";
        }

        /// <summary>
        /// Whether the local testing server is used.
        /// </summary>
        /// <returns>A boolean to identify whether the url is from the local testing server or the resource folder.</returns>
        private static bool IsLocalServerEnabled()
        {
            // Fixed to false, so GetBaseUrl always returns the add-in's resource folder and the
            // localhost branch is never taken.
            return false;
        }
    }
}
