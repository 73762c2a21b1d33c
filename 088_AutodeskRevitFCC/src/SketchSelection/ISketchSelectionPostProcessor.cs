using Autodesk.Revit.DB;

namespace Autodesk.Revit.FCC.SketchSelection;

/// <summary>
/// Post-process extracted scenario meshes for a sketch selection.
/// </summary>
public interface ISketchSelectionPostProcessor
{
    /// <summary>
    /// Runs the full sketch selection pipeline, mutating <paramref name="context"/> through
    /// <c>SketchSelectionContext.SelectedMeshes</c>.
    /// </summary>
    /// <param name="curveLoopPoints">Loop-grouped sketch points in world/model space.</param>
    /// <param name="context">Selection type and selected meshes, mutated in place.</param>
    /// <returns>Task that completes when processing is finished.</returns>
    Task ProcessSelection(IList<IList<XYZ>> curveLoopPoints, SketchSelectionContext context);
}
