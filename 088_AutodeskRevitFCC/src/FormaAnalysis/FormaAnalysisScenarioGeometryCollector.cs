/*
 * Declares the representation kinds used for Forma analysis geometry, and two contracts for
 * supplying that geometry. The collector returns GLB byte arrays, keyed by string, for a document
 * and a representation kind. It also caches float-array content per element and removes a
 * document's data. Per document, callers can subscribe to and unsubscribe from scenario changes,
 * which report the scenario id. The provider returns one GLB for a kind.
 */
using Autodesk.Revit.DB;

namespace Autodesk.Revit.FCC.FormaAnalysis;
public enum RepresentationType
{
    Terrain,
    Blocking,
    Default,
    Proposal,
    BlockingVolume,
    Model,
    Envelope,
    GeneratedSurface,
    WIND_DESIGNER_MESH,
    WIND_DESIGNER_MESH_BLOCKING
};
public interface IFormaAnalysisScenarioGeometryCollector
{
    delegate void ScenarioUpdatedDelegate(string scenarioId);

    Task<Dictionary<string, byte[]>> GetGLBs(Document document, RepresentationType type);

    Task CacheRepresentation(Document document, string elementId, RepresentationType type, List<float[]> content);

    Task ModelDisconnected(Document document);

    void RegisterChanged(Document document, ScenarioUpdatedDelegate onScenarioChanged);

    void UnRegisterChanged(Document document, ScenarioUpdatedDelegate onScenarioChanged);

    void RemoveDocumentData(Document document);
}

public interface IRevitRepresentationGLBProvider
{
    Task<byte[]> GetGLBRepresentationAsync(RepresentationType representationType);
}
