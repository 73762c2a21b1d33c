using Autodesk.Revit.API.Wrappers.DB;

namespace Autodesk.Revit.Issues.Management.IssueCreation;

/// <summary>
/// Creates a snapshot image of an issue in 3d.
/// </summary>
public interface ICreateIssueSnapshotter
{
    /// <summary>
    /// Returns the image bytes of the picked location.
    /// </summary>
    byte[] TakeSnapshot(IDocument document, IPicked3DReference picked3DReference);
}
