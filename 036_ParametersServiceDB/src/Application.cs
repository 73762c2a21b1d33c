/*
 * Registers a ForgeSchemaServer with Revit's external service registry at startup and makes it the
 * active server. Revit then sends schema, binding, account and symbol download requests to it.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;

namespace ParametersServiceDB
{
    public class Application : IExternalDBApplication
    {
        ForgeSchemaServer server;
        public ExternalDBApplicationResult OnStartup(ControlledApplication application)
        {
            server = new ForgeSchemaServer();
            IExternalServer externalServer = server;
            
            // The as cast gives null when the registered service is not a SingleServerService, and
            // startup then reports Failed.
            SingleServerService service = ExternalServiceRegistry.GetService(externalServer.GetServiceId()) as SingleServerService;

            if (service != null)
            {
                service.AddServer(server);
                service.SetActiveServer(externalServer.GetServerId());

                return ExternalDBApplicationResult.Succeeded;
            }
            return ExternalDBApplicationResult.Failed;
        }

        public ExternalDBApplicationResult OnShutdown(ControlledApplication application)
        {
            return ExternalDBApplicationResult.Succeeded;
        }
    }
}
