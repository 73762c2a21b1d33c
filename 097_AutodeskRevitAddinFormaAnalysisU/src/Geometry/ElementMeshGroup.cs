using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Geometry;

/// <summary>
/// The meshes of one element taken into the analysis mesh, with how the element takes part in it.
/// </summary>
internal sealed class ElementMeshGroup
{
    public ElementId Id { get; set; }

    public List<Mesh> Meshes { get; set; } = [];

    public bool GeneratesPoints { get; set; }

    public bool IsDoorOrWindow { get; set; }

    public bool VisibleInOpenView { get; set; } = true;
}
