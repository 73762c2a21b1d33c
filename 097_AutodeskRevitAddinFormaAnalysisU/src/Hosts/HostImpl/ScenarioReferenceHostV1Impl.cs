/*
 * Builds a JSON reference for the Revit document's active Forma-connected scenario and pushes it
 * to the page as a script event. GetScenarioSync reads the active scenario from the UI provider
 * and looks up the scenario itself to get its revision. It then serializes both through
 * BuildScenarioReferenceJson. NotifyScenarioReferenceChanged wraps that JSON in a call to the
 * page's event manager.
 */
using System.Text.Json;
using System.Threading.Tasks;
using Autodesk.Revit.DB;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.UI.Windows.WebOnDesktop.Controls;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Hosts.HostImpl
{
  /// <summary>
  /// Unified ACC scenario reference DTO — single object describing where the Revit model lives in ACC.
  /// Serialized as JSON and passed to the Site Analysis page.
  /// </summary>
  public class ScenarioReference
  {
    /// <summary>
    /// The property names are written exactly as declared, so they become the JSON keys; these five
    /// are written even when null, for example "hubId":null.
    /// </summary>
    public string hubId { get; set; }
    public string projectId { get; set; }
    public string fileLineageUrn { get; set; }
    public string fileVersionUrn { get; set; }
    public string parentFolderUrn { get; set; }
    [System.Text.Json.Serialization.JsonIgnore(
      Condition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull)]
    public string scenarioId { get; set; }
    [System.Text.Json.Serialization.JsonIgnore(
      Condition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull)]
    public string revision { get; set; }
  }

  internal class ScenarioReferenceHostV1Impl
  {
    private readonly Document _document;
    private readonly WebBrowserControl _browser;
    private readonly string _eventManager;
    private readonly IFormaConnectedUIProvider _uiProvider;

    internal ScenarioReferenceHostV1Impl(Document document, WebBrowserControl browserControl,
      string eventManager, IFormaConnectedUIProvider uiProvider)
    {
      _document = document;
      _browser = browserControl;
      _eventManager = eventManager;
      _uiProvider = uiProvider;
    }

    internal static string BuildScenarioReferenceJson(
      string hubId, string projectId, string fileLineageUrn,
      string fileVersionUrn, string parentFolderUrn,
      string scenarioId, string revision)
    {
      // An empty scenarioId or revision becomes null, so the WhenWritingNull attribute drops the
      // key instead of writing an empty string.
      var reference = new ScenarioReference
      {
        hubId = hubId,
        projectId = projectId,
        fileLineageUrn = fileLineageUrn,
        fileVersionUrn = fileVersionUrn,
        parentFolderUrn = parentFolderUrn,
        scenarioId = string.IsNullOrEmpty(scenarioId) ? null : scenarioId,
        revision = string.IsNullOrEmpty(revision) ? null : revision,
      };
      return JsonSerializer.Serialize(reference);
    }

    internal string GetScenarioSync()
    {
      // Every missing piece returns an empty string instead of partial JSON: an invalid document,
      // no provider, no active scenario or file URN, or no scenario found.
      if (_document == null || !_document.IsValidObject)
        return string.Empty;

      if (_uiProvider == null)
        return string.Empty;

      var activeScenario = _uiProvider.GetActiveScenario(_document);
      if (activeScenario == null || string.IsNullOrEmpty(activeScenario.ScenarioFileUrn))
        return string.Empty;

      // The revision is the only value taken from this second lookup; every other field comes from
      // the active scenario.
      var scenario = _uiProvider.GetScenario(activeScenario.ProjectId, activeScenario.ScenarioFileUrn);
      if (scenario == null)
        return string.Empty;

      return BuildScenarioReferenceJson(activeScenario.HubId, activeScenario.ProjectId, activeScenario.ScenarioFileUrn, activeScenario.ScenarioVersionUrn, activeScenario.ScenarioFolderUrn, activeScenario.ScenarioId, scenario.Revision);
    }

    internal Task<string> GetScenarioReference()
    {
      // The lookup runs synchronously on the calling thread, so the returned task is already
      // complete.
      return Task.FromResult(GetScenarioSync());
    }

    internal void NotifyScenarioReferenceChanged(string newScenarioJson)
    {
      if (_browser == null)
        return;

      // The JSON is placed inside a single-quoted script string, so the page receives it as text;
      // an empty reference fires the same event with ''.
      var script = string.IsNullOrEmpty(newScenarioJson)
        ? $"window.{_eventManager}.fireEventWithObject('scenario-reference-changed', '');"
        : $"window.{_eventManager}.fireEventWithObject('scenario-reference-changed', '{newScenarioJson}');";
      _browser.ExecuteJavascript(script);
    }
  }
}
