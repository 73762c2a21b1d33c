using Autodesk.Revit.Addin.FormaAnalysisUI.Core.Abstractions;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Geometry;

/// <summary>
/// What the daylight potential analysis collects from a document: the meshes of each element, what the
/// collection came to (for the log) and the scenario links it looked into.
/// </summary>
internal sealed class DaylightAnalysisSource
{
    public List<ElementMeshGroup> Groups { get; set; } = [];

    public string Diagnostics { get; set; } = string.Empty;

    public IList<ILinkInstance> ScenarioLinks { get; set; } = [];
}
