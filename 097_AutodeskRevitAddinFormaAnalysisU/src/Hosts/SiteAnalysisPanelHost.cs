/*
 * Exposes a per-document host object to the site analysis web page and wires it into the browser.
 * The object is registered under a fixed bridge name, and once the browser is initialized a proxy
 * script is injected. Scenario reference requests and change events are delegated to a
 * ScenarioReferenceHostV1Impl built from the connection's document and browser.
 */
using Autodesk.Revit.Addin.FormaAnalysisUI.Connections;
using Autodesk.Revit.Addin.FormaAnalysisUI.Hosts.HostImpl;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Threading;
using Path = System.IO.Path;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Hosts
{
  /// <summary>
  /// The class is COM-visible with an auto dual interface so that script in the browser can call
  /// its public methods.
  /// </summary>
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.AutoDual)]
  public class SiteAnalysisPanelHost
  {
    internal SiteAnalysisPerDocConnection Connection;

    // Impl class for V1 host functions
    private ScenarioReferenceHostV1Impl ScenarioReferenceHostImpl;

    internal static SiteAnalysisPanelHost SetupSiteAnalysisPanelHost(SiteAnalysisPerDocConnection connection)
    {
      var panelHost = new SiteAnalysisPanelHost(connection);

      connection.Browser.RegisterHostObjects += (_, e) =>
      {
        e.RegisterHostObject("SiteAnalysisPanelHostBridge", panelHost);
      };

      connection.Browser.IsBrowserInitializedChanged += async (_, e) =>
      {
        if (!e.IsBrowserInitialized)
          return;

        await Utils.Inject(connection.Browser, "SiteAnalysisHostProxy.js");
      };

      return panelHost;
    }

    private SiteAnalysisPanelHost(SiteAnalysisPerDocConnection connection)
    {
      Connection = connection;

      // Initialize V1 host impl for ScenarioReference
      var uiApp = connection.GetUIApplication();
      // A missing UI application leaves the provider null, and the impl then answers every request
      // with an empty reference.
      var provider = uiApp?.Application.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
      ScenarioReferenceHostImpl = new ScenarioReferenceHostV1Impl(connection.Document, connection.Browser, _eventManager, provider);
    }

    public bool EnableJSLogging()
    {
      return Utils.EnableJSLogging();
    }

    // Pushes the current scenario reference to the page as a change event.
    public void FireScenarioChangedEvent()
    {
      // The current reference is fetched and pushed in one step; when no scenario is available,
      // the page receives the change event with an empty value.
      ScenarioReferenceHostImpl.NotifyScenarioReferenceChanged(ScenarioReferenceHostImpl.GetScenarioSync());
    }

    // Called from WebView JS
    public Task<string> GetScenarioReference()
    {
      return ScenarioReferenceHostImpl.GetScenarioReference();
    }

    /// <summary>
    /// Static initializers run before the first instance is built, so the constructor already sees
    /// this name when it passes it to the impl.
    /// </summary>
    private static string _eventManager = "siteAnalysisEventManager";
  }
}
