using System;

using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.CloudConfiguration;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.WebUI.Oui;

namespace Autodesk.Revit.WebUI
{
   public static class ServiceUtils
   {
      private static ICloudConfigurationProvider _cloudConfigurationProvider = null;

      public static string GetActiveRegion()
      {
         var configProvider = GetCloudConfigurationProvider(UIApplication.Instance?.Application);

         // Pieces of code in flux or unclear if they require access to docs and/or region should switching contexts.
         // We'll go with the narrow checks first and admit broader cases as can be observed and determined as needed.
         if (AdWebServicesBase.GetInstance().Environment == AdWebServicesEnvironment.FedRamp)
         {
            // FedRamp accounts bypass the document and default region checks.
            return configProvider?.FederalRegion ?? "FEDRAMP";
         }

         // Open project takes precedence over provider configurations.
         Document document = default;
         try
         {
            document = UIApplication.Instance?.ActiveUIDocument?.Document;
         }
         catch (Autodesk.Revit.Exceptions.ArgumentException) //we get this when the ActiveUIDocument exists but has no document which some customers have encountered (see UXP-33358 "Exception on opening new external file")
         {
            document = null;
         }

         if (null != document && document.IsModelInCloud)
         {
            ModelPath modelInfoPath = document.GetCloudModelPath();
            if (null != modelInfoPath)
            {
               // A cloud model's own region wins over the provider's default.
               return modelInfoPath.Region;
            }
         }

         // "GLOBAL" is used when no provider is available.
         return configProvider?.DefaultRegion ?? "GLOBAL";
      }

      public static OuiHostEnv GetActiveEnvironment()
      {
         var current = AdWebServicesBase.GetInstance();
         // A missing, logged-out or expired session reports None before any server check.
         if (null == current || !current.IsLoggedIn() || current.IsLoginExpired())
         {
            return OuiHostEnv.None;
         }

         if (current.IsUsingDevelopmentServer())
         {
            return OuiHostEnv.Dev;
         }
         else if (current.IsUsingStagingServer())
         {
            return OuiHostEnv.Stg;
         }
         else
         {
            return OuiHostEnv.Prd;
         }
      }

      public static ICloudConfigurationProvider GetCloudConfigurationProvider(Application application)
      {
         // Cached after the first non-null lookup; a call with a null application before then
         // returns null and retries next time.
         if (_cloudConfigurationProvider == null)
            _cloudConfigurationProvider = application?.GetInternalExtendedApiService<ICloudConfigurationProvider>();

         return _cloudConfigurationProvider;
      }
   }
}
