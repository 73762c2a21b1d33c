using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.WebUI;

namespace Autodesk.LightboxUI.WebUI
{

	/// <summary>
	/// Online, the page comes from the base URI, or from a configured override; offline, or with
	/// the feature flag off, the local alert page is used.
	/// </summary>
	class CMChangesConfigurationProvider : RevitWebUIConfigurationProvider
	{
		// Get the URL for the given component (webpage) based on the availability
		// of the network connection.
		//
		public override string GetBaseUri()
		{
			// When the network is not available, the local html is accessed.
			string resourceFilePath = string.Empty;

			// The local html is used as the startup page, which is useful when the network is unavailable.
			// The content in the html can be changed in response to various events.
			bool bInternetAvailable = NetworkInterface.GetIsNetworkAvailable() &&
				DarkSiteSettings.GetInstance().IsFeatureEnabled("CloudCoordinationModel");
			// The network check only says an interface is up; it does not prove internet
			// reachability.
			if (bInternetAvailable)
			{
				resourceFilePath = base.GetBaseUri();

				// Development mode override.
				if (ConfigurationHelper.TryGetUrlOrFullPath("ChangesReviewPagePath", out var configPath))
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

				// The path is relative to the assembly folder and is not checked for existence.
				resourceFilePath = Path.Combine(directoryPath, @"..\ModelBrowser\resource\localalert.html");
			}

			return resourceFilePath;
		}

	}
}
