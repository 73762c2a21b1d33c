/*
 * Defines the contract between Revit and the Forma-connected panel. It covers showing or toggling
 * the panel and looking up scenarios by project and file URN. It tracks the active scenario per
 * document and caches scenario model representations and their downloaded content per document.
 * Callbacks registered through RegisterActiveScenarioChangedCallback use the delegate declared
 * here.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.FCC.FormaConnected;

namespace Autodesk.Revit.FCC.FormaConnected;

/// <summary>
/// Receives the cloud model URN and the basic info of the scenario that became active.
/// </summary>
public delegate void IActiveScenarioChangedCallback(string cloudModelUrn, ScenarioBasicInfo scenarioInfo);

public interface IFormaConnectedUIProvider
{
    void ToggleFormaConnectedPanel();

    void ShowFormaConnectedPanel();

    void UpdateFormaConnectedPanelUrl();

    string GetFormaBaseHost();

    Scenario GetScenario(string projectId, string scenarioFileUrn);

    Scenario TryGetCachedScenario(Document doc);

    IList<ScenarioReferenceInfo> GetScenariosOfRCM(string projectId, string rcmFileUrn);

    ScenarioBasicInfo GetActiveScenario(Document doc);

    void SetActiveScenario(Document doc, ScenarioBasicInfo scenarioInfo);

    string GetDumpedScenarioInfoMap();

    void RegisterActiveScenarioChangedCallback(IActiveScenarioChangedCallback callback);

    void UnregisterActiveScenarioChangedCallback(IActiveScenarioChangedCallback callback);

    void ClearActiveScenario(Document doc);

    void SetUpCacheForScenarioModelRepresentations(Document document, string scenarioModelId, IList<ScenarioRepresentation> representations);

    IList<ScenarioRepresentation> GetCachedScenarioModelRepresentationsByType(Document document, SupportedDataType scenarioModelType);

    RepresentationContent GetCachedRepresentationContent(Document document, string representationUrl);

    void RemoveCacheForScenarioModelRepresentations(Document document, string scenarioModelId);

    void ClearCachedRepresentationContents(Document document);
}
