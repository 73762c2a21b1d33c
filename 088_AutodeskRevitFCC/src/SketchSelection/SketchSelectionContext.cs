using Autodesk.Revit.DB.SharpGLTFWrapper;
using Autodesk.Revit.FCC.FormaConnected;

namespace Autodesk.Revit.FCC.SketchSelection;

/// <summary>
/// Input for sketch-based selection pipelines: which scenario model type to process and the selected meshes.
/// </summary>
public class SketchSelectionContext
{
    /// <summary>
    /// The scenario model type for this pipeline (e.g. terrain, buildings).
    /// </summary>
    public SupportedDataType ScenarioModelType { get; set; }

    /// <summary>
    /// Ordered extracted meshes for <see cref="ScenarioModelType"/>.
    /// </summary>
    public List<MeshData> SelectedMeshes { get; set; }
}
