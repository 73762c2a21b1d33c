using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;

namespace FreeFormRebar
{
    /// <summary>
    /// Database-level application entry point: registers the rebar servers with the morphed
    /// server's external service and publishes the interface implementation.
    /// </summary>
    public class FreeFormRebar : IExternalDBApplication
    {
        public ExternalDBApplicationResult OnShutdown(Autodesk.Revit.ApplicationServices.ControlledApplication application)
        {
            return ExternalDBApplicationResult.Succeeded;
        }

        public ExternalDBApplicationResult OnStartup(Autodesk.Revit.ApplicationServices.ControlledApplication application)
        {
            // The service is looked up by the morphed server's id, so all four servers join that
            // same service.
            ExternalService service = ExternalServiceRegistry.GetService(m_MorphedServer.GetServiceId());
            // If the service is not registered, no servers are added, but the interface
            // implementation is still installed below.
            if (service != null)
            {
                service.AddServer(m_SurfaceServer);
                service.AddServer(m_AlignedServer);
                service.AddServer(m_3dPathServer);

                // Add this last server so as to avoid servers receiving message sent by other servers. That being
                // said, in the case, the message from the Morphed Server are deactivated by design - see the
                // "AcceptMessage" method of RebarMorphedServer: this software design might not be valid if the
                // behaviour of said method is changed.
                service.AddServer(m_MorphedServer);
            }


            FreeFormRebarDBInterfaceImpl ffrDBImpl = new FreeFormRebarDBInterfaceImpl();
            // Installed through a static field, so the last application to start up owns the
            // shared interface instance.
            ReinforcementUtilities.RebarInterfaceImpl.s_ffrDBInterface = ffrDBImpl;

            return ExternalDBApplicationResult.Succeeded;
        }

        /// <summary>
        /// Servers are created with the application object and live as long as it does; each is
        /// added once per startup.
        /// </summary>
        private RebarSurfaceServer m_SurfaceServer = new RebarSurfaceServer();
        private RebarAlignedServer m_AlignedServer = new RebarAlignedServer();
        private Rebar3DPathServer m_3dPathServer = new Rebar3DPathServer();
        private RebarMorphedServer m_MorphedServer = new RebarMorphedServer();
    }
}
