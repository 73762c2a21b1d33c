using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.WebUI;

namespace Autodesk.LightboxUI.WebUI
{
    /// <summary>
    /// Same logic as the changes provider, except that there is no feature flag, so the online page
    /// is used whenever the network is up. It falls back to the same shared local alert page.
    /// </summary>
    class CMDetailsConfigurationProvider : RevitWebUIConfigurationProvider
    {
        // Get the URL for the given component (webpage) based on the availability
        // of the network connection.
        //
        public override string GetBaseUri()
        {
            string resourceFilePath = string.Empty;
            // The local html is used as the startup page, which is useful when the network is unavailable.
            // The content in the html can be changed in response to various events.
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                resourceFilePath = base.GetBaseUri();

                // Development mode override.
                if (ConfigurationHelper.TryGetUrlOrFullPath("ChangesDetailsPagePath", out var configPath))
                {
                    resourceFilePath = configPath;
                }
            }
            else
            {
                // Get the path of the executing assembly
                string assemblyPath = new UriBuilder(Assembly.GetExecutingAssembly().Location).Path;

                // Decode to handle URL-encoded characters, like %20
                assemblyPath = Uri.UnescapeDataString(assemblyPath);

                // Get the directory path of the executing assembly
                var directoryPath = Path.GetDirectoryName(assemblyPath);

                resourceFilePath = Path.Combine(directoryPath, @"..\ModelBrowser\resource\localalert.html");
            }

            return resourceFilePath;

        }

    }
}
