/*
 * Registers both servers when Revit starts, if the external resource UI service exists. It first
 * stores the controlled application for later journal writes, then adds the database-side server
 * to the external resource service, then adds the UI server.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.ExternalService;
using ConnectedDesktopUI;
using Autodesk.Revit.DB;

namespace ConnectedDesktopUI
{
   public class ServerApp : IExternalApplication
   {
      #region IExternalApplication Members

      public Result OnShutdown(UIControlledApplication application)
      {
         return Result.Succeeded;
      }

      public Result OnStartup(UIControlledApplication application)
      {
         var service = ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.ExternalResourceUIService);
         // With no UI service nothing is registered, yet startup still reports success.
         if (service != null)
         {
            ValvaVelUIUtils.Application = application.ControlledApplication;
            // The database-side server whose internal errors the UI server reports; nothing else registers it.
            ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.ExternalResourceService)?.AddServer(new ConnectedDesktopDB.ValvaVelServer());
            IExternalResourceUIServer valvaVelUIServer = new ConnectedDesktopUIServer();
            if (valvaVelUIServer != null)
            {
               service.AddServer(valvaVelUIServer);
            }
         }
         return Result.Succeeded;
      }

      #endregion
   }
}
