using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Geometry;

/// <summary>
/// The view an analysis is shown in, with the design options it shows and the model views open in the document.
/// </summary>
internal sealed class AnalysisViewContext
{
    public View View { get; set; }

    public HashSet<ElementId> DesignOptionIds { get; set; } = [];

    public HashSet<ElementId> OpenViewIds { get; set; } = [];
}
