using System;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.SteelConnectionsDB.Utils;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// The connections database application: on start-up it keeps the controlled application for
  /// journal comments and registers the framing profile server as the active server of the host's
  /// framing profile service and the steel model callback with the host's steel model manager, registers the
  /// steel model's warnings and keeps a sync state for each document from its opening or creation to its closing;
  /// on shut-down it removes them again.
  /// </summary>
  public class SteelConnectionsDBApplication : IExternalDBApplication
  {
    private FramingProfileServer m_framingProfileServer;

    public ExternalDBApplicationResult OnStartup(ControlledApplication application)
    {
      ApplicationUtilities.App = application;
      RvtExtWarnings.RegisterFailureDefinitions();

      SingleServerService service = ExternalServiceRegistry.GetService(
        ExternalServices.BuiltInExternalServices.FramingProfileService) as SingleServerService;
      if (service == null)
        return ExternalDBApplicationResult.Failed;

      m_framingProfileServer = new FramingProfileServer();
      service.AddServer(m_framingProfileServer);
      service.SetActiveServer(m_framingProfileServer.GetServerId());

      Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().SetSteelModelCallback(new SteelModelCallback());
      application.DocumentOpening += OnDocumentOpening;
      application.DocumentOpened += OnDocumentOpened;
      application.DocumentCreated += OnDocumentCreated;
      application.DocumentClosing += OnDocumentClosing;
      return ExternalDBApplicationResult.Succeeded;
    }

    /// <summary>A new open starts from a fresh state, not from one an earlier open left behind.</summary>
    private static void OnDocumentOpening(object sender, DocumentOpeningEventArgs e) => SteelModelSyncState.ResetStateForDocBeingOpened(false);

    /// <summary>The opened document keeps the state gathered while it opened; a failed open drops it.</summary>
    private static void OnDocumentOpened(object sender, DocumentOpenedEventArgs e)
    {
      if (e.Document == null)
        SteelModelSyncState.ResetStateForDocBeingOpened(false);
      else
        SteelModelSyncState.DocumentOpened(e.Document);
    }

    private static void OnDocumentCreated(object sender, DocumentCreatedEventArgs e) => SteelModelSyncState.Add(e.Document);

    /// <summary>The closing document's state goes, with its links' states; a document that never got one is left alone.</summary>
    private static void OnDocumentClosing(object sender, DocumentClosingEventArgs e)
    {
      if (SteelModelSyncState.HasStateFor(e.Document))
        SteelModelSyncState.Remove(e.Document);
    }

    public ExternalDBApplicationResult OnShutdown(ControlledApplication application)
    {
      application.DocumentOpening -= OnDocumentOpening;
      application.DocumentOpened -= OnDocumentOpened;
      application.DocumentCreated -= OnDocumentCreated;
      application.DocumentClosing -= OnDocumentClosing;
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
