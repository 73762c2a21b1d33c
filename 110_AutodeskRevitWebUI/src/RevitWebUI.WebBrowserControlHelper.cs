using System;
using System.IO;
using System.Net.Http;
using Autodesk.UI.Windows.WebOnDesktop.Controls;

namespace Autodesk.Revit.WebUI
{
   /// <summary>
   /// RevitWebUIWebBrowserControlHelper is used by add-ins or third-party applications when
   /// embedding the LMV in a standalone WebBrowserControl (outside of the HomeView).
   /// </summary>
   public class RevitWebUIWebBrowserControlHelper
   {
      /// <summary>
      /// Virtual host name mapped onto the local web-resources folder, so cached files load over
      /// https.
      /// </summary>
      public const string virtualHost = "https://webui.revit";
      public const string serviceWorkerScriptName = "ServiceWorker.js";

      public static bool ServiceIsAlive(string address)
      {
         bool isAlive = false;
         try
         {
            using (HttpClient client = new HttpClient())
            {
               // Blocks on the request with .Result; any failure, including a network error,
               // counts as not alive.
               var getstatuscode = client.GetAsync(address);
               HttpResponseMessage response = getstatuscode.Result;
               if (response.IsSuccessStatusCode)
               {
                  isAlive = true;
               }
            }
         }
         catch (Exception)
         {
         }

         return isAlive;
      }

      public static bool SetUri(WebBrowserControl browser, string serviceName, string version="", string entryPoint = "index.html", string queryParams = "", bool useLocalFile = false)
      {
         // Navigation is deferred until the browser reports it is initialized; each call adds
         // another handler.
         browser.IsBrowserInitializedChanged += async(sender, args) => await 
         OnIsBrowserInitializedChanged(sender, args, serviceName, version, entryPoint, queryParams, useLocalFile);
         return true;
      }

      private static async System.Threading.Tasks.Task OnIsBrowserInitializedChanged(object sender, IsBrowerInitializedChangedEventArgs args, string serviceName, string version, string entryPoint, string queryParams, bool useLocalFile)
      {
         WebBrowserControl browser = sender as WebBrowserControl;
         if (args.IsBrowserInitialized)
         {
            RevitWebUIConfigurationProvider configProvider = new RevitWebUIConfigurationProvider();
            string remoteHost = configProvider.GetBaseUri();
            if (!string.IsNullOrEmpty(remoteHost))
            {
               // Drops the last character of the configured base URI, assuming it ends with "/".
               remoteHost = remoteHost.Substring(0, remoteHost.Length - 1);
            }
            string cachePath = "";

            // With no readable web-resources folder nothing is mapped and no address is set.
            if (GetLocalDirectory(out cachePath))
            {
               if (version == "")
               {
                  // An empty version picks a version folder found on disk; it stays empty if none
                  // exists.
                  version = GetVersion(cachePath, serviceName);
               }
               browser.SetVirtualHostNameToFolderMapping(virtualHost, cachePath);

               // A missing service worker script, or one whose hash differs, forces local-file
               // mode with no worker registered.
               if(!SwIntegrityChecker.VerifyFileIntegrity(Path.Combine(cachePath, serviceWorkerScriptName)))
               {
                  useLocalFile = true;
               }

               string uriLoc = virtualHost + "/" + serviceName + "/" + version + "/" + entryPoint + queryParams;

               if (useLocalFile)
               {
                  // Browsing data is cleared in local mode so no previously registered worker or
                  // cache serves the page.
                  await browser.ClearBrowsingDataAsync();
               }
               else
               {
                  string serviceWorkerPath = $"{virtualHost}/{serviceWorkerScriptName}";

                  // The worker receives the remote host as a query parameter and is registered
                  // with root scope on every new document.
                  await browser.AddScriptToExecuteOnDocumentCreated($@"   if(navigator.serviceWorker) {{
         navigator.serviceWorker.register(""{serviceWorkerPath}?remoteHost={remoteHost}"", {{
               type: 'module', 
               scope: '/'
         }})
         .then(function(registration) {{
               console.log('ServiceWorker registration successful with scope: ', registration.scope);
         }})
         .catch(function(err) {{
               console.log('ServiceWorker registration failed: ', err);
         }});
   }}");
               }

               browser.Address = uriLoc;

               
               if (useLocalFile)
               {
                  // does nothing, since this errors if the ServiceWorker binding is already defined
                  browser.Address = "";
               }
            }
         }
      }

      private static bool GetLocalDirectory(out string cachePath)
      {
         cachePath = null;

         // BaseDirectory ends with a separator, so the folder name is appended directly.
         string selfInstallCachePath = AppDomain.CurrentDomain.BaseDirectory + "web-resources";
         try
         {
            bool directoryExists = Directory.Exists(selfInstallCachePath);
            if (directoryExists)
            {
               // Test for permissions to the directory.
               var otherAddinDirectoryInfo = new DirectoryInfo(selfInstallCachePath);
               // Reading the ACL throws UnauthorizedAccessException when access is denied, which
               // is caught as not usable.
               var otherAddinDirectorySecurity = otherAddinDirectoryInfo.GetAccessControl();
            }
            else
            {
               return false;
            }


         }
         catch (UnauthorizedAccessException)
         {
            return false; // deny access to web serving directory
         }
         catch (Exception)
         {
            return false;
         }

         cachePath = selfInstallCachePath;
         return true;
      }

      private static string GetVersion(string cachePath, string serviceName)
      {
         string version = "";
         string serviceFolder = Path.Combine(cachePath, serviceName);
         if (Directory.Exists(serviceFolder))
         {
            string[] serviceVersions = Directory.GetDirectories(serviceFolder);
            if (serviceVersions.Length > 0)
            {
               // Directory order is not guaranteed, so with several version folders the one chosen
               // is unspecified.
               version = Path.GetFileName(serviceVersions[0]);  // just use the first version child subdirectory we find
            }
         }

         return version;
      }


      // Tracks our best guess at if we're in a FedRamp environment or not.
      static bool? _isFedRampEnabled = null;

      /// <summary>
      /// Determines if we're in a FedRamp or Production account environment.
      /// </summary>
      public static bool IsFedRamp()
      {
         // Ignore repeat calls - we don't care about any potential changes to ADP authorization state after the first time we attempt to make this check
         if (_isFedRampEnabled.HasValue)
            return _isFedRampEnabled.Value;

         try
         {
            // We'll get a product for any given client.
            AdWebServicesBase adspLibraryCurrent = AdWebServicesBase.GetInstance();
            // A null instance leaves the cache unset, so the check runs again on the next call.
            if (null != adspLibraryCurrent)
               _isFedRampEnabled = adspLibraryCurrent.Environment == AdWebServicesEnvironment.FedRamp;
         }
         catch (Exception)
         {
            // Exceptions don't necessarily mean we're not in a FedRamp environment.
            _isFedRampEnabled = false;
         }

         // True if FedRamp, False if not or we don't know/don't care.
         return _isFedRampEnabled.HasValue && _isFedRampEnabled.Value;
      }
   }
}
