/*
 * Stores, per document and representation type, the triangle arrays cached for each element id,
 * and encodes them as one GLB per element on request. Reads and writes lock the same content
 * dictionary, and the returned tasks are already complete. Scenario-change listeners are kept per
 * document in a separate dictionary under their own lock, combined as multicast delegates.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.FCC.FormaAnalysis;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.InterfaceProviders
{
    /// <summary>
    /// Keeps, per document and representation type, the triangles each element contributes to the analysis
    /// scenario (flat arrays of x, y, z per corner) and hands them out as one binary glTF per element.
    /// </summary>
    internal class FormaAnalysisGLBCollector : IFormaAnalysisScenarioGeometryCollector
    {
        private readonly Dictionary<(Document, RepresentationType), Dictionary<string, List<float[]>>> _content = new();
        private readonly Dictionary<Document, IFormaAnalysisScenarioGeometryCollector.ScenarioUpdatedDelegate> _listeners = new();

        public Task<Dictionary<string, byte[]>> GetGLBs(Document document, RepresentationType type)
        {
            lock (_content)
            {
                var result = new Dictionary<string, byte[]>();
                // A pair with nothing cached gives an empty dictionary; every call encodes each
                // element's GLB anew.
                if (_content.TryGetValue((document, type), out var elements))
                    foreach (var element in elements)
                        result[element.Key] = Glb.FromTriangles(element.Value);
                return Task.FromResult(result);
            }
        }

        public Task CacheRepresentation(Document document, string elementId, RepresentationType type, List<float[]> content)
        {
            lock (_content)
            {
                if (!_content.TryGetValue((document, type), out var elements))
                    _content[(document, type)] = elements = new Dictionary<string, List<float[]>>();
                // Caching an element again replaces its earlier triangles rather than adding to
                // them.
                elements[elementId] = content;
            }
            return Task.CompletedTask;
        }

        public Task ModelDisconnected(Document document)
        {
            RemoveDocumentData(document);
            return Task.CompletedTask;
        }

        public void RegisterChanged(Document document, IFormaAnalysisScenarioGeometryCollector.ScenarioUpdatedDelegate onScenarioChanged)
        {
            // Registering the same delegate twice puts it in the chain twice.
            lock (_listeners)
                _listeners[document] = _listeners.TryGetValue(document, out var existing) ? existing + onScenarioChanged : onScenarioChanged;
        }

        public void UnRegisterChanged(Document document, IFormaAnalysisScenarioGeometryCollector.ScenarioUpdatedDelegate onScenarioChanged)
        {
            // When removal leaves no handler the document's entry is dropped instead of being kept
            // as null.
            lock (_listeners)
                if (_listeners.TryGetValue(document, out var existing) && (existing -= onScenarioChanged) != null)
                    _listeners[document] = existing;
                else
                    _listeners.Remove(document);
        }

        public void RemoveDocumentData(Document document)
        {
            // Keys are copied with ToList first because removing from a dictionary while
            // enumerating it throws.
            lock (_content)
                foreach (var key in _content.Keys.Where(key => key.Item1 == document).ToList())
                    _content.Remove(key);
        }
    }
}
