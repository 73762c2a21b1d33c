using System;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.SteelConnectionsDB.Utils;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// The connections database application: on start-up it keeps the controlled application for
  /// journal comments and registers the framing profile server as the active server of the host's
  /// framing profile service and the steel model callback with the host's steel model manager; on shut-down it
  /// removes them again.
  /// </summary>
  public class SteelConnectionsDBApplication : IExternalDBApplication
  {
    private FramingProfileServer m_framingProfileServer;

    public ExternalDBApplicationResult OnStartup(ControlledApplication application)
    {
      ApplicationUtilities.App = application;

      SingleServerService service = ExternalServiceRegistry.GetService(
        ExternalServices.BuiltInExternalServices.FramingProfileService) as SingleServerService;
      if (service == null)
        return ExternalDBApplicationResult.Failed;

      m_framingProfileServer = new FramingProfileServer();
      service.AddServer(m_framingProfileServer);
      service.SetActiveServer(m_framingProfileServer.GetServerId());

      Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().SetSteelModelCallback(new SteelModelCallback());
      return ExternalDBApplicationResult.Succeeded;
    }

    public ExternalDBApplicationResult OnShutdown(ControlledApplication application)
    {
      if (m_framingProfileServer != null &&
          ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.FramingProfileService) is ExternalService service &&
          service.GetServer(m_framingProfileServer.GetServerId()) != null)
      {
        service.RemoveServer(m_framingProfileServer.GetServerId());
      }
      m_framingProfileServer = null;
      Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().SetSteelModelCallback(null);
      ApplicationUtilities.App = null;
      return ExternalDBApplicationResult.Succeeded;
    }
  }
}
