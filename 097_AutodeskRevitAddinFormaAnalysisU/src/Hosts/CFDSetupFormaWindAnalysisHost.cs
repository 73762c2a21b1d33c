using Autodesk.Revit.Addin.FormaAnalysisUI.Hosts.HostImpl;
using Autodesk.Revit.DB;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.Revit.UI;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using System;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Threading.Tasks;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Hosts
{
  /// <summary>
  /// The wind CFD setup page's host: the scenario reference and the analysis area centre the wind panel
  /// placed. COM-visible with a dual interface so the page's script can call it through the registered
  /// host object.
  /// </summary>
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.AutoDual)]
  public class CFDSetupFormaWindAnalysisHost
  {
    private readonly Document _document;
    private readonly Func<Document, XYZ> _areaCenterProvider;
    private readonly ScenarioReferenceHostV1Impl ScenarioReferenceHostImpl;

    internal static CFDSetupFormaWindAnalysisHost SetupCFDSetupFormaWindAnalysisHost(Document document,
      WebBrowserControl browser, UIApplication uiApplication, Func<Document, XYZ> areaCenterProvider)
    {
      var host = new CFDSetupFormaWindAnalysisHost(document, browser, uiApplication, areaCenterProvider);

      browser.RegisterHostObjects += (_, e) =>
      {
        e.RegisterHostObject("CFDSetupFormaWindAnalysisHostBridge", host);
      };

      return host;
    }

    private CFDSetupFormaWindAnalysisHost(Document document, WebBrowserControl browser, UIApplication uiApplication,
      Func<Document, XYZ> areaCenterProvider)
    {
      _document = document;
      _areaCenterProvider = areaCenterProvider;
      var provider = uiApplication?.Application.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
      ScenarioReferenceHostImpl = new ScenarioReferenceHostV1Impl(document, browser, _eventManager, provider);
    }

    public bool EnableJSLogging()
    {
      return Utils.EnableJSLogging();
    }

    // Pushes the current scenario reference to the page as a change event.
    public void FireScenarioChangedEvent()
    {
      ScenarioReferenceHostImpl.NotifyScenarioReferenceChanged(ScenarioReferenceHostImpl.GetScenarioSync());
    }

    // Called from WebView JS
    public Task<string> GetScenarioReference()
    {
      return ScenarioReferenceHostImpl.GetScenarioReference();
    }

    /// <summary>
    /// The analysis area centre in the page's (site service) coordinates as JSON, or an empty string when the wind
    /// panel has placed none for this document.
    /// </summary>
    public string GetAnalysisAreaCenter()
    {
      XYZ center = _areaCenterProvider?.Invoke(_document);
      if (center == null)
        return string.Empty;
      XYZ forma = Utils.TransformFormaToRevit(_document).Inverse.OfPoint(center);
      return JsonSerializer.Serialize(new { x = forma.X, y = forma.Y, z = forma.Z });
    }

    private static string _eventManager = "cfdSetupEventManager";
  }
}
