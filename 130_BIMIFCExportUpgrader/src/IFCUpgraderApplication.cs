/*
 * Registers the IFC configuration upgrade server with Revit. Startup only subscribes to
 * ApplicationInitialized. The handler later adds the server to the built-in upgrade service and
 * makes it the active one.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using static Autodesk.Revit.DB.ExternalService.ExternalServices;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.Exceptions;

namespace BIM.IFC.Export.Upgrader
{
#pragma warning disable CA1001// Types that own disposable fields should be disposable
   public class IFCUpgraderApplication : IExternalDBApplication
#pragma warning restore CA1001 // Types that own disposable fields should be disposable
   {
      public ExternalDBApplicationResult OnShutdown(ControlledApplication application)
      {
         return ExternalDBApplicationResult.Succeeded;
      }

      public ExternalDBApplicationResult OnStartup(ControlledApplication application)
      {
         application.ApplicationInitialized += ApplicationInitialized;

         return ExternalDBApplicationResult.Succeeded;
      }

      private void ApplicationInitialized(object sender, Autodesk.Revit.DB.Events.ApplicationInitializedEventArgs e)
      {
         // Nothing is registered unless the service is a SingleServerService; SetActiveServer uses
         // the same ServerId the server reports, so the two must stay equal.
         if (ExternalServiceRegistry.GetService(BuiltInExternalServices.IFCConfigurationUpgradeService) is SingleServerService service)
         {
            var ifcConfigurationUpgradeServer = new IFCConfigurationUpgradeServer();
            service.AddServer(ifcConfigurationUpgradeServer);
            service.SetActiveServer(IFCConfigurationUpgradeServer.ServerId);
         }
      }
   }
}
